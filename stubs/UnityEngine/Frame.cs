// Stand-in for the Unity engine's player loop (no engine on this machine): one frame's steps in the
// engine's order, with the coroutines, Invoke calls and host actions it resumes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class Frame
    {
        internal static double s_time, s_unscaledTime;
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<Invocation> s_invokes = new List<Invocation>();
        static readonly List<Invocation> s_later = new List<Invocation>();

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public Action action;
            public double due;
            public int frame;
        }

        /// <summary>
        /// Each frame here calls only Start and Update on behaviours, unlike Unity, whose loop also
        /// calls FixedUpdate, LateUpdate and the rendering callbacks; scripts that rely on those
        /// methods are not called by this loop.
        /// </summary>
        internal static void Step(float dt)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            // The step length is used as given, unlike Unity, which caps each frame's delta time
            // at Time.maximumDeltaTime (a third of a second by default) before scaling it.
            Time.deltaTime = dt * Time.timeScale;
            s_unscaledTime += dt;
            s_time += Time.deltaTime;

            foreach (Invocation later in s_later.ToArray())
                if (later.due <= s_unscaledTime + 1e-6 && later.frame < Time.frameCount)
                {
                    s_later.Remove(later);
                    try { later.action(); }
                    catch (Exception e) { Debug.LogException(e); }
                }

            MonoBehaviour[] behaviours = World.SceneBehaviours().ToArray();
            foreach (MonoBehaviour b in behaviours)
                if (b.m_on && !b.m_started)
                {
                    b.m_started = true;
                    World.CallMethod(b, "Start", null, false);
                }
            foreach (MonoBehaviour b in behaviours)
                if (b.m_on && b.m_started) World.CallMethod(b, "Update", null, false);

            foreach (Coroutine c in s_coroutines.ToArray())
                if (!c.m_done && IsReady(c)) Resume(c);

            foreach (Invocation inv in s_invokes.ToArray())
                if (inv.due <= s_time + 1e-6 && s_invokes.Remove(inv) && !inv.owner.m_destroyed)
                {
                    if (World.HasMethod(inv.owner, inv.method, null, false)) World.CallMethod(inv.owner, inv.method, null, false);
                    else Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                }

            foreach (Coroutine c in s_coroutines.ToArray())
                if (!c.m_done && c.m_waitingFor is WaitForEndOfFrame) Resume(c);

            World.DestroyDue();
            World.LoadPendingLevel();
            Input.EndFrame();
        }

        static bool IsReady(Coroutine c)
        {
            if (Time.frameCount <= c.m_yieldFrame) return false;
            switch (c.m_waitingFor)
            {
                case WaitForSeconds _: return s_time + 1e-6 >= c.m_resumeAt;
                case WaitForEndOfFrame _: return false;
                case WWW www: www.WaitDone(); return true;
                case Coroutine inner: return inner.m_done;
                default: return true;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_owner = owner, m_routine = routine, m_methodName = methodName };
            s_coroutines.Add(c);
            Resume(c);
            return c;
        }

        // Runs the coroutine to its next yield and notes what it waits for.
        static void Resume(Coroutine c)
        {
            c.m_waitingFor = null;
            bool more;
            try { more = c.m_routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (c.m_done) return;
            if (!more)
            {
                c.m_done = true;
                s_coroutines.Remove(c);
                return;
            }
            object waitFor = c.m_routine.Current;
            if (waitFor is IEnumerator nested) waitFor = StartCoroutine(c.m_owner, nested, null);
            if (waitFor is WaitForSeconds wait) c.m_resumeAt = s_time + wait.m_seconds;
            c.m_waitingFor = waitFor;
            c.m_yieldFrame = Time.frameCount;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in s_coroutines.Where(which).ToArray())
            {
                c.m_done = true;
                s_coroutines.Remove(c);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            s_invokes.Add(new Invocation { owner = owner, method = method, due = s_time + delay });
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method) { return s_invokes.Any(i => ReferenceEquals(i.owner, owner) && i.method == method); }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            s_invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
        }

        internal static void AddLater(float seconds, Action action)
        {
            s_later.Add(new Invocation { action = action, due = s_unscaledTime + seconds, frame = Time.frameCount });
        }

        internal static void Reset()
        {
            s_coroutines.Clear();
            s_invokes.Clear();
            s_later.Clear();
            s_time = s_unscaledTime = 0;
            Time.frameCount = 0;
            Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.timeScale = 1f;
        }
    }
}
