/*
 * Drives the wormhole meter button from the warp state that PlayerSystem's game data reports.
 * readyBasicSpriteSetup caches the fill mesh's original vertices and UVs and the tagged warp zone
 * objects, then calls updateDisplay. updateDisplay compares the game data with two cached flags,
 * m_isWarpZoneActive and m_isWarpButtonActive, so zones, the spinning overlay, sounds and effects
 * change only on a transition, while the fill level is refreshed on each call.
 * maxAlienTypeTriggered swaps in the "X" texture set once, and setWarpButton and
 * updateMagnetDisplayIfAny read that flag afterwards. setUpdateFreezed turns updateDisplay into a
 * no-op until it is cleared.
 */
using UnityEngine;

public class ButtonWarp : ButtonBasic
{
	public GameObject m_btnFill;
	public GameObject m_btnActive;
	public TextMesh m_maxWarpText;
	public Color m_warpTextNormalColor;
	public Color m_warpTextXColor;
	public string m_fillTextureName;
	public string m_activeTextureName;
	public string m_wormholeEdgeTextureNameX;
	public string m_wormholeUiBgTextureNameX;
	public string m_wormholeFillTextureNameX;
	public string m_wormholeActiveTextureNameX;
	public string m_wormholeUiBgTexture02;
	public string m_wormholeUiBgTexture02X;
	public float m_bgAlpha = 0.4f;
	
	public TextMesh m_warpText;
	
	protected GameObject[] m_warpzonesObj;
	protected MeshFilter m_meshFil;
	protected Vector3[] m_startingVertex;
	protected Vector2[] m_startingUV;
	protected bool m_isWarpZoneActive;
	protected bool m_isWarpButtonActive;
	protected float m_intervalTime;
	protected bool m_isMaxAlienUp;
	protected bool m_freezeUpdate;
	
	protected override void readyBasicSpriteSetup()
	{
		base.readyBasicSpriteSetup();
		m_meshFil = (MeshFilter)m_btnFill.GetComponent(typeof(MeshFilter));
		// setPercentage always rebuilds the mesh from these copies, so they must be cached before
		// its first call; if they were not, each call would reshape an already reshaped mesh.
		m_startingVertex = m_meshFil.mesh.vertices;
		m_startingUV = m_meshFil.mesh.uv;
		gameObject.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, m_bgAlpha);
		
		m_btnActive.GetComponent<Renderer>().material.mainTexture = Util.getTextureByName(m_activeTextureName);
		m_btnFill.GetComponent<Renderer>().material.mainTexture = Util.getTextureByName(m_fillTextureName);
		
		// Unity's tag search returns only active objects, so the zones are collected here while
		// still active and then switched off by setWarpZone(false); all later toggling uses this
		// array.
		m_warpzonesObj = GameObject.FindGameObjectsWithTag("warpzone");
		
		setWarpZone(false);
		m_isWarpZoneActive = false;
		m_isWarpButtonActive = false;
		
		m_maxWarpText.GetComponent<Renderer>().material.color = m_warpTextXColor;
		m_maxWarpText.gameObject.SetActive(false);
		
		// The string is upper-cased. The label stays hidden until updateDisplay shows it during an
		// active warp with isWarpMax set.
		m_maxWarpText.text = StringTable.getString(203).ToUpper();
		
		#region Check is it has any max Alien
		// A positive max-level alien value switches to the X textures at once. Otherwise the
		// normal text colour is used, and the second background is applied only when the magnet
		// setting is on.
		if(PlayerSystem.getInstance().getGameData().getMaxLevelAlienValue() > 0)
		{
			maxAlienTypeTriggered();
		}
		else
		{
			if(PlayerSystem.getInstance().getSetting().isMagnetOn)
				setTextureByName(m_wormholeUiBgTexture02);
			m_warpText.GetComponent<Renderer>().material.color = m_warpTextNormalColor;
		}
		#endregion
		
		updateDisplay();
		
		// This runs after updateDisplay, so the display is already in its warp-active form when
		// the button is made unavailable.
		if(PlayerSystem.getInstance().getGameData().isWarpActive() && !PlayerSystem.getInstance().getSetting().isMagnetOn)
			 setAvailable(false);
	}
	
	/// <summary>
	/// Without an active warp, both overlays are dimmed and true is returned. During a warp, with
	/// no magnet targeting, the configured message is sent and the click sound plays as soon as the
	/// pointer enters, and false is returned.
	/// </summary>
	public override bool onMouseEnter()
	{
		if(!PlayerSystem.getInstance().getGameData().isWarpActive())
		{
			m_btnActive.GetComponent<Renderer>().material.color = GlobalDefination.DIM_COLOR;
			m_btnFill.GetComponent<Renderer>().material.color = GlobalDefination.DIM_COLOR;
			return true;
		}
		else
		{
			if(!BaseBoardSystem.isTargettingMagnet)
			{
				if(messagee != null && message != GlobalDefination.ControllerAction.NONE)
				{
					messagee.SendMessage(message.ToString());
					AudioManager.Instance.PlaySoundEffect(m_clickId);
				}
				return false;
			}
			else
			{
				return true;
			}
		}
	}
	
	public override void onMouseExit()
	{
		m_btnActive.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
		m_btnFill.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
	}
	
	/// <summary>
	/// During a warp, release does nothing; the message is sent from onMouseEnter instead.
	/// </summary>
	public override void onMouseUp()
	{
		if(!PlayerSystem.getInstance().getGameData().isWarpActive())
		{
			base.onMouseUp();
		}
	}
	
	public void updateDisplay()
	{
		if(m_freezeUpdate) return;
		
		if(PlayerSystem.getInstance().getGameData().isWarpActive())
		{
			if(m_isWarpButtonActive)
			{
				setWarpButton(false);
				
				iTween.Stop(m_btnActive);
			}
			
			if(!m_isWarpZoneActive)
			{
				setWarpZone(true);
				
				// The button is pushed to z -25 while the zones are shown and goes back to -1 when
				// they are hidden.
				gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, -25f);					
			}
			
			setPercentage(PlayerSystem.getInstance().getGameData().getWarpPowerCountRatio());
			// The remaining warp power count is shown as plain text.
			m_warpText.text = PlayerSystem.getInstance().getGameData().getWarpPowerLeftCount() + "";
			
			m_maxWarpText.gameObject.SetActive(PlayerSystem.getInstance().getGameData().isWarpMax);
		}
		else
		{
			if(m_isWarpZoneActive)
			{
				setWarpZone(false);
				
				gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, -1f);					

				m_maxWarpText.gameObject.SetActive(false);
			}
			
			// Ready state: the first call after the warp becomes enabled starts an endless linear
			// 360-degree spin every 3 seconds, plays the ready sound, checks the tutorial and
			// fills the meter. The m_isWarpButtonActive flag stops later calls from repeating any
			// of this.
			if(PlayerSystem.getInstance().getGameData().isWarpEnabled())
			{
				if(!m_isWarpButtonActive)
					{
					setWarpButton(true);
					
					iTween.RotateAdd(m_btnActive, iTween.Hash("amount", new Vector3(0, 0, 360), "time", 3, "loopType", iTween.LoopType.loop, "easeType", iTween.EaseType.linear));
					
					AudioManager.Instance.PlaySoundEffect(Audio.WORMHOLE_READY);
					
					TutorialSystem.checkWormholeFilledTutorial();
					
					setPercentage(1f);
				}
			}
			else
			{
				if(m_isWarpButtonActive)
				{
					setWarpButton(false);
					
					iTween.Stop(m_btnActive);
				}
				
				// Charging: the fill follows the warp ratio.
				setPercentage(PlayerSystem.getInstance().getGameData().getWarpRatio());
			}
		}
	}
	
	/// <summary>
	/// Vertices with y exactly 0.5 form the top edge and move to -0.5 + percent, so 0.3 puts the
	/// top at -0.2. UVs with v exactly 1 become 0.3, which crops the texture instead of squashing
	/// it. The exact comparisons hold because the inputs are always the unmodified cached arrays.
	/// </summary>
	protected void setPercentage(float percent)
	{
		Vector3[] temp = m_startingVertex.Clone() as Vector3[];
		for(int i = 0; i < temp.Length; i++)
		{
			if(temp[i].y == 0.5f)
			{
				temp[i].y = -.5f + percent * 1f;
			}
		}
		
		m_meshFil.mesh.vertices = temp;
		
		Vector2[] uvTemp = m_startingUV.Clone() as Vector2[];
		for(int i = 0; i < uvTemp.Length; i++)
		{
			if(uvTemp[i].y == 1f)
			{
				uvTemp[i].y = percent * 1f;
			}
		}
		
		m_meshFil.mesh.uv = uvTemp;
	}
	
	/// <summary>
	/// The enable effect is chosen from m_isMaxAlienUp, so it must be set before this call for the
	/// X effect to play.
	/// </summary>
	protected void setWarpButton(bool _active)
	{
		m_isWarpButtonActive = _active;
		
		if(_active)
		{
			m_btnActive.SetActive(true);
			
			if(m_isMaxAlienUp)
			{
				EffectSystem.addWarpEnableXEffect(gameObject.transform.position);
			}
			else
			{
				EffectSystem.addWarpEnableEffect(gameObject.transform.position);
			}
		}
		else
		{
			m_btnActive.SetActive(false);
		}
	}
	
	/// <summary>
	/// The count text is shown and hidden together with the zones.
	/// </summary>
	protected void setWarpZone(bool _active)
	{
		m_isWarpZoneActive = _active;
		
		for(int i = 0 ; i < m_warpzonesObj.Length; i++)
		{
			m_warpzonesObj[i].SetActive(_active);
		}
		
		m_warpText.gameObject.SetActive(_active);
	}
	
	/// <summary>
	/// This runs once: nothing in this class clears m_isMaxAlienUp. Zones without a
	/// BasicSpriteSetup are skipped.
	/// </summary>
	public void maxAlienTypeTriggered()
	{
		if(!m_isMaxAlienUp)
		{
			m_isMaxAlienUp = true;

			#region Change warp zone sprite to max color one
			for(int i = 0; i < m_warpzonesObj.Length; i++)
			{
				BasicSpriteSetup bss = m_warpzonesObj[i].GetComponent<BasicSpriteSetup>();
				if(bss != null)
				{
					bss.setTextureByName(m_wormholeEdgeTextureNameX);
				}
			}
			#endregion
			
			#region Change wormhole fill to max color
			m_btnFill.GetComponent<Renderer>().material.mainTexture = Util.getTextureByName(m_wormholeFillTextureNameX);
			m_btnActive.GetComponent<Renderer>().material.mainTexture = Util.getTextureByName(m_wormholeActiveTextureNameX);
			
			// The background depends on the magnet setting, the same choice that
			// updateMagnetDisplayIfAny makes.
			if(PlayerSystem.getInstance().getSetting().isMagnetOn)
				setTextureByName(m_wormholeUiBgTexture02X);
			else
				setTextureByName(m_wormholeUiBgTextureNameX);
			
			m_warpText.GetComponent<Renderer>().material.color = m_warpTextXColor;
			#endregion
		}
	}
	
	public void setUpdateFreezed(bool _freezedUpdate)
	{
		m_freezeUpdate = _freezedUpdate;
	}
	
	/// <summary>
	/// Picks one of four backgrounds from the max-alien flag and the magnet setting. In the plain
	/// case it falls back to the inherited m_textureName.
	/// </summary>
	public void updateMagnetDisplayIfAny()
	{
		if(m_isMaxAlienUp)
		{
			if(PlayerSystem.getInstance().getSetting().isMagnetOn)
				setTextureByName(m_wormholeUiBgTexture02X);
			else
				setTextureByName(m_wormholeUiBgTextureNameX);
		}
		else
		{
			if(PlayerSystem.getInstance().getSetting().isMagnetOn)
				setTextureByName(m_wormholeUiBgTexture02);
			else
				setTextureByName(m_textureName);
		}
	}
}
