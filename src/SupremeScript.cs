using UnityEngine;

/// <summary>
/// An alien tile: shows the still or silhouette texture of its species on its renderer
/// ("alien_01", "alien_01_silhouette").
/// </summary>
public class SupremeScript : BasicSpriteSetup
{
	// the alien species, in evolve order
	public enum SUPREME_TYPE
	{
		ALIEN_01,
		ALIEN_02,
		ALIEN_03,
		ALIEN_04,
		ALIEN_05,
		ALIEN_06,
		ALIEN_07,
		ALIEN_08,
		ALIEN_09,
		ALIEN_10
	}

	//shows the species, turned by _angle degrees about the view axis
	public void setupTile(SUPREME_TYPE _type, float _angle, TILE_TYPE _tileType)
	{
		transform.localRotation = Quaternion.AngleAxis(_angle, Vector3.forward);

		string textureName = _type.ToString().ToLower();
		if(_tileType == TILE_TYPE.SILHOUETTE)
			textureName += "_silhouette";
		setTextureByName(textureName);
	}

	//a shown tile takes no taps
	public void removeCollider()
	{
		Collider tileCollider = GetComponent<Collider>();
		if(tileCollider != null)
			Destroy(tileCollider);
	}
}
