// Stand-in for the Unity engine's BoxCollider (no engine on this machine): a box given by center and
// size in local space; when added it fits what the object shows.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override void OnAdded()
        {
            Bounds shape = ShapeBounds();
            center = shape.center;
            size = shape.size;
        }

        internal override Bounds LocalBounds() { return new Bounds(center, size); }
    }
}
