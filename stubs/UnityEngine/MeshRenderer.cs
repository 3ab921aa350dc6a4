// Stand-in for the Unity engine's MeshRenderer (not the engine): a Renderer for mesh objects; adds nothing.
namespace UnityEngine {
	public class MeshRenderer : Renderer {
	}
}
