/*
 * A toggle button that dims and restores its text object along with its own sprite, and shows the
 * player's gold count.
 */
using UnityEngine;

public class ButtonPlatformGold : ButtonToggle {

    public GameObject m_textObject;

    protected override void readyBasicSpriteSetup()
    {
        base.readyBasicSpriteSetup();
    }

    public override bool onMouseEnter()
    {
        base.onMouseEnter();
        m_textObject.GetComponent<Renderer>().material.color = GlobalDefination.DIM_COLOR;

        return true;
    }

    public override void onMouseExit()
    {
        base.onMouseExit();
        m_textObject.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
    }

    public void updateGoldAmount()
    {
        // N0 adds group separators and drops decimals, so 12345 shows as 12,345 under an English
        // culture.
        m_textObject.GetComponent<TextMesh>().text = PlayerSystem.getInstance().getInventory().getItemAmount(ItemID.GOLD).ToString("N0");
    }
}
