// Stand-in for the Unity engine's GameObject (no engine on this machine): a named node holding
// components, with activation, lookups and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_components = new List<Component>();
        [NonSerialized] internal bool m_activeSelf = true;
        [NonSerialized] internal bool m_isAsset;
        [NonSerialized] internal bool m_keepOnLoad;
        [NonSerialized] readonly Transform m_transform;

        /// <summary>
        /// A plain field that takes any string, unlike Unity, where tag is a property and assigning
        /// a tag not defined in the project throws.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            m_transform = (Transform)World.CreateComponent(this, typeof(Transform));
            World.Register(this);
        }

        public Transform transform { get { return m_transform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get { return !m_destroyed && m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            m_activeSelf = value;
            World.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = World.CreateComponent(this, type);
            c.OnAdded();
            if (c is MonoBehaviour mb) World.Refresh(mb);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public T[] GetComponents<T>() { return m_components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray(); }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>(false);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            CollectInChildren(this, includeInactive, found);
            return found.ToArray();
        }

        static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_components)
                if (c is T t) found.Add(t);
            foreach (Transform child in go.m_transform.m_children)
                CollectInChildren(child.gameObject, includeInactive, found);
        }

        public void SendMessage(string methodName) { World.SendMessage(this, methodName, null, false); }

        public void SendMessage(string methodName, object value) { World.SendMessage(this, methodName, value, true); }

        // Active objects only; "a/b" names b whose parent is a, "/a/b" also needs a to be a root.
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in World.SceneObjects())
                if (go.activeInHierarchy && PathMatches(go.m_transform, parts, parts.Length - 1, name.StartsWith("/")))
                    return go;
            return null;
        }

        static bool PathMatches(Transform t, string[] parts, int i, bool rooted)
        {
            if (t == null || t.gameObject.name != parts[i]) return false;
            if (i == 0) return !rooted || t.m_parent == null;
            return PathMatches(t.m_parent, parts, i - 1, rooted);
        }

        /// <summary>
        /// An undefined tag gives an empty array in this stub, unlike Unity, which throws for a tag
        /// that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return World.SceneObjects().FindAll(go => go.activeInHierarchy && go.tag == tag).ToArray();
        }
    }
}
