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
	//counts the saves, kept in the prefs and in the cloud payload: the later save wins at the start
	protected const string SAVE_COUNT_KEY = "HiveSaveCount";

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
		connect(false);
	}

	//forced by the Play Games pop's sign-in button, which resets the attempts
	public void connect(bool _force)
	{
		GameAgent.Instance.m_loginCallback += onLoginResult;
		GameAgent.Instance.connect(_force);
		// no sign-in started (off Android, or the attempts are used up): a later sign-in must not
		// replace the data in play with the cloud slot
		if(!GameAgent.Instance.m_authenticating)
			GameAgent.Instance.m_loginCallback -= onLoginResult;
	}

	public void logout()
	{
		m_isLoggin = false;
		GameAgent.Instance.logout();
	}

	protected void onLoginResult(bool _success)
	{
		if(!_success)
			return;

		m_isLoggin = true;
		GameAgent.Instance.m_onCloudReturn += onCloudDataReturn;
		GameAgent.Instance.loadCloudData(CLOUD_SLOT);
	}

	//the first answer counts; without cloud data, or with an older save than the prefs hold, the
	//player keeps the prefs (the next save writes them to the cloud slot)
	protected void onCloudDataReturn(bool _success, int _key, string _data)
	{
		GameAgent.Instance.m_onCloudReturn -= onCloudDataReturn;

		if(_success && !string.IsNullOrEmpty(_data))
		{
			Dictionary<string, string> cloud = new Dictionary<string, string>();
			foreach(string line in _data.Split('\n'))
			{
				int split = line.IndexOf('=');
				if(split > 0)
					cloud[line.Substring(0, split)] = line.Substring(split + 1);
			}
			int saveCount = PlayerSystem.readInt(cloud, SAVE_COUNT_KEY, 0);
			if(saveCount > PlayerPrefs.GetInt(SAVE_COUNT_KEY, 0))
			{
				foreach(string key in PlayerSystem.PREFS_KEYS)
					if(cloud.ContainsKey(key))
						PlayerPrefs.SetString(key, cloud[key]);
				PlayerPrefs.SetInt(SAVE_COUNT_KEY, saveCount);
				PlayerPrefs.Save();
			}
		}

		PlayerSystem.getInstance().loadDataFromPrefs();
		m_dataQuery = true;
	}

	public void Save()
	{
		PlayerSystem.getInstance().saveToPrefs();
		int saveCount = PlayerPrefs.GetInt(SAVE_COUNT_KEY, 0) + 1;
		PlayerPrefs.SetInt(SAVE_COUNT_KEY, saveCount);
		PlayerPrefs.Save();

		if(m_isLoggin)
		{
			List<string> lines = new List<string>();
			lines.Add(SAVE_COUNT_KEY + "=" + saveCount);
			foreach(string key in PlayerSystem.PREFS_KEYS)
				lines.Add(key + "=" + PlayerPrefs.GetString(key, string.Empty));
			GameAgent.Instance.saveCloudData(CLOUD_SLOT, string.Join("\n", lines.ToArray()));
		}
	}
}
