/*
 * A pulsing button. onFadeIn and onFadeOut start each other through iTween's oncomplete: alpha
 * goes down to m_transparency over 2 s, then back up to 1 over 1.5 s, with both times scaled by
 * m_multiplier. Hover stops the pulse and shows the button fully opaque, exit starts the pulse
 * again, and disableButtonFunc stops it and hides the button.
 */
using UnityEngine;

public class ButtonFadeInOut : ButtonBasic {
	
    	
    public float m_multiplier = 1f;
    public float m_transparency;


    protected override void readyBasicSpriteSetup()
    {
        base.readyBasicSpriteSetup();
        onFadeIn();
    }

    public override bool onMouseEnter()
    {
        if (!m_isDisabled)
        {
            iTween.Stop(gameObject);

            gameObject.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
        }

        return true;
    }

    public override void onMouseExit()
    {
        if (!m_isDisabled)
        {
            onFadeIn();
        }
    }

    public override void onMouseUp()
    {
        base.onMouseUp();
    }

    protected void onFadeOut()
    {
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 1.0f, "time", 1.5f * m_multiplier, "oncompletetarget", gameObject, "oncomplete", "onFadeIn", "easeType", iTween.EaseType.easeInOutCubic));
    }

    void onFadeIn()
    {
        // With m_multiplier 1 a full cycle lasts 3.5 s; with 0.5 it lasts 1.75 s.
        iTween.FadeTo(gameObject, iTween.Hash("alpha", m_transparency, "time", 2.0f * m_multiplier, "oncompletetarget", gameObject, "oncomplete", "onFadeOut", "easeType", iTween.EaseType.easeInOutCubic));
    }

    public void disableButtonFunc()
    {
        m_isDisabled = true;
        iTween.Stop(gameObject);
        // Alpha 0 makes the sprite invisible, and m_isDisabled stops hover from bringing it back.
        gameObject.GetComponent<Renderer>().material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    }

    public void enableButtonFunc()
    {
        m_isDisabled = false;
        onFadeIn();
    }

    public bool isDisable
    {
        get { return m_isDisabled; }
    }
}
