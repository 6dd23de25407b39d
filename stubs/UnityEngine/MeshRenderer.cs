// Stand-in for the Unity engine's MeshRenderer (no engine on this machine): a Renderer whose bounds
// come from the object's MeshFilter.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
        internal override Bounds LocalBounds()
        {
            MeshFilter filter = GetComponent<MeshFilter>();
            return filter != null && filter.sharedMesh != null ? filter.sharedMesh.bounds : base.LocalBounds();
        }
    }
}
