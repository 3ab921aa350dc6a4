// Stand-in for the Unity engine's Particle (not the engine): one live particle of a ParticleEmitter, as data.
namespace UnityEngine {
	public struct Particle {
		Vector3 m_position;
		Vector3 m_velocity;
		float m_size;
		float m_rotation;
		float m_angularVelocity;
		float m_energy;
		Color m_color;

		public Vector3 position { get { return m_position; } set { m_position = value; } }
		public Vector3 velocity { get { return m_velocity; } set { m_velocity = value; } }
		public float size { get { return m_size; } set { m_size = value; } }
		public float rotation { get { return m_rotation; } set { m_rotation = value; } }
		public float angularVelocity { get { return m_angularVelocity; } set { m_angularVelocity = value; } }
		/// <summary>Seconds of life left; the particle dies at 0.</summary>
		public float energy { get { return m_energy; } set { m_energy = value; } }
		public Color color { get { return m_color; } set { m_color = value; } }
	}
}
