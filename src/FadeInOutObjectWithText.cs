/*
 * Adds a text mesh, which reset returns to opaque white before the base hides the object.
 */
using UnityEngine;

public class FadeInOutObjectWithText : FadeInOutObject 
{
	public TextMesh m_textStr;
	
	public void setTextStr(string _str)
	{
		m_textStr.text = _str;
	}
	
	public override void reset()
	{
		m_textStr.gameObject.GetComponent<Renderer>().material.color = Color.white;
		base.reset();
	}
}
