// Stand-in for the Unity engine's Application (no engine on this machine): platform and device
// settings from the host, level loading and quitting.
namespace UnityEngine
{
    public static class Application
    {
        public static RuntimePlatform platform { get { return EngineHost.Platform; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static NetworkReachability internetReachability { get { return EngineHost.Network; } }
        public static SystemLanguage systemLanguage { get { return EngineHost.SystemLanguage; } }
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; } = "";

        // Carried out at the end of the frame.
        public static void LoadLevel(int index) { World.s_pendingLevel = index; }

        public static void Quit() { EngineHost.QuitRequested = true; }
    }
}
