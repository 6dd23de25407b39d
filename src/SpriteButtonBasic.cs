/*
 * Base sprite button: it dims on hover, restores on exit, and on release sends the named
 * controller action to a target object via SendMessage and plays a click sound.
 * readyBasicSpriteSetup defaults the target to the object named "GameSystem" and caches the box
 * collider. The enable and disable methods toggle that collider, so a disabled button stops
 * receiving input, and m_isDisabled keeps onMouseExit from undoing the dim.
 */
using UnityEngine;

public class SpriteButtonBasic : BasicUnitySpriteSetup 
{
	public GameObject messagee;
	public GlobalDefination.ControllerAction message;
	public Audio m_clickId = Audio.BUTTON;
	
	protected bool m_isDisabled;
	protected bool m_noMouseOver;
	protected BoxCollider m_collider;
	
	protected override void readyBasicSpriteSetup()
	{
		m_isDisabled = false;
		
		if(messagee == null)
		{
			// With no target assigned, messages go to the scene object named "GameSystem".
			messagee =  GameObject.Find("GameSystem");
		}

		if(m_collider == null)
		{
			m_collider = this.gameObject.GetComponent<BoxCollider>();
		}

		base.readyBasicSpriteSetup();
	}

	public virtual bool onMouseEnter() // return false if no need to show specific text
	{
		if(m_noMouseOver == false && m_renderer != null)
		{
			m_renderer.color = GlobalDefination.DIM_COLOR;
		}
		return true;
	}
	
	public virtual void onMouseExit()
	{
		if(m_isDisabled == false && m_noMouseOver == false && m_renderer != null)
		{
			m_renderer.color = new Color(1f,1f,1f,1f);
		}
	}
	
	public virtual void onMouseUp()
	{
		if(messagee != null && message != GlobalDefination.ControllerAction.none)
		{
			// The action enum's name is used as the receiving method name; the value none sends
			// nothing and plays no sound.
			messagee.SendMessage(message.ToString());
			MonoSingleton<AudioManager>.Instance.PlaySoundEffect(m_clickId);
		}
	}
	
	public virtual void setAvailable(bool _avail)
	{
		// The collider is looked up here too in case this runs before readyBasicSpriteSetup; with
		// no collider the call does nothing.
		if(m_collider == null)
		{
			m_collider = this.gameObject.GetComponent<BoxCollider>();
			if(m_collider == null)
			{
				return;
			}
		}

		m_collider.enabled = _avail;

	}

	public virtual void setButtonDisabled()
	{
		setAvailable(false);
		m_renderer.color = GlobalDefination.DIM_COLOR;
		m_isDisabled = true;
	}
	
	public virtual void setButtonEnabled()
	{
		m_isDisabled = false;
		setAvailable(true);
		m_renderer.color = new Color(1f, 1f, 1f, 1f);
	}

	public virtual void setButtonEnabledDim(bool _enable)
    {
		setAvailable(_enable);
		if(_enable)
		{
			m_isDisabled = false;
      	    m_renderer.color = new Color(1f, 1f, 1f, 1f);
		}
		else
		{
			m_isDisabled = true;
	        m_renderer.color = GlobalDefination.DIM_COLOR;
		}
    }
	
	/// <summary>
	/// Unlike setButtonEnabledDim, this hides or shows the renderer instead of dimming it, and
	/// leaves m_isDisabled unchanged.
	/// </summary>
	public virtual void setButtonEnabled(bool _enable)
	{
		setAvailable(_enable);
		m_renderer.enabled = _enable;
	}
	
	public void setButtonNoMouseOver()
	{
		// Nothing in this class clears the flag again.
		m_noMouseOver = true;
	}
}
