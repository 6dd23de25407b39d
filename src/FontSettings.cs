/*
 * Pairs each font definition with the font type it uses in a serializable list, and getFont finds
 * an entry by linear search.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Which font type each font definition uses.
/// </summary>
public class FontSettings : MonoSingleton<FontSettings>
{
	[System.Serializable]
	public class FontDict
	{
		public GlobalDefination.FontDefination m_defination;
		public GlobalDefination.FontType m_fontType;
	}

	/// <summary>
	/// There are five entries, one per definition except TOTAL, so getFont(TOTAL) returns null.
	/// BOLD is not used in this list.
	/// </summary>
	public List<FontDict> m_fontList = new List<FontDict>()
	{
		new FontDict { m_defination = GlobalDefination.FontDefination.DEFAULT, m_fontType = GlobalDefination.FontType.REGULAR },
		new FontDict { m_defination = GlobalDefination.FontDefination.TITLE, m_fontType = GlobalDefination.FontType.TITLE },
		new FontDict { m_defination = GlobalDefination.FontDefination.BUTTON, m_fontType = GlobalDefination.FontType.BUTTON },
		new FontDict { m_defination = GlobalDefination.FontDefination.NUMBER, m_fontType = GlobalDefination.FontType.NUMBER },
		new FontDict { m_defination = GlobalDefination.FontDefination.DIALOG, m_fontType = GlobalDefination.FontType.DIALOG }
	};

	//the entry of the definition, null when it has none
	public FontDict getFont(GlobalDefination.FontDefination _defination)
	{
		// The first match wins, so a later duplicate for the same definition is never returned.
		foreach(FontDict _dict in m_fontList)
		{
			if(_dict.m_defination == _defination)
				return _dict;
		}
		return null;
	}
}
