// Stand-in for the Unity engine's AudioListener (no engine on this machine): the global pause of all
// sound (nothing sounds here).
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }
}
