// Stand-in for the Unity engine's Texture (not the engine): an image known only by name.
namespace UnityEngine {
	public class Texture : Object {
		protected Texture() {
		}
	}
}
