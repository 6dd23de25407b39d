/*
 * A tab button that switches between two localized textures depending on its on/off state. It
 * fires its message as soon as the pointer enters, through the base release handler, which also
 * plays the click sound. Exit and release do nothing.
 */
using UnityEngine;

public class ButtonTab : ButtonBasic {
	
    public string m_tabOnTex;
    public string m_tabOffTex;

    protected bool m_onOff = false;

    public override bool onMouseEnter()
    {
        base.onMouseUp();
        return false;
    }

    public override void onMouseExit()
    {
    }

    public override void onMouseUp()
    {
    }
	
	// Use this for initialization
    void Awake()
    {
        m_onOff = false;
        updateTexture();
    }

    public void setTexture(bool onOff)
    {
        // Equal states are skipped so the texture is not reloaded; Awake sets the state to off and
        // loads the off texture once.
        if (m_onOff != onOff)
        {
            m_onOff = onOff;
            updateTexture();
        }
    }

    protected void updateTexture()
    {
        Texture2D tabTexture = null;
		
        if (m_onOff)
        {
            tabTexture = (Texture2D)LocalizationSystem.getAssetTexture(m_tabOnTex);
			
        }
        else
        {
            tabTexture = (Texture2D)LocalizationSystem.getAssetTexture(m_tabOffTex);
        }

        ((MeshRenderer)gameObject.GetComponent(typeof(MeshRenderer))).material.mainTexture = tabTexture;
    }
}
