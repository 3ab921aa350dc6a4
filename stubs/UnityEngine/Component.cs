// Stand-in for the Unity engine's Component (not the engine): the part of a GameObject, with the legacy shortcuts.
namespace UnityEngine {
	public class Component : Object {
		internal GameObject m_gameObject;
		internal bool m_awoken;

		public GameObject gameObject { get { return m_gameObject; } }

		/// <summary>A component's name is its object's.</summary>
		public override string name {
			get { return m_gameObject != null ? m_gameObject.name : base.name; }
			set { if (m_gameObject != null) m_gameObject.name = value; else base.name = value; }
		}
		public Transform transform { get { return m_gameObject.transform; } }
		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Animation animation { get { return m_gameObject.animation; } }
		public Camera camera { get { return m_gameObject.camera; } }
		public Collider collider { get { return m_gameObject.collider; } }

		public T GetComponent<T>() where T : Component {
			return m_gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>() where T : Component {
			return m_gameObject.GetComponents<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component {
			return m_gameObject.GetComponentsInChildren<T>();
		}

		public void SendMessage(string methodName) {
			m_gameObject.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			m_gameObject.SendMessage(methodName, value, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) {
			m_gameObject.BroadcastMessage(methodName, parameter, options);
		}

		/// <summary>The object became active (or the component was added to an active one): Awake once, then OnEnable.</summary>
		internal virtual void Activate() {
			if (!m_awoken) {
				m_awoken = true;
				Messages.Send(this, "Awake", null, false);
			}
		}

		/// <summary>The object became inactive.</summary>
		internal virtual void Deactivate() {
		}

		/// <summary>Called on every component of a fresh copy made by Object.Instantiate, before it wakes.</summary>
		internal virtual void OnAfterClone() {
		}

		internal virtual void ResetForClone() {
			m_awoken = false;
			m_destroyed = false;
			m_keepOnLoad = false;
		}

		internal override void DestroyNow() {
			if (m_destroyed) return;
			Deactivate();
			if (m_awoken) Messages.Send(this, "OnDestroy", null, false);
			m_destroyed = true;
			if (m_gameObject != null) m_gameObject.m_components.Remove(this);
		}
	}
}
