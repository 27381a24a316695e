// Stand-in for UnityEngine.Time; the player loop advances it by a fixed frame step.
namespace UnityEngine
{
    public class Time
    {
        internal static float s_DeltaTime;
        internal static float s_Time;
        internal static float s_FixedTime;
        internal static float s_Realtime;
        internal static float s_LevelLoadTime;
        internal static int s_FrameCount;
        internal static bool s_InFixedUpdate;
        static float s_TimeScale = 1f;
        static float s_FixedDeltaTime = 0.02f;
        static float s_MaximumDeltaTime = 0.3333333f;

        public static float deltaTime { get { return s_InFixedUpdate ? s_FixedDeltaTime * (s_TimeScale > 0f ? 1f : 0f) : s_DeltaTime; } }
        public static float time { get { return s_InFixedUpdate ? s_FixedTime : s_Time; } }
        /// <summary>
        /// Unity reads the real clock here; this stub returns a stored value that changes only when
        /// something else in the stub assigns it.
        /// </summary>
        public static float realtimeSinceStartup { get { return s_Realtime; } }
        public static float timeSinceLevelLoad { get { return s_Time - s_LevelLoadTime; } }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = value < 0.0001f ? 0.0001f : value; }
        }

        public static float maximumDeltaTime
        {
            get { return s_MaximumDeltaTime; }
            set { s_MaximumDeltaTime = value; }
        }
    }
}
