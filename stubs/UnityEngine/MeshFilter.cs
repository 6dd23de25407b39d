// Stand-in for the Unity engine's MeshFilter (no engine on this machine): holds the object's mesh, a
// unit quad unless set.
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        internal Mesh m_mesh = Mesh.CreateQuad();
        internal bool m_ownsMesh = true;

        public Mesh sharedMesh
        {
            get { return m_mesh; }
            set { m_mesh = value; m_ownsMesh = false; }
        }

        // The filter's own copy, made on first use, so changing it leaves the shared one alone.
        public Mesh mesh
        {
            get
            {
                if (!m_ownsMesh)
                {
                    m_mesh = m_mesh != null ? Copy(m_mesh) : new Mesh();
                    m_ownsMesh = true;
                }
                return m_mesh;
            }
            set { sharedMesh = value; }
        }

        internal static Mesh Copy(Mesh source)
        {
            return new Mesh
            {
                name = source.name,
                vertices = source.vertices,
                uv = source.uv,
                triangles = source.triangles,
            };
        }
    }
}
