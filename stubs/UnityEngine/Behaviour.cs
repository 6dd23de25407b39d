// Stand-in for the Unity engine's Behaviour (no engine on this machine): a component that can be
// switched on and off.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour mb) World.Refresh(mb);
            }
        }
    }
}
