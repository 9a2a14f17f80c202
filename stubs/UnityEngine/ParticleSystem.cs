// Stand-in for UnityEngine.ParticleSystem: emits nothing, keeps its play state. A non-looping
// system stops "playing" once its duration has passed in game time.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        /// <summary>Length of one emission cycle, seconds (read-only in Unity; a settable field here for prefabs).</summary>
        public float duration = 5f;
        public bool loop;

        [System.NonSerialized] private bool m_Playing;
        [System.NonSerialized] private float m_StartedAt;

        public bool isPlaying
        {
            get
            {
                if (m_Playing && !loop && Time.time - m_StartedAt >= duration)
                {
                    m_Playing = false;
                }
                return m_Playing;
            }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.m_Playing = true;
                ps.m_StartedAt = Time.time;
            }
        }

        /// <summary>Stops this system and those below it, as Unity's Stop() does.</summary>
        public void Stop()
        {
            foreach (ParticleSystem ps in Systems(true))
            {
                ps.m_Playing = false;
            }
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            if (!withChildren)
            {
                return new[] { this };
            }
            return GetComponentsInChildren<ParticleSystem>(true);
        }
    }
}
