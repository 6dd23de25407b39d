/*
 * Keeps both high score lists in memory and turns them to and from text under one PlayerPrefs key,
 * through PlayerSystem's field helpers. save joins each list into one field, with entries split by
 * '|' and values by ':'. load clears both lists first and then rebuilds them, so a missing key
 * gives two empty lists. The fast pace time is written and read with the invariant culture, so the
 * text reads back the same whatever the device locale.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The local high scores: main mode entries (score, date as DateTime ticks) and fast pace entries
/// (score, total time in seconds, the active and passive power-ups used).
/// </summary>
public class PlayerHighScore
{
	public const string PREFS_KEY = "PlayerHighScore";

	public struct highScoreEntry
	{
		public int score;
		public long time;
	}

	public struct fpHighScoreEntry
	{
		public int score;
		public float totalTime;
		public FastPacePowerUps.PowerUpID activeId;
		public FastPacePowerUps.PowerUpID[] passiveIds;
	}

	public List<highScoreEntry> m_highScores = new List<highScoreEntry>();
	public List<fpHighScoreEntry> m_fpHighScores = new List<fpHighScoreEntry>();

	public void reset()
	{
		m_highScores.Clear();
		m_fpHighScores.Clear();
	}

	//"score:ticks|..." and "score:seconds:active:passive,passive|..."
	public void save()
	{
		List<string> entries = new List<string>();
		foreach(highScoreEntry entry in m_highScores)
			entries.Add(entry.score + ":" + entry.time);
		List<string> fpEntries = new List<string>();
		foreach(fpHighScoreEntry entry in m_fpHighScores)
		{
			// Passive ids are joined by ',' inside the fourth ':' value; no passives gives an
			// empty value.
			string passives = string.Join(",", Array.ConvertAll(entry.passiveIds, id => id.ToString()));
			// A score of 120 with a total time of 45.5 starts as "120:45.5:", followed by the
			// active id's name, ':' and the passive list.
			fpEntries.Add(entry.score + ":" + entry.totalTime.ToString(CultureInfo.InvariantCulture) + ":" + entry.activeId + ":" + passives);
		}

		Dictionary<string, string> fields = new Dictionary<string, string>();
		fields["scores"] = string.Join("|", entries.ToArray());
		fields["fastPace"] = string.Join("|", fpEntries.ToArray());
		PlayerSystem.writeFields(PREFS_KEY, fields);
	}

	public void load()
	{
		reset();
		Dictionary<string, string> fields = PlayerSystem.readFields(PREFS_KEY);
		foreach(string text in PlayerSystem.readString(fields, "scores").Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] values = text.Split(':');
			highScoreEntry entry = new highScoreEntry();
			// int.Parse throws on text that is not a number, so a damaged entry ends load with the
			// lists filled only up to it.
			entry.score = int.Parse(values[0]);
			entry.time = long.Parse(values[1]);
			m_highScores.Add(entry);
		}
		foreach(string text in PlayerSystem.readString(fields, "fastPace").Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] values = text.Split(':');
			fpHighScoreEntry entry = new fpHighScoreEntry();
			entry.score = int.Parse(values[0]);
			entry.totalTime = float.Parse(values[1], CultureInfo.InvariantCulture);
			entry.activeId = parsePowerUp(values[2]);
			// RemoveEmptyEntries turns an empty passive value back into an empty array.
			entry.passiveIds = Array.ConvertAll(values[3].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries), parsePowerUp);
			m_fpHighScores.Add(entry);
		}
	}

	protected static FastPacePowerUps.PowerUpID parsePowerUp(string _name)
	{
		// This needs the exact name that ToString wrote in save; an unknown name throws.
		return (FastPacePowerUps.PowerUpID)Enum.Parse(typeof(FastPacePowerUps.PowerUpID), _name);
	}
}
