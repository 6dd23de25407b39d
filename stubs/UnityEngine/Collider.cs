// Stand-in for the Unity engine's Collider (no engine on this machine): a box in the world that
// Physics.Raycast can hit.
namespace UnityEngine
{
    public class Collider : Component
    {
        bool m_enabled = true;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }

        public Bounds bounds { get { return transform.WorldBounds(LocalBounds()); } }

        internal virtual Bounds LocalBounds() { return new Bounds(Vector3.zero, Vector3.zero); }

        // The local box of what the object shows: its mesh, else its sprite, else a unit box.
        internal Bounds ShapeBounds()
        {
            MeshFilter filter = GetComponent<MeshFilter>();
            if (filter != null && filter.sharedMesh != null) return filter.sharedMesh.bounds;
            SpriteRenderer sprite = GetComponent<SpriteRenderer>();
            if (sprite != null && sprite.sprite != null) return sprite.sprite.bounds;
            return new Bounds(Vector3.zero, Vector3.one);
        }
    }
}
