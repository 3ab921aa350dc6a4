// Stand-in for the Unity engine's Texture2D (not the engine): a 2D image with a size and no pixels.
namespace UnityEngine {
	public class Texture2D : Texture {
		public Texture2D(int width, int height) {
			m_width = width;
			m_height = height;
		}
	}
}
