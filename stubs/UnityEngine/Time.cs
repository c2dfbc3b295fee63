// Stand-in for UnityEngine.Time: a 1/60 s frame step and a 1/50 s fixed step, both scaled by
// timeScale; unscaledDeltaTime is not.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Each frame moves time forward by this fixed step, however much real time passes, while
        /// in Unity deltaTime measures the real frame.
        /// </summary>
        internal static float frameStep = 1f / 60f;

        internal static float scaledTime;

        internal static float fixedTime;

        private static int frames;

        public static float timeScale = 1;

        public static float fixedDeltaTime = 0.02f;

        public static float deltaTime
        {
            get { return PlayerLoop.inFixedUpdate ? fixedDeltaTime : frameStep * timeScale; }
        }

        public static float unscaledDeltaTime
        {
            get { return frameStep; }
        }

        public static float time
        {
            get { return PlayerLoop.inFixedUpdate ? fixedTime : scaledTime; }
        }

        public static int frameCount
        {
            get { return frames; }
        }

        internal static void BeginFrame()
        {
            frames++;
            scaledTime += frameStep * timeScale;
        }

        internal static void Reset()
        {
            frames = 0;
            scaledTime = 0;
            fixedTime = 0;
            timeScale = 1;
        }
    }
}
