// Stand-in for the Unity engine's Time (no engine on this machine): the simulated clock the host
// advances frame by frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)Frame.s_time; } }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }
}
