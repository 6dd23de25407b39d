// Stand-in for the Unity engine's Sprite (no engine on this machine).
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }        // in pixels from the rect's lower left, as in Unity
        public float pixelsPerUnit { get; private set; }

        // Local bounds: size = rect size / pixelsPerUnit, centred so that the pivot sits at the origin.
        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
                Vector3 centre = new Vector3((rect.width / 2f - pivot.x) / pixelsPerUnit,
                    (rect.height / 2f - pivot.y) / pixelsPerUnit, 0f);
                return new Bounds(centre, size);
            }
        }

        // pivot is normalized (0..1) here, as in Unity. The default of 1 pixel per unit (Unity: 100)
        // matches the game's world, which is measured in screen pixels.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 1f)
        {
            Sprite sprite = new Sprite();
            sprite.name = texture != null ? texture.name : "";
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            sprite.pixelsPerUnit = pixelsPerUnit;
            return sprite;
        }
    }
}
