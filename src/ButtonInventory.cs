/*
 * An inventory item button with two behaviours. A TOUCH_TO_USE item works like a basic button
 * whose release sends the message with the item id. Any other use type sends the message as soon
 * as the pointer enters, and ignores exit and release. updateAmount reads the item count from the
 * player inventory and colours it orange-red once the item is at its maximum.
 */
using UnityEngine;

public class ButtonInventory : ButtonBasic {

    public GameObject m_textObject;
    public ItemID m_correspondingId;
    public GlobalDefination.ItemUseType m_useType;
    public GameObject m_lockObject;

    protected override void readyBasicSpriteSetup()
    {
        base.readyBasicSpriteSetup();
    }
	
    public override bool onMouseEnter()
    {
        if (m_useType == GlobalDefination.ItemUseType.TOUCH_TO_USE)
        {
            return base.onMouseEnter();
        }
        else
        {
            if (messagee != null && message != GlobalDefination.ControllerAction.NONE)
                messagee.SendMessage(message.ToString(), m_correspondingId);

            // Unlike the touch path, this returns false and leaves the colour unchanged.
            return false;
        }
    }
	
    public override void onMouseExit()
    {
        if (m_useType == GlobalDefination.ItemUseType.TOUCH_TO_USE)
        {
            base.onMouseExit();
        }
    }
		
    public override void onMouseUp()
    {
        if (m_useType == GlobalDefination.ItemUseType.TOUCH_TO_USE)
        {
            if (messagee != null && message != GlobalDefination.ControllerAction.NONE)
            {
                messagee.SendMessage(message.ToString(), m_correspondingId);
                // Plays the fixed BUTTON sound, not m_clickId.
                MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.BUTTON);
            }
        }
    }

    public virtual void updateAmount()
    {
        m_textObject.GetComponent<TextMesh>().text = PlayerSystem.getInstance().getInventory().getItemAmount(m_correspondingId).ToString();

        if (PlayerSystem.getInstance().getInventory().isItemReachMax(m_correspondingId))
        {
            m_textObject.GetComponent<TextMesh>().color = new Color32(255, 73, 0, 255);
        }
        else
        {
            m_textObject.GetComponent<TextMesh>().color = Color.white;
        }
    }
}
