// Stand-in for the Unity engine's Font (no engine on this machine).
namespace UnityEngine
{
    public class Font : Object
    {
        public Material material { get; }

        public Font(string name)
        {
            this.name = name;
            material = new Material();
            material.name = name;
        }
    }
}
