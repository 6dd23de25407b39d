/*
 * A collection-screen button for one alien type: it shows the name and owned count, and draws the
 * tile as a silhouette when the count is zero or less. A click sends the controller message with
 * the tile's index so the receiver knows which tile was pressed.
 */
using UnityEngine;
using System;

public class SpriteButtonAlienCollection : SpriteButtonBasic 
{
	public TextMesh m_textObject;
	public TextMesh m_textNameObject;
	public SupremeScript m_script;

	/// <summary>
	/// Stays -1 until setUpTile runs, so an earlier click sends -1.
	/// </summary>
	protected int m_index = -1;

	//The function to set the number on the text
	public void setUpTile(int _index, SupremeScript.SUPREME_TYPE _type, int _amount, string _name)
	{
		m_index = _index;
		if(m_textNameObject != null)
		{
			m_textNameObject.text = _name.ToUpper();
		}
		bool display = false;
		TILE_TYPE type = TILE_TYPE.STILL;
		if(_amount <= 0)
		{
			type = TILE_TYPE.SILHOUETTE;
		}
		else
		{
			display = true;
		}
		if(m_textObject != null)
		{
			m_textObject.text = _amount.ToString();
			// The count text is hidden for unowned aliens, which are shown only as silhouettes.
			m_textObject.gameObject.SetActive(display);
		}

		m_script.setupTile(_type,0f,type);
	}

	public override void onMouseUp()
	{

		if(messagee != null && message != GlobalDefination.ControllerAction.none)
		{
			messagee.SendMessage(message.ToString(), m_index);
			MonoSingleton<AudioManager>.Instance.PlaySoundEffect(m_clickId);
		}
	}

	public override bool onMouseEnter()
	{
		if(m_noMouseOver == false)
		{
			// Dims the alien tile's material instead of the sprite renderer the base class uses.
			m_script.GetComponent<Renderer>().material.color = GlobalDefination.DIM_COLOR;
		}
		return true;
	}

	public override void onMouseExit()
	{
		if(m_isDisabled == false && m_noMouseOver == false)
		{
			m_script.GetComponent<Renderer>().material.color = new Color(1f,1f,1f,1f);
		}
	}

}
