using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's state: inventory, metadata, setting, the saved game in progress and the high
/// scores. Each part keeps one PlayerPrefs key holding plain text "name=value;name=value".
/// </summary>
public class PlayerSystem
{
	// every PlayerPrefs key of the player's state; the cloud slot carries exactly these
	public static readonly string[] PREFS_KEYS = {
		PlayerInventory.PREFS_KEY, PlayerMetaData.PREFS_KEY, PlayerSetting.PREFS_KEY,
		PlayerGameData.PREFS_KEY, PlayerHighScore.PREFS_KEY
	};

	protected static PlayerSystem m_instance;

	protected PlayerInventory m_inventory = new PlayerInventory();
	protected PlayerMetaData m_metaData = new PlayerMetaData();
	protected PlayerSetting m_setting = new PlayerSetting();
	protected PlayerGameData m_gameData = new PlayerGameData();
	protected PlayerHighScore m_highScores = new PlayerHighScore();

	//get singleton instance, holding what the prefs hold
	public static PlayerSystem getInstance()
	{
		if(m_instance == null)
		{
			m_instance = new PlayerSystem();
			m_instance.loadDataFromPrefs();
		}
		return m_instance;
	}

	public PlayerInventory getInventory()
	{
		return m_inventory;
	}

	public PlayerMetaData getMetaData()
	{
		return m_metaData;
	}

	public PlayerSetting getSetting()
	{
		return m_setting;
	}

	public PlayerGameData getGameData()
	{
		return m_gameData;
	}

	public PlayerHighScore getHighScores()
	{
		return m_highScores;
	}

	public void loadDataFromPrefs()
	{
		m_inventory.load();
		m_metaData.load();
		m_setting.load();
		m_gameData.load();
		m_highScores.load();
	}

	//write every part into PlayerPrefs (PlayerSaveSystem.Save flushes them)
	public void saveToPrefs()
	{
		m_inventory.save();
		m_metaData.save();
		m_setting.Save();
		m_gameData.save();
		m_highScores.save();
	}

	public void saveAfterShop()
	{
		PlayerSaveSystem.getInstance().Save();
	}

	public void saveEndGame()
	{
		PlayerSaveSystem.getInstance().Save();
	}

	//the game in progress is given up: its save is cleared
	public void quitGame()
	{
		m_gameData.clearSaveData();
		saveEndGame();
	}

	//a bought service turns its setting on, which also ends the ads
	public void onBuyServicesDone(ShopId _shopId)
	{
		m_setting.setServiceOn(_shopId);
		GameSystem.stopAdvertisement();
		saveAfterShop();
	}

	#region PLAIN TEXT FIELDS
	public static Dictionary<string, string> readFields(string _prefsKey)
	{
		Dictionary<string, string> fields = new Dictionary<string, string>();
		foreach(string pair in PlayerPrefs.GetString(_prefsKey, string.Empty).Split(';'))
		{
			int split = pair.IndexOf('=');
			if(split > 0)
				fields[pair.Substring(0, split)] = pair.Substring(split + 1);
		}
		return fields;
	}

	public static void writeFields(string _prefsKey, Dictionary<string, string> _fields)
	{
		List<string> pairs = new List<string>();
		foreach(KeyValuePair<string, string> field in _fields)
			pairs.Add(field.Key + "=" + field.Value);
		PlayerPrefs.SetString(_prefsKey, string.Join(";", pairs.ToArray()));
	}

	public static int readInt(Dictionary<string, string> _fields, string _name, int _default)
	{
		string value;
		int result;
		if(_fields.TryGetValue(_name, out value) && int.TryParse(value, out result))
			return result;
		return _default;
	}

	public static string readString(Dictionary<string, string> _fields, string _name)
	{
		string value;
		return _fields.TryGetValue(_name, out value) ? value : string.Empty;
	}
	#endregion
}
