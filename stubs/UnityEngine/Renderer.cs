// Stand-in for the Unity engine's Renderer (no engine on this machine): nothing is drawn; it holds
// the material and tells its world bounds.
namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_enabled = true;
        internal Material m_material;
        internal bool m_ownsMaterial;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }

        public Material sharedMaterial
        {
            get { return m_material; }
            set { m_material = value; m_ownsMaterial = false; }
        }

        // The renderer's own copy, made on first use, so changing it leaves the shared one alone.
        public Material material
        {
            get
            {
                if (!m_ownsMaterial)
                {
                    m_material = m_material != null ? new Material(m_material) : new Material();
                    m_ownsMaterial = true;
                }
                return m_material;
            }
            set { sharedMaterial = value; }
        }

        public Bounds bounds { get { return transform.WorldBounds(LocalBounds()); } }

        internal virtual Bounds LocalBounds() { return new Bounds(Vector3.zero, Vector3.zero); }
    }
}
