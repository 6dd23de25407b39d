/// <summary>
/// Whether SupremeScript.setupTile shows a species' still or silhouette texture.
/// </summary>
public enum TILE_TYPE
{
	STILL,
	SILHOUETTE
}
