using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Play Games sign-in at the start and the player's save: PlayerPrefs always, and the cloud slot
/// when signed in. The cloud payload is one "prefsKey=value" line per key of PlayerSystem.
/// </summary>
public class PlayerSaveSystem
{
	protected const int CLOUD_SLOT = 0;
	protected const int MAX_SIGN_IN_ATTEMPTS = 3;

	protected static PlayerSaveSystem m_instance;

	//signed in to Play Games
	public bool m_isLoggin = false;
	//the cloud slot was read and applied after the sign-in
	public bool m_dataQuery = false;

	public static PlayerSaveSystem getInstance()
	{
		if(m_instance == null)
			m_instance = new PlayerSaveSystem();
		return m_instance;
	}

	//sets up and connects Play Games; off Android nothing answers and m_isLoggin stays false
	public void setConnect()
	{
		m_isLoggin = false;
		m_dataQuery = false;
		GameAgent.Instance.setupClient(true, false, true, MAX_SIGN_IN_ATTEMPTS, false, false);
		GameAgent.Instance.m_loginCallback += onLoginResult;
		GameAgent.Instance.connect();
		// no sign-in started (off Android, or the attempts are used up): a later sign-in must not
		// replace the data in play with the cloud slot
		if(!GameAgent.Instance.m_authenticating)
			GameAgent.Instance.m_loginCallback -= onLoginResult;
	}

	protected void onLoginResult(bool _success)
	{
		if(!_success)
			return;

		m_isLoggin = true;
		GameAgent.Instance.m_onCloudReturn += onCloudDataReturn;
		GameAgent.Instance.loadCloudData(CLOUD_SLOT);
	}

	//the first answer counts; without cloud data the player keeps the prefs
	protected void onCloudDataReturn(bool _success, int _key, string _data)
	{
		GameAgent.Instance.m_onCloudReturn -= onCloudDataReturn;

		if(_success && !string.IsNullOrEmpty(_data))
		{
			List<string> keys = new List<string>(PlayerSystem.PREFS_KEYS);
			foreach(string line in _data.Split('\n'))
			{
				int split = line.IndexOf('=');
				if(split > 0 && keys.Contains(line.Substring(0, split)))
					PlayerPrefs.SetString(line.Substring(0, split), line.Substring(split + 1));
			}
			PlayerPrefs.Save();
		}

		PlayerSystem.getInstance().loadDataFromPrefs();
		m_dataQuery = true;
	}

	public void Save()
	{
		PlayerSystem.getInstance().saveToPrefs();
		PlayerPrefs.Save();

		if(m_isLoggin)
		{
			List<string> lines = new List<string>();
			foreach(string key in PlayerSystem.PREFS_KEYS)
				lines.Add(key + "=" + PlayerPrefs.GetString(key, string.Empty));
			GameAgent.Instance.saveCloudData(CLOUD_SLOT, string.Join("\n", lines.ToArray()));
		}
	}
}
