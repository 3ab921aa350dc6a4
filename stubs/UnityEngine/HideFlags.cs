// Stand-in for the Unity engine's HideFlags enum (not the engine).
namespace UnityEngine {
	public enum HideFlags {
		None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13
	}
}
