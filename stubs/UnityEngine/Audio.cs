// Stand-in for the Unity engine: audio clips and sources keep their state only; nothing is heard.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal float m_Length;
        internal WWW m_Www;

        public AudioClip(string name, float length) { m_Name = name; m_Length = length; }

        // A clip streamed from WWW is ready once its download succeeded.
        public bool isReadyToPlay { get { return m_Www == null || (m_Www.isDone && m_Www.error == null); } }

        internal float Length()
        {
            // A streamed clip's length is guessed from its size at 128 kbit/s.
            return m_Www != null && m_Www.isDone && m_Www.bytes != null ? m_Www.bytes.Length / 16000f : m_Length;
        }
    }

    // A clip plays for its length in game time; a looping one until stopped.
    public sealed class AudioSource : Behaviour
    {
        bool m_Playing;
        float m_PlayStart;
        int m_PlayFrame;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool bypassListenerEffects { get; set; }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || clip == null) return false;
                return loop || World.s_FrameCount == m_PlayFrame || Time.time < m_PlayStart + clip.Length();
            }
        }

        public void Play()
        {
            m_Playing = clip != null;
            m_PlayStart = Time.time;
            m_PlayFrame = World.s_FrameCount;
        }

        public void PlayOneShot(AudioClip clip) { }

        public void Stop() { m_Playing = false; }

        public void Pause() { m_Playing = false; }
    }

    public sealed class AudioListener : Behaviour { }

    public sealed class AudioLowPassFilter : Behaviour
    {
        public float cutoffFrequency { get; set; } = 5000f;
        public float lowpassResonaceQ { get; set; } = 1f;
    }
}
