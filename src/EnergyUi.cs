/*
 * Shows the energy left and escalates warnings as it drops. checkEnergyNeedWarn maps the level and
 * two flags, warning given and critical given, to a state and acts only on transition states: a
 * warning at 10 or below, a repeating critical effect at 5 or below, and a step back as energy
 * recovers. init must run first so BACK_TO_NORMAL can restore the original text colour.
 * updateEndGame clears both flags, shows "-" and stops the repeating effect.
 */
using UnityEngine;
using System.Collections;

public class EnergyUi : MonoBehaviour 
{
	public GameObject m_textObject;
	
	public GameObject m_energyCriticalEffect;
	
	public ButtonToggle m_energyImage;
	
	public Color m_warnTextColor;
	
	protected Color m_textObjectColor;
	
	protected bool m_warningGive = false;
	
	protected bool m_criticalGive = false;
	
	#region MONOBEHAVIOUR METHODS
	// Use this for initialization
	void Start () 
	{
	}
	#endregion
	
	public void init()
	{
		m_textObjectColor = m_textObject.GetComponent<Renderer>().material.color;
	}
	
	public void updateEnergyAmount()
	{
		m_textObject.GetComponent<TextMesh>().text = PlayerSystem.getInstance().getGameData().getEnergyLeftValue().ToString();
	}
	
	public void updateEndGame()
	{
		m_criticalGive = false;
		m_warningGive = false;
		
		m_textObject.GetComponent<TextMesh>().text = "-";
		
		// Coroutines are started by name so that these name-based StopCoroutine calls can stop
		// them.
		StopCoroutine("updateEnergyCritical");
		
	}
	
	private void showEnergyWarningReuseCode()
	{
		m_warningGive = true;
		AudioManager.Instance.PlaySoundEffect(Audio.ENERGY_RUNNING_OUT);
		TutorialSystem.checkEnergyTutorial();
	}
	
	public void checkEnergyNeedWarn()
	{
		switch(getCurrentEnergyState())
		{
			case EnergyState.SHOW_WARNING:
				showEnergyWarningReuseCode();
				m_textObject.GetComponent<Renderer>().material.color = m_warnTextColor;
				StartCoroutine("updateEnergyCritical", false);
				break;
			case EnergyState.SHOW_CRITICAL:
				// A drop from above 10 straight to 5 or below skips SHOW_WARNING, so the warning
				// sound and tutorial are issued here.
				if(!m_warningGive) showEnergyWarningReuseCode();
				m_criticalGive = true;
				m_textObject.GetComponent<Renderer>().material.color = m_warnTextColor;
				StartCoroutine("updateEnergyCritical", true);
				break;
			case EnergyState.BACK_TO_WARNING:
				m_criticalGive = false;
				StopCoroutine("updateEnergyCritical");
				break;
			case EnergyState.BACK_TO_NORMAL:
				m_criticalGive = false;
				m_warningGive = false;
				m_textObject.GetComponent<Renderer>().material.color = m_textObjectColor;
				StopCoroutine("updateEnergyCritical");
				break;
		}
	}

	public void updateEnergyImage()
	{
		m_energyImage.setTexture(PlayerSystem.getInstance().getSetting().isEnergyBoosterOn());
	}
	
	public Vector3 getTextLocation()
	{
		// This is the text's world position when the text object is a direct child of this
		// transform.
		return new Vector3(transform.TransformPoint(m_textObject.transform.localPosition).x, transform.TransformPoint(m_textObject.transform.localPosition).y, transform.TransformPoint(m_textObject.transform.localPosition).z);
	}
	
	protected enum EnergyState
	{
		NORMAL = 0,
		SHOW_WARNING,
		WARNING,
		SHOW_CRITICAL,
		CRITICAL,
		BACK_TO_WARNING,
		BACK_TO_NORMAL,
		GAME_OVER,
		SHOW_GAME_OVER
	}
	
	/// <summary>
	/// The checks at 5 or below come first. Energy 8 with both flags set gives BACK_TO_WARNING;
	/// energy 12 with either flag set gives BACK_TO_NORMAL. The switch ignores the steady states,
	/// and the game-over values are never returned here.
	/// </summary>
	protected EnergyState getCurrentEnergyState()
	{	 
		if(PlayerSystem.getInstance().getGameData().getEnergyLeftValue() <= 5 && m_criticalGive) return EnergyState.CRITICAL;
		if(PlayerSystem.getInstance().getGameData().getEnergyLeftValue() <= 5 && !m_criticalGive) return EnergyState.SHOW_CRITICAL;
		if(PlayerSystem.getInstance().getGameData().getEnergyLeftValue() <= 10 && m_warningGive && !m_criticalGive) return EnergyState.WARNING;
		if(PlayerSystem.getInstance().getGameData().getEnergyLeftValue() <= 10 && m_warningGive && m_criticalGive) return EnergyState.BACK_TO_WARNING;
		if(PlayerSystem.getInstance().getGameData().getEnergyLeftValue() <= 10 && !m_warningGive) return EnergyState.SHOW_WARNING;
		if(m_warningGive || m_criticalGive) return EnergyState.BACK_TO_NORMAL;
		return EnergyState.NORMAL;
	}
	
	/// <summary>
	/// Each pass restarts the effect by toggling it off and on. With _loop true it repeats every 3
	/// seconds until stopped by name; with false the body runs once.
	/// </summary>
	IEnumerator updateEnergyCritical(bool _loop)
	{
		do
		{
			// refress the init state
			m_energyCriticalEffect.gameObject.SetActive(false);
			m_energyCriticalEffect.gameObject.SetActive(true);
			
			if(_loop)
			{
				yield return new WaitForSeconds(3f);
			}
			else
			{
				StopCoroutine("updateEnergyCritical");
			}
		}while(_loop);
	}
}
