// Stand-in for Unity's UnityEngine.Time: game time advanced by EngineLoop.Step, so runs are repeatable (headless engine stand-in).
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD;

        public static float deltaTime { get; internal set; }
        public static float time { get { return (float)timeD; } }
        public static float realtimeSinceStartup { get { return (float)timeD; } }
        public static int frameCount { get; internal set; }
    }
}
