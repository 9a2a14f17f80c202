// Stand-in for UnityEngine.Time (frame time, advanced by EngineLoop.Step).
namespace UnityEngine
{
    public static class Time
    {
        internal static float s_Time;
        internal static float s_DeltaTime;
        internal static float s_UnscaledTime;
        internal static float s_UnscaledDeltaTime;
        internal static float s_RealtimeSinceStartup;
        internal static int s_FrameCount;
        private static float s_TimeScale = 1f;

        /// <summary>Scaled seconds since the start.</summary>
        public static float time { get { return s_Time; } }

        /// <summary>Scaled seconds of this frame (0 while timeScale is 0).</summary>
        public static float deltaTime { get { return s_DeltaTime; } }

        public static float unscaledTime { get { return s_UnscaledTime; } }

        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }

        /// <summary>Seconds since the start, unscaled (advanced by the host's steps, not the wall clock).</summary>
        public static float realtimeSinceStartup { get { return s_RealtimeSinceStartup; } }

        public static int frameCount { get { return s_FrameCount; } }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float dt)
        {
            if (dt < 0f) dt = 0f;
            s_FrameCount++;
            s_UnscaledDeltaTime = dt;
            s_UnscaledTime += dt;
            s_RealtimeSinceStartup += dt;
            s_DeltaTime = dt * s_TimeScale;
            s_Time += s_DeltaTime;
        }

        internal static void Reset()
        {
            s_Time = 0f;
            s_DeltaTime = 0f;
            s_UnscaledTime = 0f;
            s_UnscaledDeltaTime = 0f;
            s_RealtimeSinceStartup = 0f;
            s_FrameCount = 0;
            s_TimeScale = 1f;
        }
    }
}
