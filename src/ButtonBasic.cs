/*
 * Base for the game's sprite buttons. Hover dims the renderer and exit restores white. Release
 * sends the message enum's name to messagee through SendMessage and plays the click sound. A
 * button counts as available when it has a collider, and the enable and disable helpers set that
 * together with colour or visibility. m_isDisabled and m_noMouseOver control the hover colour
 * changes, which subclasses also rely on.
 */
using UnityEngine;

public class ButtonBasic : BasicSpriteSetup {
    public GameObject messagee;
    public GlobalDefination.ControllerAction message;

    /// <summary>
    /// While set, mouse exit no longer restores full colour.
    /// </summary>
    protected bool m_isDisabled;
    protected bool m_noMouseOver;

	public Audio m_clickId = Audio.BUTTON;
	
    protected override void readyBasicSpriteSetup()
    {
        m_isDisabled = false;
        if (messagee == null)
            messagee = GameObject.Find("GameSystem");
    }

    public virtual bool onMouseEnter()
    {
        if (!m_noMouseOver)
            m_renderer.material.color = GlobalDefination.DIM_COLOR;

        return true;
    }

    public virtual void onMouseExit()
    {
        if (!m_isDisabled && !m_noMouseOver)
            m_renderer.material.color = new Color(1f, 1f, 1f, 1f);
    }

    public virtual void onMouseUp()
    {
        if (messagee != null && message != GlobalDefination.ControllerAction.NONE)
        {
            // The enum value's name is used as the receiving method name, so a component on
            // messagee must have a method with that name.
            messagee.SendMessage(message.ToString());
            MonoSingleton<AudioManager>.Instance.PlaySoundEffect(m_clickId);
        }
    }

    public virtual void setAvailable(bool _avail)
    {
        if (_avail)
        {
            if (gameObject.GetComponent<Collider>() == null)
                gameObject.AddComponent<MeshCollider>();
        }
        else // !_avail
        {
            if (gameObject.GetComponent<Collider>() != null)
                Destroy(gameObject.GetComponent<Collider>());
        }
    }

    public virtual void setButtonDisabled()
    {
        setAvailable(false);

        m_renderer.material.color = GlobalDefination.DIM_COLOR;
        m_isDisabled = true;
    }

    public virtual void setButtonEnabled()
    {
        m_isDisabled = false;
        setAvailable(true);

        m_renderer.material.color = new Color(1f, 1f, 1f, 1f);
    }

    public void setButtonEnabled(bool _enable)
    {
        setAvailable(_enable);
        // Hides or shows the renderer instead of dimming it, and leaves m_isDisabled unchanged.
        m_renderer.enabled = _enable;
    }

    public void setButtonEnabledDim(bool _enable)
    {
        setAvailable(_enable);

        if (_enable)
        {
            m_isDisabled = false;
            m_renderer.material.color = new Color(1f, 1f, 1f, 1f);
        }
        else
        {
            m_isDisabled = true;
            m_renderer.material.color = GlobalDefination.DIM_COLOR;
        }
    }

    public void setButtonNoMouseOver()
    {
        // This is one-way: no member clears the flag again.
        m_noMouseOver = true;
    }
}
