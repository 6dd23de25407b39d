// Stand-in for the Unity engine's Sprite (no engine on this machine).
namespace UnityEngine
{
    public class Sprite : Object
    {
        private Bounds m_bounds;

        // Local bounds: size = rect size / pixelsPerUnit, centred so that the pivot sits at the origin.
        public Bounds bounds { get { return m_bounds; } }

        // pivot is normalized (0..1), as in Unity. The default of 1 pixel per unit (Unity: 100)
        // matches the game's world, which is measured in screen pixels.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 1f)
        {
            Sprite sprite = new Sprite();
            sprite.name = texture != null ? texture.name : "";
            Vector3 size = new Vector3(rect.width, rect.height, 0f) / pixelsPerUnit;
            Vector3 centre = new Vector3((0.5f - pivot.x) * rect.width, (0.5f - pivot.y) * rect.height, 0f) / pixelsPerUnit;
            sprite.m_bounds = new Bounds(centre, size);
            return sprite;
        }
    }
}
