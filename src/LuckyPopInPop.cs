/*
 * A small popup that shows either a set of pack item icons or one item with an amount, then fades
 * out and hides itself. Awake hides it, a setTheContents overload fills it, and startAnimate shows
 * it. The fade waits 1.5 s, lasts 0.6 s, and ends in onFadeOut, which hides it and restores full
 * opacity for the next use.
 */
using UnityEngine;
using System.Collections.Generic;

public class LuckyPopInPop : MonoBehaviour 
{
	
	public List<BasicUnitySpriteSetup> m_contents;
	public SpriteRenderer m_popBg;
	public FloatingObjects m_contentWithText;

	void Awake()
	{
		gameObject.SetActive(false);
	}

	public  void setTheContents(LuckyPackEntry[] _entries)
	{
		// Entry i goes to content slot i; slots beyond the entries keep their current state.
		for (int i = 0; i < _entries.Length; i++)
		{
			m_contents[i].setSprite(PlayerSystem.getInstance().getInventory().getItemTexName(_entries[i].m_itemId));
			m_contents[i].gameObject.SetActive(true);
		}
		m_contentWithText.gameObject.SetActive(false);
	}

	public  void setTheContents(ItemID _itemId, int _amount)
	{
		// Stops any running fade and resets first, so a popup still fading from a previous show
		// starts over opaque and hidden.
		iTween.Stop(gameObject, true);
		this.onFadeOut();
		setEverythingToInit();
		
		m_contentWithText.gameObject.SetActive(true);

		string sendAmount = _amount.ToString("N0");
		if (_itemId == ItemID.GOLD)
		{	
			m_contentWithText.setPicture(GlobalDefination.FloatingType.GOLD);
		}
		else if (_itemId == ItemID.FP_EXENTRY)
		{
			m_contentWithText.setPicture(GlobalDefination.FloatingType.FP_TICKET);
			// Only tickets get the "+ " prefix, e.g. 1500 shows "+ 1,500"; gold changes the
			// picture but not the text.
			sendAmount = "+ " + sendAmount;
		}
		
		m_contentWithText.setFloatingText(sendAmount);
	}

	protected void setEverythingToInit()
	{
		m_popBg.material.color = Color.white;
		for (int i = 0; i < m_contents.Count; i++)
		{
			m_contents[i].m_renderer.material.color = Color.white;
			m_contents[i].gameObject.SetActive(false);
		}
		m_contentWithText.setEverythingToOpaque();
	}

	public void startAnimate()
	{
		m_popBg.gameObject.SetActive(true);
		this.gameObject.SetActive(true);

		iTween.FadeTo(gameObject, iTween.Hash("amount", 0.0f, "time", 0.6f, "easeType", iTween.EaseType.linear, "delay", 1.5f, "oncomplete", "onFadeOut", "oncompletetarget", this.gameObject));

	}

	private void onFadeOut()
	{
		this.gameObject.SetActive(false);
		setEverythingToInit();
	}
}
