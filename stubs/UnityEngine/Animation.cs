// Stand-in for UnityEngine.Animation, AnimationState, AnimationClip and WrapMode: nothing moves;
// the component keeps which state plays, its speed and wrap mode, and for how long it plays
// (a non-looping state stops "playing" once its clip length has passed in game time).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8,
    }

    public class AnimationClip : Object
    {
        /// <summary>Length in seconds (read-only in Unity; settable here so prefabs can give it).</summary>
        public float length { get; set; }
    }

    public class AnimationState
    {
        internal bool playing;
        internal float startedAt;

        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public float speed { get; set; } = 1f;

        public float length
        {
            get { return clip != null ? clip.length : 0f; }
        }
    }

    public class Animation : Behaviour
    {
        /// <summary>The default clip, played by Play() without a name.</summary>
        public AnimationClip clip;
        /// <summary>The clips this component holds (given by prefabs); states are named after them.</summary>
        public List<AnimationClip> clips = new List<AnimationClip>();
        public WrapMode wrapMode = WrapMode.Default;

        private readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        /// <summary>The state of that name. A name without a clip gets an empty (zero-length) state,
        /// so a placeholder model can be driven by name; null for a null name.</summary>
        public AnimationState this[string name]
        {
            get
            {
                if (name == null)
                {
                    return null;
                }
                AnimationState state;
                if (!m_States.TryGetValue(name, out state))
                {
                    state = new AnimationState { name = name, clip = GetClip(name) };
                    m_States[name] = state;
                }
                return state;
            }
        }

        public AnimationClip GetClip(string name)
        {
            if (clip != null && clip.name == name)
            {
                return clip;
            }
            for (int i = 0; i < clips.Count; i++)
            {
                if (clips[i] != null && clips[i].name == name)
                {
                    return clips[i];
                }
            }
            return null;
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState state in m_States.Values)
                {
                    if (StillPlaying(state))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState state;
            return name != null && m_States.TryGetValue(name, out state) && StillPlaying(state);
        }

        /// <summary>Plays the default clip.</summary>
        public bool Play()
        {
            if (clip == null)
            {
                return false;
            }
            return Play(clip.name);
        }

        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                return false;
            }
            foreach (AnimationState other in m_States.Values)
            {
                other.playing = false;
            }
            state.playing = true;
            state.startedAt = Time.time;
            return true;
        }

        /// <summary>Blending is not shown; the named state simply becomes the one playing.</summary>
        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }

        public void Stop()
        {
            foreach (AnimationState state in m_States.Values)
            {
                state.playing = false;
            }
        }

        private bool StillPlaying(AnimationState state)
        {
            if (!state.playing)
            {
                return false;
            }
            if (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever)
            {
                return true;
            }
            float speed = System.Math.Abs(state.speed);
            if (speed > 0f && (Time.time - state.startedAt) * speed >= state.length)
            {
                state.playing = false;
            }
            return state.playing;
        }
    }
}
