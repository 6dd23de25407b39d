using UnityEngine;

/// <summary>
/// One-time tutorials: each opens an information pop the first time its moment comes and is
/// remembered in PlayerPrefs, so it never shows again until setupBasicTutorial starts afresh.
/// </summary>
public class TutorialSystem
{
	public enum TutorialType
	{
		FP_ACTIVATED,
		ENERGY,
		WORMHOLE_FILLED
	}

	// string table line of each tutorial's text, in TutorialType order
	protected static readonly int[] TUTORIAL_TEXT_ID = { 59, 60, 61 };
	protected const string PREFS_KEY = "tutorial_";

	protected static TutorialSystem m_instance;

	// tutorial pops opened or queued whose callback has not run yet
	protected static int m_runningCount = 0;

	public static TutorialSystem getInstance()
	{
		if(m_instance == null)
		{
			m_instance = new TutorialSystem();
		}
		return m_instance;
	}

	public static bool isTutorialRunning
	{
		get { return m_runningCount > 0; }
	}

	//forget every shown tutorial, so a fresh start shows them all again
	public void setupBasicTutorial()
	{
		foreach(TutorialType _type in System.Enum.GetValues(typeof(TutorialType)))
		{
			PlayerPrefs.DeleteKey(PREFS_KEY + _type.ToString());
		}
		PlayerPrefs.Save();
	}

	//fast pace is unlocked once a normal game has been played
	public static void checkFPActivatedTutorial()
	{
		if(PlayerSystem.getInstance().getMetaData().getAchievementCounter(GlobalDefination.AchievementType.GAMECOUNT, string.Empty) >= 1)
		{
			getInstance().showTutorial(TutorialType.FP_ACTIVATED);
		}
	}

	public static void checkEnergyTutorial()
	{
		getInstance().showTutorial(TutorialType.ENERGY);
	}

	public static void checkWormholeFilledTutorial()
	{
		getInstance().showTutorial(TutorialType.WORMHOLE_FILLED);
	}

	protected void showTutorial(TutorialType _type)
	{
		string _key = PREFS_KEY + _type.ToString();
		if(PlayerPrefs.GetInt(_key, 0) == 1)
		{
			return;
		}
		PlayerPrefs.SetInt(_key, 1);
		PlayerPrefs.Save();

		PopUpConfirmation _pop = PopUpManager.Instance.openPop(GlobalDefination.PopType.POP_INFORMATION, GlobalDefination.PopInsertType.QUEUE) as PopUpConfirmation;
		_pop.setTextMessage(StringTable.getString(TUTORIAL_TEXT_ID[(int)_type]).ToUpper());
		_pop.setTheCallback(onTutorialDone);
		m_runningCount++;
	}

	protected void onTutorialDone(bool _yes)
	{
		m_runningCount--;
	}
}
