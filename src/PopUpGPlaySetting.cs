using UnityEngine;

/// <summary>
/// Play Games settings: a sign-in button while signed out (a forced connect, so it works after the
/// start's attempts are used up), a sign-out button while signed in, the leaderboard and the
/// achievements.
/// </summary>
public class PopUpGPlaySetting : PopUpBase
{
	public GameObject m_signInButton;
	public GameObject m_signOutButton;

	//the button that fits the sign-in state shows
	void Update()
	{
		bool signedIn = PlayerSaveSystem.getInstance().m_isLoggin;
		m_signInButton.SetActive(!signedIn);
		m_signOutButton.SetActive(signedIn);
	}

	protected void onGPlaySignInClick()
	{
		PlayerSaveSystem.getInstance().connect(true);
	}

	protected void onGPlaySignOutClick()
	{
		PlayerSaveSystem.getInstance().logout();
	}

	protected void onGPlayLeaderboardClick()
	{
		GameAgent.Instance.showDefaultLeaderBoardUI();
	}

	protected void onGPlayAchievementsClick()
	{
		GameAgent.Instance.showAchievementUI();
	}
}
