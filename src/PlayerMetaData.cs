/*
 * Counts achievement progress under text names built from a type and an optional key, and records
 * which alien types have been generated. A counter that was never set reads as zero. save writes
 * each counter as its own field, plus one comma list of the generated types. load clears both,
 * reads every other field back as a counter, then rebuilds the generated list.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Achievement counters by type and key (the empty key counts the type itself) and the alien
/// types generated so far.
/// </summary>
public class PlayerMetaData
{
	public const string PREFS_KEY = "PlayerMetaData";
	protected const string GENERATED_FIELD = "generated";

	protected Dictionary<string, int> m_achievements = new Dictionary<string, int>();
	protected List<SupremeScript.SUPREME_TYPE> m_generatedAliens = new List<SupremeScript.SUPREME_TYPE>();

	//counter name: "GAMECOUNT" for the empty key, "EVOLVE.ALIEN_01" otherwise
	protected static string getCounterName(GlobalDefination.AchievementType _type, string _key)
	{
		return string.IsNullOrEmpty(_key) ? _type.ToString() : _type + "." + _key;
	}

	public int getAchievementCounter(GlobalDefination.AchievementType _type, string _key)
	{
		int value;
		return m_achievements.TryGetValue(getCounterName(_type, _key), out value) ? value : 0;
	}

	public void addIntoAchievement(GlobalDefination.AchievementType _type, string _key, int _amount)
	{
		// Adding goes through the read, so adding 3 to an unset counter stores 3.
		setIntoAchievement(_type, _key, getAchievementCounter(_type, _key) + _amount);
	}

	public void setIntoAchievement(GlobalDefination.AchievementType _type, string _key, int _value)
	{
		m_achievements[getCounterName(_type, _key)] = _value;
	}

	public void addGeneratedAlienType(SupremeScript.SUPREME_TYPE _type)
	{
		// Each type is kept once, in the order it was first generated.
		if(!m_generatedAliens.Contains(_type))
			m_generatedAliens.Add(_type);
	}

	//the first type, in evolve order, not generated yet; the last type once all are
	public SupremeScript.SUPREME_TYPE getNextEvolveAlien()
	{
		SupremeScript.SUPREME_TYPE last = SupremeScript.SUPREME_TYPE.ALIEN_01;
		// Types are walked by ascending value; the first one missing wins, whatever was generated
		// after it.
		foreach(SupremeScript.SUPREME_TYPE type in Enum.GetValues(typeof(SupremeScript.SUPREME_TYPE)))
		{
			if(!m_generatedAliens.Contains(type))
				return type;
			last = type;
		}
		return last;
	}

	public void reset()
	{
		m_achievements.Clear();
		m_generatedAliens.Clear();
	}

	public void save()
	{
		Dictionary<string, string> fields = new Dictionary<string, string>();
		foreach(KeyValuePair<string, int> counter in m_achievements)
			fields[counter.Key] = counter.Value.ToString();
		fields[GENERATED_FIELD] = string.Join(",", m_generatedAliens.ConvertAll(type => type.ToString()).ToArray());
		PlayerSystem.writeFields(PREFS_KEY, fields);
	}

	public void load()
	{
		reset();
		Dictionary<string, string> fields = PlayerSystem.readFields(PREFS_KEY);
		foreach(KeyValuePair<string, string> field in fields)
		{
			if(field.Key == GENERATED_FIELD)
				continue;
			// readInt gives 0 for a value that is not a number.
			m_achievements[field.Key] = PlayerSystem.readInt(fields, field.Key, 0);
		}
		foreach(string name in PlayerSystem.readString(fields, GENERATED_FIELD).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			m_generatedAliens.Add((SupremeScript.SUPREME_TYPE)Enum.Parse(typeof(SupremeScript.SUPREME_TYPE), name));
	}
}
