// Stand-in for the Unity engine's SendMessageOptions enum (not the engine).
namespace UnityEngine {
	public enum SendMessageOptions {
		RequireReceiver = 0, DontRequireReceiver = 1
	}
}
