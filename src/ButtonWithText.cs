/*
 * A button with its own text mesh: the text dims with the button on enter and returns to opaque
 * white on exit, and the button can play a one-off pulse.
 */
using UnityEngine;
using System.Collections;

public class ButtonWithText : ButtonBasic
{
	public GameObject m_textObject;
	
	protected override void readyBasicSpriteSetup()
	{
		base.readyBasicSpriteSetup();
	}
	
	public void setTextStr(string _str)
	{
		m_textObject.GetComponent<TextMesh>().text = _str;
	}
	
	public override bool onMouseEnter()
	{
		m_textObject.GetComponent<Renderer>().material.color = GlobalDefination.DIM_COLOR;
		return base.onMouseEnter();
	}
	
	public override void onMouseExit()
	{
		base.onMouseExit();
		m_textObject.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
	}
	
	/// <summary>
	/// Scale is captured after the call and before the delay. The button grows by 10% over
	/// _timeOfShake and then returns over the same time, so a call with delay 0.5 and time 0.2 ends
	/// after 0.9 seconds.
	/// </summary>
	public void startShaking(float _delay, float _timeOfShake)
	{
		StartCoroutine(startScaling(_delay, _timeOfShake));
	}
	
	IEnumerator startScaling(float _delay, float _timeOfShake)
	{
		Vector3 _gameObjectScale = gameObject.transform.localScale;
		
		yield return new WaitForSeconds(_delay);
		
		iTween.ScaleTo(gameObject, iTween.Hash("scale", _gameObjectScale*1.1f, "time", _timeOfShake, "easeType", iTween.EaseType.easeInBack));
		
		yield return new WaitForSeconds(_timeOfShake);
		
		iTween.ScaleTo(gameObject, iTween.Hash("scale", _gameObjectScale, "time", _timeOfShake, "easeType", iTween.EaseType.easeOutBack));

	}
}
