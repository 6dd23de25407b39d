// Stand-in for the Unity engine's Physics raycast (no engine on this machine): a ray tested against
// the world boxes of the enabled colliders of active objects; the nearest along the ray wins.
namespace UnityEngine
{
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = new RaycastHit();
            bool hit = false;
            foreach (GameObject go in World.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_components)
                    if (c is Collider col && col.enabled && col.bounds.IntersectRay(ray, out float t) && t <= maxDistance && (!hit || t < hitInfo.distance))
                    {
                        hit = true;
                        hitInfo.collider = col;
                        hitInfo.distance = t;
                        hitInfo.point = ray.GetPoint(t);
                    }
            }
            return hit;
        }
    }
}
