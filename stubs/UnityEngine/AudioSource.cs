// Stand-in for UnityEngine.AudioSource and its setting enums: keeps its state (clip, volume, mute,
// loop, ...) and plays nothing. A non-looping clip stops "playing" once its length has passed.
namespace UnityEngine
{
    public enum AudioVelocityUpdateMode
    {
        Auto = 0,
        Dynamic = 2,
    }

    public enum AudioRolloffMode
    {
        Logarithmic = 0,
        Linear = 1,
        Custom = 2,
    }

    public enum AudioSourceCurveType
    {
        CustomRolloff = 0,
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        public bool loop;
        public float pitch = 1f;
        public float spatialBlend;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public float spread;
        public AudioVelocityUpdateMode velocityUpdateMode = AudioVelocityUpdateMode.Auto;
        public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;

        private readonly System.Collections.Generic.Dictionary<AudioSourceCurveType, AnimationCurve> m_Curves =
            new System.Collections.Generic.Dictionary<AudioSourceCurveType, AnimationCurve>();

        // Play state. Audio runs on unscaled time, as in Unity: Time.timeScale does not slow it.
        [System.NonSerialized] private bool m_Playing;
        [System.NonSerialized] private bool m_Paused;
        [System.NonSerialized] private float m_PlayedBefore;   // seconds of the clip played before m_StartedAt
        [System.NonSerialized] private float m_StartedAt;      // unscaled time of the last Play/UnPause

        private static float Now
        {
            get { return Time.unscaledTime; }
        }

        private float Elapsed
        {
            get
            {
                if (!m_Playing)
                {
                    return m_PlayedBefore;
                }
                return m_PlayedBefore + (Now - m_StartedAt) * System.Math.Abs(pitch);
            }
        }

        /// <summary>True from Play until Stop/Pause, or until a non-looping clip's length has passed.</summary>
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || clip == null)
                {
                    return false;
                }
                if (!loop && Elapsed >= clip.length)
                {
                    m_Playing = false;
                    m_PlayedBefore = 0f;
                    return false;
                }
                return true;
            }
        }

        /// <summary>Play position in seconds within the clip.</summary>
        public float time
        {
            get
            {
                if (clip == null || clip.length <= 0f)
                {
                    return 0f;
                }
                float t = Elapsed;
                if (loop)
                {
                    return t % clip.length;
                }
                return System.Math.Min(t, clip.length);
            }
            set
            {
                m_PlayedBefore = System.Math.Max(0f, value);
                m_StartedAt = Now;
            }
        }

        public void Play()
        {
            m_Playing = true;
            m_Paused = false;
            m_PlayedBefore = 0f;
            m_StartedAt = Now;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_PlayedBefore = 0f;
        }

        public void Pause()
        {
            if (isPlaying)
            {
                m_PlayedBefore = Elapsed;
                m_Playing = false;
                m_Paused = true;
            }
        }

        public void SetCustomCurve(AudioSourceCurveType type, AnimationCurve curve)
        {
            m_Curves[type] = curve;
        }
    }
}
