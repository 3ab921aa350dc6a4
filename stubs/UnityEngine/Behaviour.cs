// Stand-in for the Unity engine's Behaviour (not the engine): a component that can be enabled; OnEnable/OnDisable.
namespace UnityEngine {
	public class Behaviour : Component {
		bool m_enabled = true;
		internal bool m_onEnabled;

		public bool enabled {
			get { return m_enabled; }
			set {
				if (m_enabled == value) return;
				m_enabled = value;
				if (m_destroyed || m_gameObject == null || !m_gameObject.active) return;
				if (value) Enable();
				else Disable();
			}
		}

		internal override void Activate() {
			base.Activate();
			if (m_enabled && !m_destroyed && m_gameObject.active) Enable();
		}

		internal override void Deactivate() {
			Disable();
		}

		void Enable() {
			if (m_onEnabled) return;
			m_onEnabled = true;
			Messages.Send(this, "OnEnable", null, false);
		}

		void Disable() {
			if (!m_onEnabled) return;
			m_onEnabled = false;
			Messages.Send(this, "OnDisable", null, false);
		}

		internal override void ResetForClone() {
			base.ResetForClone();
			m_onEnabled = false;
		}
	}
}
