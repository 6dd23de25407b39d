// Stand-in for the Unity engine's SpriteRenderer (no engine on this machine): a Renderer showing a
// Sprite, tinted by color; its bounds are the sprite's.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        internal override Bounds LocalBounds() { return sprite != null ? sprite.bounds : base.LocalBounds(); }
    }
}
