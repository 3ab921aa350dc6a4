// Stand-in for the Unity engine's Camera (not the engine): an orthographic view along the camera's +z that maps world and screen points.
using System.Collections.Generic;

namespace UnityEngine {
	public class Camera : Behaviour {
		static List<Camera> s_all = new List<Camera>();

		float m_orthographicSize = 5f;
		Rect m_rect = new Rect(0f, 0f, 1f, 1f);
		bool m_fixedAspect;
		float m_aspect;
		float m_depth;
		int m_cullingMask = -1;

		public Camera() {
			s_all.Add(this);
		}

		/// <summary>The first enabled camera on an active object, in creation order.</summary>
		public static Camera main {
			get {
				foreach (Camera c in Live()) return c;
				return null;
			}
		}

		/// <summary>Every enabled camera on an active object, in creation order.</summary>
		public static Camera[] allCameras {
			get { return Live().ToArray(); }
		}

		static List<Camera> Live() {
			s_all.RemoveAll(c => c == null);
			List<Camera> live = new List<Camera>();
			foreach (Camera c in s_all) {
				if (c.enabled && c.gameObject != null && c.gameObject.active) live.Add(c);
			}
			return live;
		}

		/// <summary>Half the view height in world units.</summary>
		public float orthographicSize {
			get { return m_orthographicSize; }
			set { m_orthographicSize = value; }
		}

		/// <summary>Width over height; follows pixelRect until set, and again after rect or pixelRect is set.</summary>
		public float aspect {
			get {
				if (m_fixedAspect) return m_aspect;
				Rect r = pixelRect;
				return r.height != 0f ? r.width / r.height : 1f;
			}
			set {
				m_aspect = value;
				m_fixedAspect = true;
			}
		}

		/// <summary>Viewport as fractions of the screen.</summary>
		public Rect rect {
			get { return m_rect; }
			set {
				m_rect = value;
				m_fixedAspect = false;
			}
		}

		/// <summary>Viewport in screen pixels (rect times the screen size).</summary>
		public Rect pixelRect {
			get {
				float w = Screen.width, h = Screen.height;
				return new Rect(m_rect.x * w, m_rect.y * h, m_rect.width * w, m_rect.height * h);
			}
			set {
				float w = Screen.width, h = Screen.height;
				rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
			}
		}

		public float depth {
			get { return m_depth; }
			set { m_depth = value; }
		}

		public int cullingMask {
			get { return m_cullingMask; }
			set { m_cullingMask = value; }
		}

		/// <summary>Screen pixels (origin bottom-left) of a world point; z is its distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = m_orthographicSize;
			float halfWidth = halfHeight * aspect;
			Rect r = pixelRect;
			float vx = halfWidth != 0f ? local.x / (2f * halfWidth) + 0.5f : 0.5f;
			float vy = halfHeight != 0f ? local.y / (2f * halfHeight) + 0.5f : 0.5f;
			return new Vector3(r.x + vx * r.width, r.y + vy * r.height, local.z);
		}

		/// <summary>World point of a screen point; z is the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			Rect r = pixelRect;
			float halfHeight = m_orthographicSize;
			float halfWidth = halfHeight * aspect;
			float vx = r.width != 0f ? (position.x - r.x) / r.width - 0.5f : 0f;
			float vy = r.height != 0f ? (position.y - r.y) / r.height - 0.5f : 0f;
			Vector3 local = new Vector3(vx * 2f * halfWidth, vy * 2f * halfHeight, position.z);
			return transform.position + transform.rotation * local;
		}

		/// <summary>A ray from the screen point on the camera's plane, along the camera's forward (+z when unrotated).</summary>
		public Ray ScreenPointToRay(Vector3 position) {
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, 0f));
			return new Ray(origin, transform.rotation * Vector3.forward);
		}

		internal override void OnAfterClone() {
			base.OnAfterClone();
			s_all.Add(this);
		}

		internal static void HostReset() {
			s_all.Clear();
		}
	}
}
