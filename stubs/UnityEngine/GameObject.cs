// Stand-in for the Unity engine's GameObject (not the engine): components by type, Unity 3.x per-object activity, messages.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal List<Component> m_components = new List<Component>();
		bool m_active = true;
		Transform m_transform;

		public GameObject(string name) : this(name, new Type[0]) {
		}

		public GameObject(string name, params Type[] components) {
			this.name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			Engine.Register(this);
			foreach (Type t in components) AddComponent(t);
		}

		GameObject(bool bare) {
		}

		/// <summary>
		/// Any int is kept here; Unity accepts only layers 0 to 31 and reports an error for others.
		/// </summary>
		public int layer { get; set; }

		public Transform transform { get { return m_transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public bool active {
			get { return m_active && !m_destroyed; }
			set {
				if (m_active == value || m_destroyed) return;
				m_active = value;
				foreach (Component c in m_components.ToArray()) {
					if (value) c.Activate();
					else c.Deactivate();
				}
			}
		}

		public void SetActiveRecursively(bool state) {
			active = state;
			foreach (Transform child in m_transform.Children) child.gameObject.SetActiveRecursively(state);
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				// Only the first two required types are added; Unity's RequireComponent can also
				// name a third, which this stub never adds.
				foreach (Type required in new Type[] { r.m_Type0, r.m_Type1 }) {
					if (required != null && !required.IsAbstract && GetComponent(required) == null) AddComponent(required);
				}
			}
			if (active) c.Activate();
			return c;
		}

		public T GetComponent<T>() where T : Component {
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type) {
			foreach (Component c in m_components) {
				if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T[] GetComponents<T>() where T : Component {
			List<T> list = new List<T>();
			foreach (Component c in m_components) {
				if (!c.m_destroyed && c is T) list.Add((T)c);
			}
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : Component {
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component {
			List<T> list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}

		void Collect<T>(List<T> list, bool includeInactive) where T : Component {
			if (includeInactive || active) list.AddRange(GetComponents<T>());
			foreach (Transform child in m_transform.Children) child.gameObject.Collect(list, includeInactive);
		}

		public void SendMessage(string methodName) {
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value) {
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool received = active && SendToScripts(methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
			}
		}

		public void BroadcastMessage(string methodName) {
			BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) {
			List<GameObject> all = new List<GameObject>();
			CollectObjects(all);
			bool received = false;
			foreach (GameObject go in all) {
				if (go.active) received |= go.SendToScripts(methodName, parameter, true);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver on " + name);
			}
		}

		/// <summary>Sends the message to each live script (MonoBehaviour) of this object; true if one had the method.</summary>
		internal bool SendToScripts(string methodName, object value, bool startCoroutines) {
			bool received = false;
			foreach (Component c in m_components.ToArray()) {
				if (c is MonoBehaviour && !c.m_destroyed) received |= Messages.Send(c, methodName, value, startCoroutines);
			}
			return received;
		}

		internal void CollectObjects(List<GameObject> list) {
			list.Add(this);
			foreach (Transform child in m_transform.Children) child.gameObject.CollectObjects(list);
		}

		/// <summary>An active object with this name.</summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in Engine.Objects) {
				// Only an exact name is matched; Unity's GameObject.Find also takes a
				// slash-separated hierarchy path, which never matches here.
				if (go.active && go.name == name) return go;
			}
			return null;
		}

		internal override void DestroyNow() {
			if (m_destroyed) return;
			foreach (Transform child in m_transform.Children.ToArray()) child.gameObject.DestroyNow();
			foreach (Component c in m_components.ToArray()) {
				if (c != m_transform) c.DestroyNow();
			}
			if (m_transform.m_parent != null) m_transform.m_parent.m_children.Remove(m_transform);
			m_transform.m_parent = null;
			m_transform.m_destroyed = true;
			m_destroyed = true;
			Engine.Unregister(this);
		}

		/// <summary>Copies this object, its components and children without waking them (Object.Instantiate).</summary>
		internal GameObject CloneShallow(Dictionary<object, object> map, Transform parent) {
			GameObject clone = new GameObject(true);
			clone.name = name;
			clone.layer = layer;
			clone.hideFlags = hideFlags;
			clone.m_active = m_active;
			map[this] = clone;
			foreach (Component c in m_components) {
				if (c.m_destroyed) continue;
				Component copy;
				if (c == m_transform) {
					clone.m_transform = new Transform();
					copy = clone.m_transform;
				} else {
					copy = (Component)c.CloneMembers();
					copy.ResetForClone();
				}
				copy.m_gameObject = clone;
				clone.m_components.Add(copy);
				map[c] = copy;
			}
			Transform t = clone.m_transform;
			t.localPosition = m_transform.localPosition;
			t.localRotation = m_transform.localRotation;
			t.localScale = m_transform.localScale;
			if (parent != null) {
				t.m_parent = parent;
				parent.m_children.Add(t);
			}
			Engine.Register(clone);
			foreach (Transform child in m_transform.Children) child.gameObject.CloneShallow(map, t);
			return clone;
		}

		internal void AwakeHierarchy() {
			List<GameObject> all = new List<GameObject>();
			CollectObjects(all);
			foreach (GameObject go in all) {
				foreach (Component c in go.m_components.ToArray()) {
					c.OnAfterClone();
					if (go.active) c.Activate();
				}
			}
		}
	}
}
