// Stand-in for the Unity engine's Time (not the engine): game time, advanced by the Engine a fixed step each frame.
namespace UnityEngine {
	public sealed class Time {
		internal static float s_time;
		internal static float s_deltaTime = 1.0f / 30.0f;
		internal static int s_frameCount;

		public static float time { get { return s_time; } }
		public static float deltaTime { get { return s_deltaTime; } }
		public static float realtimeSinceStartup { get { return s_time; } }
	}
}
