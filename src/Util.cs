using UnityEngine;

public class Util
{
	//get a translated texture by its name, null when there is none
	public static Texture2D getTextureByName(string _name)
	{
		return LocalizationSystem.getAssetTexture(_name) as Texture2D;
	}
}
