// Stand-in for the Unity engine's Transform (not the engine): local pose, parent/child hierarchy, world pose through the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		Vector3 m_localPosition = Vector3.zero;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;

		internal List<Transform> Children { get { return m_children; } }

		public Vector3 localPosition {
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Quaternion localRotation {
			get { return m_localRotation; }
			set { m_localRotation = value; }
		}

		public Vector3 localScale {
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		public Vector3 localEulerAngles {
			get { return m_localRotation.eulerAngles; }
			set { m_localRotation = Quaternion.Euler(value); }
		}

		public Vector3 position {
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale {
			get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		public Matrix4x4 localToWorldMatrix {
			get {
				Matrix4x4 local = Matrix4x4.TRS(m_localPosition, m_localRotation, m_localScale);
				return m_parent == null ? local : m_parent.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix {
			get { return localToWorldMatrix.inverse; }
		}

		/// <summary>Setting the parent keeps the world pose.</summary>
		public Transform parent {
			get { return m_parent; }
			set {
				if (value == m_parent) return;
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				if (m_parent != null) m_parent.m_children.Remove(this);
				m_parent = value;
				if (value != null) value.m_children.Add(this);
				position = pos;
				rotation = rot;
				if (value == null) {
					m_localScale = scale;
				} else {
					Vector3 ps = value.lossyScale;
					m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				}
			}
		}

		static float Div(float a, float b) {
			return b == 0 ? a : a / b;
		}

		public Transform root {
			get { return m_parent == null ? this : m_parent.root; }
		}

		public int childCount {
			get { return m_children.Count; }
		}

		public Transform GetChild(int index) {
			// An index out of range throws the list's ArgumentOutOfRangeException here; Unity
			// throws a UnityException instead.
			return m_children[index];
		}

		public IEnumerator GetEnumerator() {
			return new List<Transform>(m_children).GetEnumerator();
		}

		public Vector3 TransformPoint(Vector3 position) {
			return localToWorldMatrix.MultiplyPoint(position);
		}

		public Vector3 InverseTransformPoint(Vector3 position) {
			return worldToLocalMatrix.MultiplyPoint(position);
		}

		/// <summary>Moves along the object's own axes.</summary>
		public void Translate(Vector3 translation) {
			position = position + rotation * translation;
		}

		public void Translate(float x, float y, float z) {
			Translate(new Vector3(x, y, z));
		}
	}
}
