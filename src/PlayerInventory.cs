using System;
using System.Collections.Generic;

/// <summary>
/// Amount held of each item. Gold and sparks have no maximum; each power item (fruit to
/// converter) holds at most POWER_ITEM_MAX.
/// </summary>
public class PlayerInventory
{
	public const string PREFS_KEY = "PlayerInventory";
	public const int POWER_ITEM_MAX = 30;

	// what a fresh player (and the basic tutorial) starts with, by ItemID
	protected static readonly int[] TUTORIAL_AMOUNTS = { 1000, 5, 3, 3, 3, 3, 3, 3 };
	// the shop's texture of each item, by ItemID
	protected static readonly string[] TEXTURE_NAMES = {
		"iap_gold_01", "iap_spark_01", "iap_item_fruit", "iap_item_blast",
		"iap_item_shock", "iap_item_kill", "iap_item_foster", "iap_item_convert"
	};

	protected int[] m_amounts = (int[])TUTORIAL_AMOUNTS.Clone();

	protected static bool isPowerItem(ItemID _id)
	{
		return _id != ItemID.GOLD && _id != ItemID.FP_EXENTRY;
	}

	protected static int getItemMax(ItemID _id)
	{
		return isPowerItem(_id) ? POWER_ITEM_MAX : int.MaxValue;
	}

	public int getItemAmount(ItemID _id)
	{
		return m_amounts[(int)_id];
	}

	//adds (or with a negative amount takes) items, kept between 0 and the item's maximum
	public void addItemAmount(ItemID _id, int _amount)
	{
		long amount = (long)m_amounts[(int)_id] + _amount;
		m_amounts[(int)_id] = (int)Math.Max(0L, Math.Min(getItemMax(_id), amount));
	}

	public bool isItemReachMax(ItemID _id)
	{
		return isPowerItem(_id) && m_amounts[(int)_id] >= POWER_ITEM_MAX;
	}

	public bool checkCanAddItem(ItemID _id, int _amount)
	{
		return !isPowerItem(_id) || m_amounts[(int)_id] + _amount <= POWER_ITEM_MAX;
	}

	//true when some power item is at its maximum, so a lucky pack could not be stored whole
	public bool checkPowerItemisFull()
	{
		foreach(ItemID id in Enum.GetValues(typeof(ItemID)))
		{
			if(isItemReachMax(id))
				return true;
		}
		return false;
	}

	public string getItemTexName(ItemID _id)
	{
		return TEXTURE_NAMES[(int)_id];
	}

	public void resetTutorialInventory()
	{
		m_amounts = (int[])TUTORIAL_AMOUNTS.Clone();
	}

	public void save()
	{
		Dictionary<string, string> fields = new Dictionary<string, string>();
		foreach(ItemID id in Enum.GetValues(typeof(ItemID)))
			fields[id.ToString()] = m_amounts[(int)id].ToString();
		PlayerSystem.writeFields(PREFS_KEY, fields);
	}

	public void load()
	{
		Dictionary<string, string> fields = PlayerSystem.readFields(PREFS_KEY);
		foreach(ItemID id in Enum.GetValues(typeof(ItemID)))
			m_amounts[(int)id] = PlayerSystem.readInt(fields, id.ToString(), TUTORIAL_AMOUNTS[(int)id]);
	}
}
