// Stand-in for the Unity engine's TextMesh (not the engine): holds the text a 3D label shows.
namespace UnityEngine {
	public class TextMesh : Component {
		string m_text = string.Empty;

		public string text {
			get { return m_text; }
			set { m_text = value; }
		}
	}
}
