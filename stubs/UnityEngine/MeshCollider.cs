// Stand-in for the Unity engine's MeshCollider (no engine on this machine): hit over the box of the
// object's mesh.
namespace UnityEngine
{
    public class MeshCollider : Collider
    {
        internal override Bounds LocalBounds() { return ShapeBounds(); }
    }
}
