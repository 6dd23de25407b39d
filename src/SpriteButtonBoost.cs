/*
 * A boost button that draws through m_oriSprite, can replace that sprite mesh's UVs, and sends
 * m_index with its click message.
 */
using UnityEngine;

public class SpriteButtonBoost : SpriteButtonOriSprite 
{
	public int m_index = 0;
	
	protected override void readyBasicSpriteSetup()
	{
		// Does not call the base setup, so only the texture is set here.
		m_oriSprite.setTextureByName(m_spriteName);
	}

	public override void onMouseUp()
	{
		if(messagee != null && message != GlobalDefination.ControllerAction.none)
		{
			messagee.SendMessage(message.ToString(), m_index);
			MonoSingleton<AudioManager>.Instance.PlaySoundEffect(m_clickId);
		}
	}

	public void setUVs(Vector2[] uvs)
	{
		m_oriSprite.m_filter.mesh.uv = uvs;
	}
}
