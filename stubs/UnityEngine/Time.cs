// Stand-in for UnityEngine.Time (the engine is not available here): simulated clocks, one frame = 1/60 s unscaled.
namespace UnityEngine
{
    public static class Time
    {
        public const float FrameSeconds = 1f / 60f;
        static float s_TimeScale = 1f;
        internal static float s_LevelLoadTime;

        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Follows the simulated clock here; Unity reads real elapsed time.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeSinceLevelLoad => time - s_LevelLoadTime;
        public static int frameCount { get; private set; }
        public static float deltaTime => s_TimeScale * FrameSeconds;
        public static float unscaledDeltaTime => FrameSeconds;
        /// <summary>
        /// Starts at 1/60 here; Unity's default is 0.02.
        /// </summary>
        public static float fixedDeltaTime { get; set; } = FrameSeconds;
        public static float timeScale { get => s_TimeScale; set => s_TimeScale = Mathf.Max(0f, value); }

        internal static void Advance()
        {
            time += deltaTime;
            unscaledTime += FrameSeconds;
            frameCount++;
        }

        internal static void ResetClocks()
        {
            time = 0f; unscaledTime = 0f; frameCount = 0; s_TimeScale = 1f; s_LevelLoadTime = 0f; fixedDeltaTime = FrameSeconds;
        }
    }
}
