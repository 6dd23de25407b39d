// Stand-in for the Unity engine's RaycastHit (no engine on this machine).
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
    }
}
