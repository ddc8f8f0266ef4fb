// Stand-in for Unity's Time: game time advanced by EngineLoop in fixed frame steps.
namespace UnityEngine
{
    public static class Time
    {
        private static float _deltaTime;
        private static bool _inFixedStep;

        /// <summary>
        /// Inside a fixed step this still gives frame time, unlike Unity, whose Time.time there
        /// gives fixedTime.
        /// </summary>
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Counts simulated steps, not wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        internal static float fixedTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float deltaTime
        {
            get { return _inFixedStep ? fixedDeltaTime : _deltaTime; }
        }

        internal static void Reset()
        {
            time = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = fixedTime = _deltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            _inFixedStep = false;
        }

        internal static void BeginFrame(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            _deltaTime = step * timeScale;
            time += _deltaTime;
            unscaledTime += step;
            realtimeSinceStartup += step;
        }

        internal static void BeginFixedStep()
        {
            fixedTime += fixedDeltaTime;
            _inFixedStep = true;
        }

        internal static void EndFixedStep()
        {
            _inFixedStep = false;
        }
    }
}
