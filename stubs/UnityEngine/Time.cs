// Stand-in for the Unity engine: Time, game time that follows the wall clock (times EngineHost.TimeScale).
namespace UnityEngine
{
    public sealed class Time
    {
        internal static float s_Time;
        internal static float s_DeltaTime;
        internal static float s_FixedDeltaTime = 0.02f;
        internal static float s_Realtime;
        internal static bool s_InFixedStep;

        public static float time { get { return s_Time; } }

        // Inside FixedUpdate this is the fixed step, as in the engine.
        public static float deltaTime { get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; } }

        public static float fixedDeltaTime { get { return s_FixedDeltaTime; } set { s_FixedDeltaTime = value; } }

        public static float realtimeSinceStartup { get { return s_Realtime; } }
    }
}
