// Stand-in for the Unity engine's RaycastHit (not the engine): what Physics reports about a collider a ray met.
namespace UnityEngine {
	public struct RaycastHit {
		internal Collider m_collider;
		internal float m_distance;

		public Collider collider { get { return m_collider; } }
	}
}
