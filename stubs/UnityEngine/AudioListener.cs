// Stand-in for UnityEngine.AudioListener: keeps the global volume; no sound is heard.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        private static float s_Volume = 1f;

        public static float volume
        {
            get { return s_Volume; }
            set { s_Volume = value; }
        }
    }
}
