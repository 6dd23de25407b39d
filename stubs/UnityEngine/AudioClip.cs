// Stand-in for the Unity engine's AudioClip (no engine on this machine): a sound asset loaded from
// the Resources folder; nothing plays it.
namespace UnityEngine
{
    public class AudioClip : Object { }
}
