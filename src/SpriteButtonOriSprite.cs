using UnityEngine;

/// <summary>
/// Sprite button whose picture is a separate textured quad, m_oriSprite, showing m_spriteName.
/// </summary>
public class SpriteButtonOriSprite : SpriteButtonBasic
{
	public BasicSpriteSetup m_oriSprite;
	public string m_spriteName;
}
