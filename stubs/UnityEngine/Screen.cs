// Stand-in for UnityEngine.Screen and UnityEngine.SleepTimeout (a fixed-size virtual screen).
namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>Fixed size of the virtual screen, in pixels.</summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }

        /// <summary>Kept only; nothing sleeps here.</summary>
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
