using UnityEngine;

/// <summary>
/// One-shot effects: the effect's prefab from Resources/Prefab/Effect, placed at a position and
/// destroyed once it has played.
/// </summary>
public class EffectSystem
{
	public static void addWarpEnableEffect(Vector3 _position)
	{
		addEffect("WarpEnableEffect", _position, 1f);
	}

	public static void addWarpEnableXEffect(Vector3 _position)
	{
		addEffect("WarpEnableXEffect", _position, 1f);
	}

	public static void addMaxAlienEffect(Vector3 _position)
	{
		addEffect("MaxAlienEffect", _position, 1.5f);
	}

	//an effect without a prefab is an empty object of that name, so it still appears and goes
	protected static GameObject addEffect(string _name, Vector3 _position, float _duration)
	{
		GameObject _prefab = Resources.Load("Prefab/Effect/" + _name) as GameObject;
		GameObject _effect = _prefab != null ? (GameObject)Object.Instantiate(_prefab) : new GameObject();
		_effect.name = _name;
		_effect.transform.position = _position;

		Object.Destroy(_effect, _duration);
		return _effect;
	}
}
