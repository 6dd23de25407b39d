// Stand-in for the Unity engine's Object.Instantiate (no engine on this machine): a deep copy of a
// GameObject tree whose references into the tree point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class ObjectCopier
    {
        internal static Object Copy(Object original)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("Instantiate copies GameObjects and components only.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = null;
            World.Deferred(() =>
            {
                root = CopyTree(source, null, map, pairs);
                root.name = source.name + "(Clone)";
                root.transform.m_localPosition = source.transform.position;
                root.transform.m_localRotation = source.transform.rotation;
                foreach (var pair in pairs)
                {
                    if (pair.Key is Renderer r && r.m_ownsMaterial && r.m_material != null) map[r.m_material] = new Material(r.m_material);
                    if (pair.Key is MeshFilter f && f.m_ownsMesh && f.m_mesh != null) map[f.m_mesh] = MeshFilter.Copy(f.m_mesh);
                }
                foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
            }, false);
            World.RefreshTree(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var copy = new GameObject(source.name) { tag = source.tag, m_activeSelf = source.m_activeSelf };
            map[source] = copy;
            Transform from = source.transform, to = copy.transform;
            map[from] = to;
            to.m_localPosition = from.m_localPosition;
            to.m_localRotation = from.m_localRotation;
            to.m_localScale = from.m_localScale;
            to.m_parent = parent;
            parent?.m_children.Add(to);
            foreach (Component c in source.m_components)
                if (!(c is Transform))
                {
                    Component made = World.CreateComponent(copy, c.GetType());
                    map[c] = made;
                    pairs.Add(new KeyValuePair<Component, Component>(c, made));
                }
            foreach (Transform child in from.m_children) CopyTree(child.gameObject, to, map, pairs);
            return copy;
        }

        // Every instance field of the class chain except the engine's own [NonSerialized] bookkeeping.
        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            // Private fields without SerializeField are copied too, unlike Unity, whose clone gets
            // only serialized fields and leaves the rest at the values its constructor and field
            // initializers give.
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type type = value.GetType();
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                if (!type.GetElementType().IsValueType)
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(Remap(item, map));
                return list;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type) && type.Assembly != typeof(object).Assembly)
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, type, map);
                return copy;
            }
            // Any other reference, such as a Dictionary or a class without Serializable, is shared
            // between original and copy here; Unity copies no such field, so its clone keeps its
            // own freshly made value.
            return value;
        }
    }
}
