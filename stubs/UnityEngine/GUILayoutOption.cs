// Stand-in for the Unity engine's GUILayoutOption (not the engine): a size option (Width, Height, MinWidth, MaxWidth) that nothing lays out or keeps.
namespace UnityEngine {
	public sealed class GUILayoutOption {
		internal GUILayoutOption() {
		}
	}
}
