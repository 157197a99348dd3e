// Stand-in for UnityEngine's Random (the engine is not available here).
namespace UnityEngine
{
    public static class Random
    {
        const int DefaultSeed = 0;
        /// <summary>
        /// Starts from a fixed seed, so every run repeats one sequence; Unity seeds randomly at
        /// startup.
        /// </summary>
        static System.Random rng = new System.Random(DefaultSeed);

        public static void InitState(int seed) => rng = new System.Random(seed);

        public static float value => rng.Next(0x1000001) / 16777216f;

        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = value;
            return minInclusive * (1f - t) + maxInclusive * t;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return (int)(minInclusive + rng.NextInt64((long)maxExclusive - minInclusive));
            if (minInclusive > maxExclusive) return (int)(minInclusive - rng.NextInt64((long)minInclusive - maxExclusive));
            return minInclusive;
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(value * 2f - 1f, value * 2f - 1f, value * 2f - 1f);
                while (v.sqrMagnitude > 1f);
                return v;
            }
        }
    }
}
