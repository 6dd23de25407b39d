// Stand-in for the Unity engine's Screen (no engine on this machine): the size the host set.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }
}
