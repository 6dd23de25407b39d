/*
 * A button that pulses by chaining two iTween fades. onFadeIn tweens alpha to m_transparency over
 * 2 s, onFadeOut tweens back to 1 over 1.5 s, and each completion starts the other. Hover stops
 * the pulse at full white and exit restarts it. disableButtonFunc stops the pulse and makes the
 * sprite fully transparent.
 */
using UnityEngine;

public class SpriteButtonFadeInOut : SpriteButtonBasic 
{
	public float m_transparency;
	/// <summary>
	/// Scales both fade durations, e.g. 2 gives 4 s and 3 s.
	/// </summary>
	public float m_multiplier = 1f;
	
	protected override void readyBasicSpriteSetup()
	{
		base.readyBasicSpriteSetup();
		onFadeIn();
	}
	
	public override bool onMouseEnter() // return false if no need to show specific text
	{

		if(m_isDisabled == false)
		{
			iTween.Stop(gameObject);
		    gameObject.GetComponent<Renderer>().material.color = Color.white;
		}
		return true;
	}
	
	public override void onMouseExit()
	{
		if(m_isDisabled == false)
		    onFadeIn();
	}

	public override void onMouseUp()
	{
		base.onMouseUp();
	}
	
	protected void onFadeOut()
	{
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 1f , "time", 1.5f*m_multiplier, "oncompletetarget", gameObject, "oncomplete", "onFadeIn",  "easeType", iTween.EaseType.easeInOutCubic ));
	}


	private void onFadeIn()
	{
		iTween.FadeTo(gameObject, iTween.Hash("alpha", m_transparency , "time", 2f*m_multiplier, "oncompletetarget", gameObject, "oncomplete", "onFadeOut",  "easeType", iTween.EaseType.easeInOutCubic));
	}

	public void disableButtonFunc()
	{
		m_isDisabled = true;
		iTween.Stop(gameObject);
		// Alpha 0 makes the button invisible, but the collider is left as it was.
		gameObject.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0f);
	}

	public void enableButtonFunc()
	{
		m_isDisabled = false;
		onFadeIn();
	}

	public bool isDisable
	{
		get{return m_isDisabled;}
	}
}
