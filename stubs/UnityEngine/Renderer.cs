// Stand-in for the Unity engine's Renderer (not the engine): draws nothing; holds the visibility flag, the material and a world box.
namespace UnityEngine {
	public class Renderer : Component {
		bool m_enabled = true;
		Material m_material = new Material();
		bool m_ownMaterial;

		public bool enabled {
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		/// <summary>This object's own material: the first get copies the shared one, so changing it affects only this object.
		/// A material set here is used as this object's own (no further copy).</summary>
		public Material material {
			get {
				if (!m_ownMaterial) {
					m_material = m_material != null ? new Material(m_material) : new Material();
					m_ownMaterial = true;
				}
				return m_material;
			}
			set {
				m_material = value;
				m_ownMaterial = true;
			}
		}

		/// <summary>The material as assigned, possibly shared with other objects (no copy).</summary>
		public Material sharedMaterial {
			get { return m_material; }
			set {
				m_material = value;
				m_ownMaterial = false;
			}
		}

		/// <summary>A copy made by Object.Instantiate shares the original's material until its own first get.</summary>
		internal override void OnAfterClone() {
			base.OnAfterClone();
			m_ownMaterial = false;
		}
	}
}
