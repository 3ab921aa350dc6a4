// Stand-in for the Unity engine's BoxCollider (not the engine): a box of a given size and centre in the object's space.
namespace UnityEngine {
	public class BoxCollider : Collider {
		Vector3 m_size = Vector3.one;
		Vector3 m_center = Vector3.zero;

		public Vector3 size {
			get { return m_size; }
			set { m_size = value; }
		}

		/// <summary>World box from the transform's position and lossyScale (rotation ignored).</summary>
		public override Bounds bounds {
			get { return Bounds.FromTransform(transform, m_center, m_size); }
		}
	}
}
