// Stand-in for the Unity engine's Texture (no engine on this machine).
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }
}
