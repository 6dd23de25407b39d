// Stand-in for the Unity engine's Material (no engine on this machine).
namespace UnityEngine
{
    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; } = new Vector2(0f, 0f);
        public Vector2 mainTextureScale { get; set; } = new Vector2(1f, 1f);

        /// <summary>
        /// Unity has no such constructor; there a Material needs a Shader or a source material.
        /// </summary>
        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
        }
    }
}
