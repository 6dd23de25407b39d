// Stand-in for the Unity engine's AudioSource (no engine on this machine): no sound is made; it keeps
// the clip, volume and loop flag, counts as playing from Play until Stop, and lists its one-shots.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool m_playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get { return m_playing; } }

        public void Play() { m_playing = true; }

        public void Stop() { m_playing = false; }

        // Not in Unity: the clips played as one-shots, so the host can tell which sounds were made.
        public readonly System.Collections.Generic.List<AudioClip> playedOneShots = new System.Collections.Generic.List<AudioClip>();

        public void PlayOneShot(AudioClip oneShot) { playedOneShots.Add(oneShot); }
    }
}
