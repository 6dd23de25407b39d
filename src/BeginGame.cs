using UnityEngine;

/// <summary>
/// Script of the begin-game scene; only its panel refresh is used from here.
/// </summary>
public class BeginGame : MonoBehaviour
{
	protected static BeginGame m_instance;

	public ButtonPlatformGold m_goldButton;

	void Awake()
	{
		m_instance = this;
	}

	//show the current gold on the begin-game panel, when that scene is up
	public static void refreshBeginGamePanel()
	{
		if(m_instance != null && m_instance.m_goldButton != null)
		{
			m_instance.m_goldButton.updateGoldAmount();
		}
	}
}
