// Stand-in for the Unity engine's Object (no engine on this machine): the base of every engine object
// and asset, with its "destroyed counts as null" comparison and the static create/destroy calls.
using System;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;

        [NonSerialized] internal bool m_destroyed;
        [NonSerialized] readonly int m_id = ++s_nextId;

        [field: NonSerialized] public virtual string name { get; set; }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && m_destroyed); }

        public override int GetHashCode() { return m_id; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj)) World.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj)) World.DestroyNow(obj);
        }

        /// <summary>
        /// Only GameObjects and components can be copied in this stub; any other Object throws
        /// ArgumentException, while Unity also clones assets such as materials.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object { return (T)ObjectCopier.Copy(original); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.m_keepOnLoad = true;
        }

        /// <summary>
        /// Only components of active objects are searched, so asking for GameObject gives null
        /// here, unlike Unity, which can return a GameObject.
        /// </summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in World.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_components)
                        if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new System.Collections.Generic.List<Object>();
            foreach (GameObject go in World.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_components)
                        if (type.IsInstanceOfType(c)) found.Add(c);
            return found.ToArray();
        }
    }
}
