// Stand-in for the Unity engine's Space enum (not the engine).
namespace UnityEngine {
	public enum Space {
		World = 0, Self = 1
	}
}
