// Stand-in for the Unity engine's Material (not the engine): colour, texture and texture placement as plain data.
namespace UnityEngine {
	public class Material : Object {
		Color m_color = Color.white;
		Texture m_mainTexture;
		Vector2 m_mainTextureOffset = Vector2.zero;
		Vector2 m_mainTextureScale = Vector2.one;

		/// <summary>
		/// Unity's Material has no public parameterless constructor and needs a shader; this stub
		/// builds one from nothing.
		/// </summary>
		public Material() {
		}

		public Material(Material source) {
			name = source.name;
			hideFlags = source.hideFlags;
			m_color = source.m_color;
			m_mainTexture = source.m_mainTexture;
			m_mainTextureOffset = source.m_mainTextureOffset;
			m_mainTextureScale = source.m_mainTextureScale;
		}

		public Color color {
			get { return m_color; }
			set { m_color = value; }
		}

		public Texture mainTexture {
			get { return m_mainTexture; }
			set { m_mainTexture = value; }
		}

		public Vector2 mainTextureOffset {
			get { return m_mainTextureOffset; }
			set { m_mainTextureOffset = value; }
		}

		public Vector2 mainTextureScale {
			get { return m_mainTextureScale; }
			set { m_mainTextureScale = value; }
		}
	}
}
