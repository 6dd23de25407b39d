/*
 * A sprite button whose label text is set through setTextStr.
 */
using UnityEngine;

public class SpriteButtonWithText : SpriteButtonBasic
{
	public TextMesh m_textObject;

	public void setTextStr(string _str)
	{
		m_textObject.text = _str;
	}
}
