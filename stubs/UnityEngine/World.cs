// Stand-in for the Unity engine's scene registry and script life cycle (no engine on this machine):
// which objects are in the scene, when Awake/OnEnable/OnDisable/OnDestroy run, messages sent by
// name, destruction and level loading.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Not in Unity: one static registry does the engine's scene, life-cycle and message work,
    /// internal to the stubs.
    /// </summary>
    internal static class World
    {
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<KeyValuePair<Object, double>> s_destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, MethodInfo[]> s_methods = new Dictionary<string, MethodInfo[]>();
        /// <summary>
        /// Not in Unity: each level is a name and a build action keyed by its index, where Unity
        /// loads scenes listed in the build settings.
        /// </summary>
        internal static readonly Dictionary<int, KeyValuePair<string, Action>> s_scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        internal static int s_pendingLevel = -1;
        static int s_deferDepth;
        static bool s_buildingAsset;

        internal static List<GameObject> SceneObjects() { return new List<GameObject>(s_objects); }

        internal static IEnumerable<MonoBehaviour> SceneBehaviours()
        {
            return SceneObjects().SelectMany(go => go.m_components.OfType<MonoBehaviour>().ToArray());
        }

        internal static void Register(GameObject go)
        {
            if (s_buildingAsset) go.m_isAsset = true;
            else s_objects.Add(go);
        }

        internal static Component CreateComponent(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = go;
            go.m_components.Add(c);
            return c;
        }

        // Runs build with the life cycle held back, as an asset (not in the scene) when asked; the
        // caller wakes what it made afterwards.
        internal static void Deferred(Action build, bool asAsset)
        {
            bool wasAsset = s_buildingAsset;
            s_buildingAsset |= asAsset;
            s_deferDepth++;
            try { build(); }
            finally { s_deferDepth--; s_buildingAsset = wasAsset; }
        }

        // Brings a behaviour's state in line with its object: Awake once first active, then
        // OnEnable/OnDisable as it turns on or off; going inactive stops its coroutines.
        internal static void Refresh(MonoBehaviour b)
        {
            GameObject go = b.gameObject;
            if (s_deferDepth > 0 || go.m_isAsset || b.m_destroyed) return;
            if (!b.m_awoken && go.activeInHierarchy)
            {
                b.m_awoken = true;
                CallMethod(b, "Awake", null, false);
            }
            bool on = b.m_awoken && !b.m_destroyed && b.enabled && go.activeInHierarchy;
            if (on == b.m_on) return;
            b.m_on = on;
            if (on)
                CallMethod(b, "OnEnable", null, false);
            else
            {
                if (!go.activeInHierarchy) Frame.StopCoroutines(c => c.m_owner == b);
                CallMethod(b, "OnDisable", null, false);
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            if (s_deferDepth > 0 || go.m_isAsset) return;
            foreach (MonoBehaviour b in go.m_components.OfType<MonoBehaviour>().ToArray()) Refresh(b);
            foreach (Transform child in go.transform.m_children.ToArray()) RefreshTree(child.gameObject);
        }

        // Methods of that name declared by the script's classes (private and inherited too), most
        // derived first.
        static MethodInfo[] FindMethods(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + ":" + name;
            if (!s_methods.TryGetValue(key, out MethodInfo[] found))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1));
                s_methods[key] = found = list.ToArray();
            }
            return found;
        }

        static MethodInfo Pick(Component target, string name, object arg, bool hasArg)
        {
            MethodInfo[] methods = FindMethods(target.GetType(), name);
            if (hasArg)
                foreach (MethodInfo m in methods)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
                }
            return methods.FirstOrDefault(m => m.GetParameters().Length == 0);
        }

        internal static bool HasMethod(Component target, string name, object arg, bool hasArg) { return Pick(target, name, arg, hasArg) != null; }

        // Calls the named method (with the argument if it takes one); exceptions are logged, as the
        // engine does, and the frame goes on.
        internal static object CallMethod(Component target, string name, object arg, bool hasArg)
        {
            MethodInfo m = Pick(target, name, arg, hasArg);
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        internal static void SendMessage(GameObject go, string name, object arg, bool hasArg)
        {
            if (!go.activeInHierarchy) return;
            bool received = false;
            foreach (Component c in go.m_components.ToArray())
                if (c is MonoBehaviour && !c.m_destroyed && HasMethod(c, name, arg, hasArg))
                {
                    received = true;
                    CallMethod(c, name, arg, hasArg);
                }
            if (!received) Debug.LogError("SendMessage " + name + " has no receiver! (" + go.name + ")");
        }

        internal static void Broadcast(string name, object arg)
        {
            foreach (MonoBehaviour b in SceneBehaviours().ToArray())
                if (!b.m_destroyed && b.gameObject.activeInHierarchy) CallMethod(b, name, arg, true);
        }

        internal static void QueueDestroy(Object obj, float delay) { s_destroyQueue.Add(new KeyValuePair<Object, double>(obj, Frame.s_time + delay)); }

        internal static void DestroyDue()
        {
            foreach (var entry in s_destroyQueue.ToArray())
                if (entry.Value <= Frame.s_time)
                {
                    s_destroyQueue.Remove(entry);
                    if (!Object.IsNull(entry.Key)) DestroyNow(entry.Key);
                }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                var tree = new List<GameObject>();
                Collect(go, tree);
                var behaviours = tree.SelectMany(g => g.m_components.OfType<MonoBehaviour>()).ToList();
                foreach (MonoBehaviour b in behaviours) TurnOff(b);
                foreach (MonoBehaviour b in behaviours) if (b.m_awoken) CallMethod(b, "OnDestroy", null, false);
                go.transform.m_parent?.m_children.Remove(go.transform);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_components) c.m_destroyed = true;
                    g.m_destroyed = true;
                    s_objects.Remove(g);
                }
            }
            else if (obj is Transform)
                Debug.LogError("Can't destroy a Transform; destroy its GameObject instead.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    TurnOff(b);
                    if (b.m_awoken) CallMethod(b, "OnDestroy", null, false);
                }
                c.gameObject.m_components.Remove(c);
                c.m_destroyed = true;
            }
            else
                obj.m_destroyed = true;
        }

        static void TurnOff(MonoBehaviour b)
        {
            Frame.StopCoroutines(c => c.m_owner == b);
            Frame.CancelInvokes(b, null);
            if (!b.m_on) return;
            b.m_on = false;
            CallMethod(b, "OnDisable", null, false);
        }

        static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.m_children) Collect(child.gameObject, tree);
        }

        // Application.LoadLevel's work at the frame's end: drop the roots not kept, build the new
        // scene, wake it, then tell every behaviour.
        internal static void LoadPendingLevel()
        {
            int level = s_pendingLevel;
            if (level < 0) return;
            s_pendingLevel = -1;
            if (!s_scenes.TryGetValue(level, out var scene))
            {
                Debug.LogError("Level " + level + " is not registered.");
                return;
            }
            foreach (GameObject go in SceneObjects())
                if (!go.m_destroyed && go.transform.m_parent == null && !go.m_keepOnLoad) DestroyNow(go);
            Application.loadedLevel = level;
            Application.loadedLevelName = scene.Key;
            Deferred(scene.Value, false);
            foreach (GameObject go in SceneObjects())
                if (go.transform.m_parent == null) RefreshTree(go);
            Broadcast("OnLevelWasLoaded", level);
        }

        /// <summary>
        /// Not in Unity: tears down the whole scene and forgets pending destroys, registered levels
        /// and the pending level.
        /// </summary>
        internal static void Reset()
        {
            foreach (GameObject go in SceneObjects())
                if (!go.m_destroyed && go.transform.m_parent == null) DestroyNow(go);
            foreach (GameObject go in s_objects)
            {
                go.m_destroyed = true;
                go.m_components.ForEach(c => c.m_destroyed = true);
            }
            s_objects.Clear();
            s_destroyQueue.Clear();
            s_scenes.Clear();
            s_pendingLevel = -1;
            Application.loadedLevel = 0;
            Application.loadedLevelName = "";
        }
    }
}
