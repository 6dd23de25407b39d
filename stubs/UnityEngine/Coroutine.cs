// Stand-in for the Unity engine's Coroutine and yield instructions (no engine on this machine):
// what a coroutine may yield and what it waits for.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // A running coroutine; yielding it waits until it ends.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal string m_methodName;
        internal object m_waitingFor;
        internal int m_yieldFrame;
        internal double m_resumeAt;
        internal bool m_done;
    }
}
