// Stand-in for the Unity engine's Texture2D (not the engine): a 2D image with no pixels (its size is not kept).
namespace UnityEngine {
	public class Texture2D : Texture {
		public Texture2D(int width, int height) {
		}
	}
}
