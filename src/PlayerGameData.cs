using System;
using System.Collections.Generic;

/// <summary>
/// The saved game in progress: energy, level, the wormhole (warp) charge and the power of a
/// running warp, the max-level aliens reached, and the shop's per-game buy limits.
/// </summary>
public class PlayerGameData
{
	public const string PREFS_KEY = "PlayerGameData";
	public const int START_ENERGY = 60;
	public const int BOOSTED_START_ENERGY = 90;
	public const int WARP_CHARGE_MAX = 100;

	protected bool m_hasSaveGame;
	protected int m_energy;
	protected int m_level;
	protected int m_warpCharge;
	protected int m_warpPowerLeft;
	protected int m_warpPowerTotal;
	protected bool m_isWarpMax;
	protected List<SupremeScript.SUPREME_TYPE> m_maxLevelAliens = new List<SupremeScript.SUPREME_TYPE>();
	protected string m_shopLimit = string.Empty;

	// the boosts picked for this session (begin game's four slots); not saved
	protected HiveBoostId[] m_beginBoosts = new HiveBoostId[4];

	public bool HasSaveGame
	{
		get { return m_hasSaveGame; }
	}

	//the running warp is a max warp (given by a max-level alien)
	public bool isWarpMax
	{
		get { return m_isWarpMax; }
	}

	public void newGame()
	{
		clearSaveData();
		m_hasSaveGame = true;
		m_energy = PlayerSystem.getInstance().getSetting().isEnergyBoosterOn() ? BOOSTED_START_ENERGY : START_ENERGY;
		ShopSystem.getInstance().newGameSetShop();
	}

	public void clearSaveData()
	{
		m_hasSaveGame = false;
		m_energy = 0;
		m_level = 1;
		m_warpCharge = 0;
		m_warpPowerLeft = 0;
		m_warpPowerTotal = 0;
		m_isWarpMax = false;
		m_maxLevelAliens.Clear();
		m_shopLimit = string.Empty;
	}

	public void resetHiveBoostsVars()
	{
		for(int i = 0; i < m_beginBoosts.Length; i++)
			m_beginBoosts[i] = HiveBoostId.NONE;
	}

	public int getEnergyLeftValue()
	{
		return m_energy;
	}

	public int getLvlValue()
	{
		return m_level;
	}

	//charge of the wormhole, 0 to 1
	public float getWarpRatio()
	{
		return Math.Min(1f, (float)m_warpCharge / WARP_CHARGE_MAX);
	}

	//fully charged and ready to start
	public bool isWarpEnabled()
	{
		return !isWarpActive() && m_warpCharge >= WARP_CHARGE_MAX;
	}

	public bool isWarpActive()
	{
		return m_warpPowerLeft > 0;
	}

	public int getWarpPowerLeftCount()
	{
		return m_warpPowerLeft;
	}

	//power left of the running warp, 0 to 1
	public float getWarpPowerCountRatio()
	{
		return m_warpPowerTotal > 0 ? (float)m_warpPowerLeft / m_warpPowerTotal : 0f;
	}

	public int getMaxLevelAlienValue()
	{
		return m_maxLevelAliens.Count;
	}

	//oldest first
	public SupremeScript.SUPREME_TYPE[] getMaxLevelAlienList()
	{
		return m_maxLevelAliens.ToArray();
	}

	public void addMaxLevelAlienValue(SupremeScript.SUPREME_TYPE _type)
	{
		m_maxLevelAliens.Add(_type);
	}

	//a new max-level alien fills the wormhole and makes the warp a max one; a running warp gets
	//one more power for every max-level alien
	public void calcMaxAlienReward()
	{
		m_isWarpMax = true;
		if(isWarpActive())
		{
			m_warpPowerLeft += m_maxLevelAliens.Count;
			m_warpPowerTotal += m_maxLevelAliens.Count;
		}
		else
		{
			m_warpCharge = WARP_CHARGE_MAX;
		}
	}

	public void save()
	{
		// the game in progress keeps the shop's limits as they are now
		if(m_hasSaveGame)
			m_shopLimit = ShopSystem.getInstance().getGameShopLimitStr();

		Dictionary<string, string> fields = new Dictionary<string, string>();
		fields["hasSaveGame"] = m_hasSaveGame ? "1" : "0";
		fields["energy"] = m_energy.ToString();
		fields["level"] = m_level.ToString();
		fields["warpCharge"] = m_warpCharge.ToString();
		fields["warpPowerLeft"] = m_warpPowerLeft.ToString();
		fields["warpPowerTotal"] = m_warpPowerTotal.ToString();
		fields["warpMax"] = m_isWarpMax ? "1" : "0";
		fields["maxLevelAliens"] = string.Join(",", m_maxLevelAliens.ConvertAll(type => type.ToString()).ToArray());
		fields["shopLimit"] = m_shopLimit;
		PlayerSystem.writeFields(PREFS_KEY, fields);
	}

	public void load()
	{
		clearSaveData();
		Dictionary<string, string> fields = PlayerSystem.readFields(PREFS_KEY);
		m_hasSaveGame = PlayerSystem.readInt(fields, "hasSaveGame", 0) == 1;
		m_energy = PlayerSystem.readInt(fields, "energy", 0);
		m_level = PlayerSystem.readInt(fields, "level", 1);
		m_warpCharge = PlayerSystem.readInt(fields, "warpCharge", 0);
		m_warpPowerLeft = PlayerSystem.readInt(fields, "warpPowerLeft", 0);
		m_warpPowerTotal = PlayerSystem.readInt(fields, "warpPowerTotal", 0);
		m_isWarpMax = PlayerSystem.readInt(fields, "warpMax", 0) == 1;
		foreach(string name in PlayerSystem.readString(fields, "maxLevelAliens").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			m_maxLevelAliens.Add((SupremeScript.SUPREME_TYPE)Enum.Parse(typeof(SupremeScript.SUPREME_TYPE), name));
		m_shopLimit = PlayerSystem.readString(fields, "shopLimit");

		// the shop keeps the limits of the game being resumed
		if(m_hasSaveGame && m_shopLimit != string.Empty)
			ShopSystem.getInstance().setGameShopLimit(m_shopLimit);
	}
}
