// Stand-in for Unity's UnityEngine.Time: the clock of EngineLoop; every frame advances it by a fixed step of 1/30 s.
namespace UnityEngine
{
    public partial class Time
    {
        internal const float Step = 1f / 30f;
        static float s_LevelLoadTime;

        public static int frameCount { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Follows the fixed-step clock rather than the real time that passed, unlike Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get { return Step * timeScale; } }
        public static float unscaledDeltaTime { get { return Step; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get { return time; } }
        public static float timeSinceLevelLoad { get { return time - s_LevelLoadTime; } }
        public static int captureFramerate { get; set; }

        internal static void Advance()
        {
            frameCount++;
            time += deltaTime;
            unscaledTime += Step;
        }

        internal static void LevelLoaded() { s_LevelLoadTime = time; }

        internal static void ResetClock()
        {
            frameCount = 0; time = 0f; unscaledTime = 0f; timeScale = 1f; fixedDeltaTime = 0.02f; s_LevelLoadTime = 0f; captureFramerate = 0;
        }
    }
}
