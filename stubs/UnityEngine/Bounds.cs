// Stand-in for the Unity engine's Bounds (not the engine): an axis-aligned box, with a ray test.
namespace UnityEngine {
	public struct Bounds {
		Vector3 m_center;
		Vector3 m_extents;

		public Bounds(Vector3 center, Vector3 size) {
			m_center = center;
			m_extents = size * 0.5f;
		}

		public Vector3 center {
			get { return m_center; }
			set { m_center = value; }
		}

		public Vector3 min { get { return m_center - m_extents; } }
		public Vector3 max { get { return m_center + m_extents; } }

		/// <summary>Slab test: true when the ray meets the box at or after its origin; distance is where it enters
		/// (0 when the origin is inside).</summary>
		public bool IntersectRay(Ray ray, out float distance) {
			distance = 0f;
			float near = 0f, far = float.PositiveInfinity;
			Vector3 o = ray.origin, d = ray.direction, lo = min, hi = max;
			if (!Slab(o.x, d.x, lo.x, hi.x, ref near, ref far)) return false;
			if (!Slab(o.y, d.y, lo.y, hi.y, ref near, ref far)) return false;
			if (!Slab(o.z, d.z, lo.z, hi.z, ref near, ref far)) return false;
			distance = near;
			return true;
		}

		static bool Slab(float origin, float direction, float lo, float hi, ref float near, ref float far) {
			if (direction == 0f) return origin >= lo && origin <= hi;
			float t1 = (lo - origin) / direction;
			float t2 = (hi - origin) / direction;
			if (t1 > t2) {
				float swap = t1;
				t1 = t2;
				t2 = swap;
			}
			if (t1 > near) near = t1;
			if (t2 < far) far = t2;
			return near <= far;
		}

		/// <summary>World box of a local box (center, size) under a transform: position plus scale, rotation ignored.</summary>
		internal static Bounds FromTransform(Transform t, Vector3 localCenter, Vector3 localSize) {
			Vector3 scale = t.lossyScale;
			Vector3 size = Vector3.Scale(localSize, scale);
			size = new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z));
			return new Bounds(t.position + Vector3.Scale(localCenter, scale), size);
		}

		public override string ToString() {
			return "Center: " + m_center + ", Extents: " + m_extents;
		}
	}
}
