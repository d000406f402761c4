// Stand-in for the Unity engine's Time (a fixed step of Engine.FixedStep per frame).
namespace UnityEngine {
    public static class Time {
        internal static double timeValue;

        public static float deltaTime { get; internal set; }
        public static float time { get { return (float)timeValue; } }
        internal static int frameCount { get; set; }

        internal static void Reset() {
            timeValue = 0;
            deltaTime = 0f;
            frameCount = 0;
        }
    }
}
