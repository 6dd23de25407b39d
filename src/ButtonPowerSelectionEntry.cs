/*
 * A power choice button that sends its PowerSelection id on release and can be held in a selected
 * state.
 */
using UnityEngine;

public class ButtonPowerSelectionEntry : ButtonBasic {

    public PowerSelection m_powerSelectionId;

    public TextMesh m_priceText;

    protected bool m_setSelected;

    protected override void readyBasicSpriteSetup()
    {
        base.readyBasicSpriteSetup();
        m_setSelected = false;
    }

    public override bool onMouseEnter()
    {
        if (!m_setSelected)
            return base.onMouseEnter();
        else
            return true;
    }

    public override void onMouseExit()
    {
        if (!m_setSelected)
            base.onMouseExit();
    }

    public override void onMouseUp()
    {
        if (messagee != null && message != GlobalDefination.ControllerAction.NONE)
        {
            messagee.SendMessage(message.ToString(), m_powerSelectionId);
            MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.BUTTON);
        }
    }

    public void setText(string _str)
    {
        m_priceText.text = _str;
    }

    public void setSelected(bool _selected)
    {
        // Calls the base hover handlers directly, so the dimmed look is applied or removed even
        // though the overrides ignore hover while selected. The base exit still keeps the dim when
        // m_isDisabled or m_noMouseOver is set.
        m_setSelected = _selected;

        if (m_setSelected)
            base.onMouseEnter();
        else
            base.onMouseExit();
    }
}
