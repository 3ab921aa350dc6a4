// Stand-in for the Unity engine's Texture (not the engine): an image known only by name and pixel size.
namespace UnityEngine {
	public class Texture : Object {
		internal int m_width;
		internal int m_height;

		protected Texture() {
		}
	}
}
