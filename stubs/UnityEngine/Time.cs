// Stand-in for UnityEngine.Time (Unity engine, not available here): scaled game time advanced by the
// host's frame step, timeScale, and a virtual real-time clock.
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, realD;
        static float timeScale_ = 1f;

        public static float time { get { return (float)timeD; } }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get { return (float)realD; } }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale
        {
            get { return timeScale_; }
            set { timeScale_ = value < 0f ? 0f : value; }
        }

        internal static void BeginFrame(float realSeconds)
        {
            frameCount++;
            realD += realSeconds;
            deltaTime = realSeconds * timeScale_;
            timeD += deltaTime;
        }

        internal static void Reset()
        {
            timeD = 0;
            deltaTime = 0;
            frameCount = 0;
            timeScale_ = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
