using UnityEngine;

/// <summary>
/// Small helpers to build what a scene file would hold: cameras, quads, sprites, texts and buttons
/// with their blank placeholder art.
/// </summary>
public static class SceneBuilder
{
	public static GameObject Make(string name, Transform parent, Vector3 localPos)
	{
		GameObject go = new GameObject(name);
		if(parent != null)
			go.transform.parent = parent;
		go.transform.localPosition = localPos;
		return go;
	}

	public static Camera MakeCamera()
	{
		GameObject go = Make("Main Camera", null, new Vector3(0f, 0f, -100f));
		go.tag = "MainCamera";
		Camera cam = go.AddComponent<Camera>();
		return cam;
	}

	public static Sprite BlankSprite(int width, int height)
	{
		return Sprite.Create(new Texture2D(width, height), new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f), 1f);
	}

	public static SpriteRenderer MakeSprite(string name, Transform parent, Vector3 localPos, int width, int height)
	{
		SpriteRenderer sr = Make(name, parent, localPos).AddComponent<SpriteRenderer>();
		sr.sprite = BlankSprite(width, height);
		return sr;
	}

	// a textured quad of the given size, with a collider when it is a button
	public static GameObject MakeQuad(string name, Transform parent, Vector3 localPos, float width, float height, bool collider)
	{
		GameObject go = Make(name, parent, localPos);
		go.transform.localScale = new Vector3(width, height, 1f);
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>();
		if(collider)
			go.AddComponent<BoxCollider>();
		return go;
	}

	public static TextMesh MakeText(string name, Transform parent, Vector3 localPos, string text)
	{
		TextMesh tm = Make(name, parent, localPos).AddComponent<TextMesh>();
		tm.text = text;
		return tm;
	}

	// a sprite button sending _action to _messagee when tapped
	public static T MakeSpriteButton<T>(string name, Transform parent, Vector3 localPos, GlobalDefination.ControllerAction _action, GameObject _messagee) where T : SpriteButtonBasic
	{
		SpriteRenderer sr = MakeSprite(name, parent, localPos, 60, 40);
		sr.gameObject.AddComponent<BoxCollider>().size = new Vector3(60f, 40f, 1f);
		T button = sr.gameObject.AddComponent<T>();
		button.message = _action;
		button.messagee = _messagee;
		return button;
	}

	// a mesh button sending _action to _messagee when tapped
	public static T MakeButton<T>(string name, Transform parent, Vector3 localPos, GlobalDefination.ControllerAction _action, GameObject _messagee) where T : ButtonBasic
	{
		T button = MakeQuad(name, parent, localPos, 60f, 40f, true).AddComponent<T>();
		button.message = _action;
		button.messagee = _messagee;
		return button;
	}
}
