/*
 * A text button that parents a localized prefab's TextsUI onto itself and forwards hover to it
 * while dimming its own text. setGoldBoosterSprite must run before any hover, because the hover
 * methods use m_textsUI without a null check.
 */
using UnityEngine;


public class SpriteButtonEndGoldBooster : SpriteButtonWithText 
{
	public string m_prefabName;
	
	protected TextsUI m_textsUI;
	protected override void readyBasicSpriteSetup()
	{
		base.readyBasicSpriteSetup();
	}
	
	public void setGoldBoosterSprite()
	{
		m_textsUI = LocalizationSystem.getAssetPrefab(m_prefabName).GetComponent<TextsUI>();
		m_textsUI.gameObject.transform.parent = gameObject.transform;
		// A z of -0.01 places the prefab just in front of the button so it draws over it.
		m_textsUI.gameObject.transform.localPosition = new Vector3(0, 0, -0.01f);
	}
	
	
	public override bool onMouseEnter() // return false if no need to show specific text
	{
		m_textsUI.onMouseEnter();
		m_textObject.color = GlobalDefination.DIM_COLOR;
		return base.onMouseEnter();
		
	}
	
	public override void onMouseExit()
	{
		m_textsUI.onMouseExit();
		// The base runs before the text reset, so the text always returns to white, even when the
		// button is disabled.
		base.onMouseExit();
		m_textObject.color = new Color(1f, 1f, 1f, 1f);
	}
	
	
	public override void setButtonEnabled(bool _enable)
	{
		base.setButtonEnabled(_enable);
		// The null check lets this run before setGoldBoosterSprite has created the prefab.
		if(m_textsUI != null)
			m_textsUI.gameObject.SetActive(_enable);
	}
}
