// Stand-in for the Unity engine's ParticleEmitter (not the engine): keeps particles as data, aged and moved by Time.time when read.
using System.Collections.Generic;

namespace UnityEngine {
	public class ParticleEmitter : Component {
		bool m_emit = true;
		float m_minSize = 0.1f;
		float m_maxSize = 0.1f;
		float m_minEnergy = 3f;
		float m_maxEnergy = 3f;
		float m_minEmission = 50f;
		float m_maxEmission = 50f;
		float m_angularVelocity;
		float m_rndAngularVelocity;
		List<Particle> m_particles = new List<Particle>();
		float m_lastTime = Time.time;
		float m_emissionDue;

		/// <summary>Whether particles are emitted continuously (minEmission..maxEmission per second at the transform).</summary>
		public bool emit {
			get { return m_emit; }
			set {
				Advance();
				m_emit = value;
				m_emissionDue = 0f;
			}
		}

		public float minSize { get { return m_minSize; } set { m_minSize = value; } }
		public float maxSize { get { return m_maxSize; } set { m_maxSize = value; } }
		public float minEnergy { get { return m_minEnergy; } set { m_minEnergy = value; } }
		public float maxEnergy { get { return m_maxEnergy; } set { m_maxEnergy = value; } }
		public float angularVelocity { get { return m_angularVelocity; } set { m_angularVelocity = value; } }
		public float rndAngularVelocity { get { return m_rndAngularVelocity; } set { m_rndAngularVelocity = value; } }

		/// <summary>The live particles (a copy); setting replaces them, dropping any with no energy left.</summary>
		public Particle[] particles {
			get {
				Advance();
				return m_particles.ToArray();
			}
			set {
				Advance();
				m_particles.Clear();
				if (value == null) return;
				foreach (Particle p in value) {
					if (p.energy > 0f) m_particles.Add(p);
				}
			}
		}

		public void ClearParticles() {
			Advance();
			m_particles.Clear();
		}

		/// <summary>Emits a burst of minEmission..maxEmission particles at the transform.</summary>
		public void Emit() {
			Advance();
			int count = Mathf.RoundToInt(Random.Range(m_minEmission, m_maxEmission));
			for (int i = 0; i < count; ++i) EmitAtTransform();
		}

		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color, float rotation, float angularVelocity) {
			Advance();
			Add(pos, velocity, size, energy, color, rotation, angularVelocity);
		}

		void EmitAtTransform() {
			float spin = m_angularVelocity + Random.Range(-m_rndAngularVelocity, m_rndAngularVelocity);
			Add(transform.position, Vector3.zero, Random.Range(m_minSize, m_maxSize), Random.Range(m_minEnergy, m_maxEnergy), Color.white, 0f, spin);
		}

		void Add(Vector3 pos, Vector3 velocity, float size, float energy, Color color, float rotation, float angularVelocity) {
			if (energy <= 0f) return;
			Particle p = new Particle();
			p.position = pos;
			p.velocity = velocity;
			p.size = size;
			p.energy = energy;
			p.color = color;
			p.rotation = rotation;
			p.angularVelocity = angularVelocity;
			m_particles.Add(p);
		}

		/// <summary>Brings the particles up to Time.time: they lose energy, move and spin; dead ones go; emit adds new ones.</summary>
		void Advance() {
			float now = Time.time;
			float dt = now - m_lastTime;
			m_lastTime = now;
			if (dt <= 0f) return;
			for (int i = m_particles.Count - 1; i >= 0; --i) {
				Particle p = m_particles[i];
				p.energy -= dt;
				if (p.energy <= 0f) {
					m_particles.RemoveAt(i);
					continue;
				}
				p.position += p.velocity * dt;
				p.rotation += p.angularVelocity * dt;
				m_particles[i] = p;
			}
			if (m_emit && gameObject != null && gameObject.active) {
				m_emissionDue += dt * Random.Range(m_minEmission, m_maxEmission);
				while (m_emissionDue >= 1f) {
					m_emissionDue -= 1f;
					EmitAtTransform();
				}
			}
		}

		/// <summary>A copy made by Object.Instantiate gets its own particle list.</summary>
		internal override void OnAfterClone() {
			base.OnAfterClone();
			m_particles = new List<Particle>(m_particles);
		}
	}
}
