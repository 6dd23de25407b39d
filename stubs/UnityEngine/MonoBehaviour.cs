// Stand-in for the Unity engine's MonoBehaviour (no engine on this machine): the base of the game's
// scripts, with coroutines and delayed calls. The life cycle messages (Awake, OnEnable, Start,
// Update, OnDisable, OnDestroy, OnLevelWasLoaded, OnApplicationPause) are found by reflection.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_awoken;
        [NonSerialized] internal bool m_on;
        [NonSerialized] internal bool m_started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Frame.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = World.CallMethod(this, methodName, value, true) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started on " + GetType().Name);
                return null;
            }
            return Frame.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) { Frame.StopCoroutines(c => c.m_owner == this && c.m_methodName == methodName); }

        public void StopCoroutine(IEnumerator routine) { Frame.StopCoroutines(c => c.m_owner == this && c.m_routine == routine); }

        public void Invoke(string methodName, float time) { Frame.AddInvoke(this, methodName, time); }

        public bool IsInvoking(string methodName) { return Frame.IsInvoking(this, methodName); }

        public void CancelInvoke(string methodName) { Frame.CancelInvokes(this, methodName); }
    }
}
