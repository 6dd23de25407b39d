using UnityEngine;

/// <summary>
/// Singleton component: the scene's object of type T, else a copy of the prefab "Prefab/T", else a
/// new object. init runs once for each instance taken.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	protected static T m_instance;

	public static T Instance
	{
		get
		{
			if(m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(T)) as T;
				if(m_instance == null)
				{
					GameObject _prefab = Resources.Load("Prefab/" + typeof(T).Name) as GameObject;
					GameObject _object = _prefab != null ? (GameObject)Instantiate(_prefab) : new GameObject();
					_object.name = typeof(T).Name;
					m_instance = _object.GetComponent<T>();
					if(m_instance == null)
						m_instance = _object.AddComponent<T>();
				}
				m_instance.init();
			}
			return m_instance;
		}
	}

	public static bool isInstanceReady
	{
		get { return m_instance != null; }
	}

	protected virtual void init()
	{
	}
}
