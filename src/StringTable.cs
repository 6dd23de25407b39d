/*
 * Loads localized strings from the "stringtable" text asset into a static list, one entry per
 * line, and serves them by zero-based line index. init must run before getString or switchLang,
 * since both use the list it creates; switchLang reloads the asset into that same list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;


public class StringTable {
	protected static string[] m_stringTable;

	protected static List<string> m_Strings;
	
	public static void init()
	{
		m_Strings = new List<string>();
		
		TextAsset txtAsset = LocalizationSystem.getStrTable("stringtable") as TextAsset;

		StringReader sr = new StringReader(txtAsset.text);
		string currentLine;
		// Reading stops at the first empty line, so any lines after a blank one are not loaded.
		// Literal backslash-n sequences become real line breaks.
		while ((currentLine = sr.ReadLine()) != null && currentLine != string.Empty) {
			m_Strings.Add(currentLine.Replace("\\n", "\n"));
		}
		sr.Dispose();

		Debug.Log("StringTable Count: " + m_Strings.Count);
	}
	
	/// <summary>
	/// An index at or beyond the loaded count returns "Unknown" instead of throwing.
	/// </summary>
	public static string getString( int index )
	{
		if (m_Strings.Count > index) {
			return m_Strings[index];
		}		

		return "Unknown";
	}

	private static void resetCache() {
		m_Strings.Clear();
	}

	/// <summary>
	/// Clears and refills the same list from whatever asset LocalizationSystem returns now, so
	/// strings fetched earlier keep their old text.
	/// </summary>
	public static void switchLang() {
		resetCache();

		TextAsset txtAsset = LocalizationSystem.getStrTable("stringtable") as TextAsset;
		
		StringReader sr = new StringReader(txtAsset.text);
		string currentLine;
		while ((currentLine = sr.ReadLine()) != null && currentLine != string.Empty) {
			m_Strings.Add(currentLine.Replace("\\n", "\n"));
		}
		sr.Dispose();
		
		Debug.Log("StringTable Count: " + m_Strings.Count);
	}
}
