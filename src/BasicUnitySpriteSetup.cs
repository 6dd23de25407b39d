using UnityEngine;

/// <summary>
/// A sprite: fetches its SpriteRenderer and transform, then calls readyBasicSpriteSetup for the
/// subclasses.
/// </summary>
public class BasicUnitySpriteSetup : MonoBehaviour
{
	public SpriteRenderer m_renderer;
	public Transform m_transform;

	void Awake()
	{
		if(m_renderer == null)
			m_renderer = GetComponent<SpriteRenderer>();
		if(m_transform == null)
			m_transform = transform;

		readyBasicSpriteSetup();
	}

	protected virtual void readyBasicSpriteSetup()
	{
	}

	//show the translated sprite of that name
	public void setSprite(string _name)
	{
		setSprite(LocalizationSystem.getAssetSprite(_name));
	}

	public void setSprite(Sprite _sprite)
	{
		GetComponent<SpriteRenderer>().sprite = _sprite;
	}
}
