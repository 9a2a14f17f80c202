// Stand-in for UnityEngine.Random (seedable pseudo-random numbers for the game's scripts).
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Rng = new System.Random();

        /// <summary>Restarts the sequence from a seed, so runs (and tests) can repeat.</summary>
        public static void InitState(int seed)
        {
            s_Rng = new System.Random(seed);
        }

        /// <summary>A float in [min, max], both ends included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        /// <summary>An int in [min, max): max is never returned unless min == max.
        /// With min &gt; max the result lies in (max, min].</summary>
        public static int Range(int min, int max)
        {
            if (min < max)
            {
                return s_Rng.Next(min, max);
            }
            if (min == max)
            {
                return min;
            }
            return max + 1 + s_Rng.Next(min - max);
        }

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value
        {
            get { return (float)(s_Rng.Next(0, 16777217) / 16777216.0); }
        }
    }
}
