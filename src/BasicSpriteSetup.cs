using UnityEngine;

/// <summary>
/// A textured quad: fetches its renderer and mesh filter, shows m_textureName if set, then calls
/// readyBasicSpriteSetup for the subclasses.
/// </summary>
public class BasicSpriteSetup : MonoBehaviour
{
	public string m_textureName;

	public MeshRenderer m_renderer;
	public MeshFilter m_filter;

	void Awake()
	{
		if(m_renderer == null)
			m_renderer = GetComponent<MeshRenderer>();
		if(m_filter == null)
			m_filter = GetComponent<MeshFilter>();

		if(!string.IsNullOrEmpty(m_textureName))
			setTextureByName(m_textureName);

		readyBasicSpriteSetup();
	}

	protected virtual void readyBasicSpriteSetup()
	{
	}

	//show the translated texture of that name
	public void setTextureByName(string _name)
	{
		m_textureName = _name;
		LocalizationSystem.LocalizeAssetMeshRenderer(GetComponent<MeshRenderer>(), _name);
	}
}
