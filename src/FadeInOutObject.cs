/*
 * A sprite that fades in from transparent black, waits, then fades out, calling optional callbacks
 * between the phases. Afterwards it either destroys itself or resets to opaque white and inactive
 * for reuse. The iTween completions call the private handlers by name.
 */
using UnityEngine;

public class FadeInOutObject : BasicUnitySpriteSetup 
{
	/* PROTECTED VARIABLES */
	protected GlobalDefination.onVoidFunction m_callbackFadeIn;
	
	protected GlobalDefination.onVoidFunction m_callbackFadeOut;
	
	protected float m_fadeInTime;
	
	protected float m_fadeOutTime;
	
	protected float m_betweenWaitingTime;

	protected bool m_destroyOnAnimationDone;

	public void startAnimate(GlobalDefination.onVoidFunction _callBFadeIn,
	                         GlobalDefination.onVoidFunction _callBFadeOut,
	                         float _fadeInTime, 
	                         float _fadeOutTime, 
	                         float _waitingTime = 0f,
	                         bool _destroyAfterDone = true)
	{
		m_callbackFadeIn = _callBFadeIn;
		m_callbackFadeOut = _callBFadeOut;
		m_fadeInTime = _fadeInTime;
		m_fadeOutTime = _fadeOutTime;
		m_betweenWaitingTime = _waitingTime;

		m_destroyOnAnimationDone = _destroyAfterDone;

		// ColorFrom starts at transparent black and animates to the current material colour.
		iTween.ColorFrom(gameObject, iTween.Hash("color", new Color(0f,0f,0f,0f), "time", m_fadeInTime, "oncomplete", "onFadeIn", "oncompletetarget", gameObject, "easeType", iTween.EaseType.easeOutCubic));		
	}
	
	private void onFadeIn()
	{
		// The fade-out is queued with the wait as its delay before the fade-in callback runs, so
		// the callback fires at the start of the wait.
		iTween.ColorTo(gameObject, iTween.Hash("color", new Color(0f,0f,0f,0f), "time", m_fadeOutTime, "oncomplete", "onFadeOut", "oncompletetarget", gameObject, "easeType", iTween.EaseType.easeInOutCubic, "delay", m_betweenWaitingTime));
		if(m_callbackFadeIn != null) m_callbackFadeIn();
	}
	
	private void onFadeOut()
	{
		if(m_callbackFadeOut != null) m_callbackFadeOut();

		if(m_destroyOnAnimationDone)
		{
			Destroy(gameObject);
		}
		else
		{
			reset();
		}
	}
	
	/// <summary>
	/// Virtual so that subclasses can restore extra parts. The object ends inactive, so a caller
	/// must activate it before the next startAnimate.
	/// </summary>
	public virtual void reset()
	{
		m_renderer.material.color = new Color(1f, 1f, 1f, 1f);
		gameObject.SetActive(false);
	}
}
