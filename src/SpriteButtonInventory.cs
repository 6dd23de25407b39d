/*
 * An inventory slot button whose behaviour depends on m_useType. For ItemNoUse items it acts as a
 * normal button, sending the message with m_correspondingId on release. For other types, hovering
 * sends that message and returns false, while exit and release do nothing. updateAmount writes the
 * held amount and colours it orange-red when the inventory reports the item at its maximum.
 */
using UnityEngine;

public class SpriteButtonInventory : SpriteButtonBasic 
{
	public TextMesh m_textObject;
	public ItemID m_correspondingId;
	public GlobalDefination.ItemUseType m_useType;
	public GameObject m_lockObject;


	protected override void readyBasicSpriteSetup()
	{
		base.readyBasicSpriteSetup();
	}
	
	public override bool onMouseEnter() // return false if no need to show specific text
	{

		if(m_useType == GlobalDefination.ItemUseType.ItemNoUse)
			return base.onMouseEnter();

		// For usable items the hover itself triggers the action.
		if(messagee != null && message != GlobalDefination.ControllerAction.none)
		{
			messagee.SendMessage(message.ToString(), m_correspondingId);
		}
		
		// False tells the caller that no specific hover text is needed.
		return false;
	}
	
	public override void onMouseExit()
	{
		if(m_useType == GlobalDefination.ItemUseType.ItemNoUse)
			base.onMouseExit();
	}
	
	public override void onMouseUp()
	{
		if(m_useType != GlobalDefination.ItemUseType.ItemNoUse)
			return;
		if(messagee != null && message != GlobalDefination.ControllerAction.none)
		{
			messagee.SendMessage(message.ToString(), m_correspondingId);
			// Always plays the default button sound here, not m_clickId.
			MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.BUTTON);
		}
	}

	//This script should only be added in the button that have the TextMesh child
	public virtual void updateAmount()
	{
		m_textObject.text = PlayerSystem.getInstance().getInventory().getItemAmount(m_correspondingId).ToString();
		if(PlayerSystem.getInstance().getInventory().isItemReachMax(m_correspondingId))
        {
			m_textObject.color = new Color32(255,73,0,255);
		}
        else
        {
			m_textObject.color = Color.white;
        }
	}
}
