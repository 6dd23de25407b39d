// Stand-in for the Unity engine's AudioSource (no engine on this machine): no sound is made; it keeps
// the clip, volume and loop flag, and counts as playing from Play until Stop.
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

        public void PlayOneShot(AudioClip oneShot) { }
    }
}
