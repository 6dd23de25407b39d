using System.Collections.Generic;

/// <summary>
/// The player's flags: the bought services (ad-free, gold booster, energy booster, magnet), the
/// basic tutorial, and the pause counter.
/// </summary>
public class PlayerSetting
{
	public const string PREFS_KEY = "PlayerSetting";

	public bool isAdsFreeVersion;
	public bool isMagnetOn;
	public bool isBasicTutorialDone;

	protected bool m_goldBoosterOn;
	protected bool m_energyBoosterOn;
	protected int m_pauseCount;

	public bool isGoldBoosterOn()
	{
		return m_goldBoosterOn;
	}

	public bool isEnergyBoosterOn()
	{
		return m_energyBoosterOn;
	}

	public void setServiceOn(ShopId _shopId)
	{
		if(_shopId == ShopId.ITEM_GOLDBOOST)
			m_goldBoosterOn = true;
		else if(_shopId == ShopId.ITEM_ENERGYAMP)
			m_energyBoosterOn = true;
		else if(_shopId == ShopId.ITEM_MAGNET)
			isMagnetOn = true;
	}

	public void setPauseToZero()
	{
		m_pauseCount = 0;
	}

	//back to a first run; the bought services stay, they are purchases
	public void resetSetting()
	{
		isBasicTutorialDone = false;
		m_pauseCount = 0;
	}

	//write the setting into PlayerPrefs
	public void Save()
	{
		Dictionary<string, string> fields = new Dictionary<string, string>();
		fields["adsFree"] = isAdsFreeVersion ? "1" : "0";
		fields["goldBooster"] = m_goldBoosterOn ? "1" : "0";
		fields["energyBooster"] = m_energyBoosterOn ? "1" : "0";
		fields["magnet"] = isMagnetOn ? "1" : "0";
		fields["basicTutorialDone"] = isBasicTutorialDone ? "1" : "0";
		fields["pauseCount"] = m_pauseCount.ToString();
		PlayerSystem.writeFields(PREFS_KEY, fields);
	}

	public void load()
	{
		Dictionary<string, string> fields = PlayerSystem.readFields(PREFS_KEY);
		isAdsFreeVersion = PlayerSystem.readInt(fields, "adsFree", 0) == 1;
		m_goldBoosterOn = PlayerSystem.readInt(fields, "goldBooster", 0) == 1;
		m_energyBoosterOn = PlayerSystem.readInt(fields, "energyBooster", 0) == 1;
		isMagnetOn = PlayerSystem.readInt(fields, "magnet", 0) == 1;
		isBasicTutorialDone = PlayerSystem.readInt(fields, "basicTutorialDone", 0) == 1;
		m_pauseCount = PlayerSystem.readInt(fields, "pauseCount", 0);
	}
}
