// Stand-in for the Unity engine's Vector2 (not the engine): a 2D float vector, its arithmetic and its conversions to and from Vector3.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 one { get { return new Vector2(1f, 1f); } }

		public float sqrMagnitude {
			get { return x * x + y * y; }
		}

		public float magnitude {
			get { return (float)Math.Sqrt(x * x + y * y); }
		}

		// Unit length, or zero for a (near) zero vector.
		public Vector2 normalized {
			get {
				float m = magnitude;
				if (m > 1E-05f) return this / m;
				return zero;
			}
		}

		public static float Dot(Vector2 lhs, Vector2 rhs) {
			return lhs.x * rhs.x + lhs.y * rhs.y;
		}

		// Unsigned angle in degrees, 0..180.
		public static float Angle(Vector2 from, Vector2 to) {
			float d = Mathf.Clamp(Dot(from.normalized, to.normalized), -1f, 1f);
			return (float)Math.Acos(d) * Mathf.Rad2Deg;
		}

		public static float Distance(Vector2 a, Vector2 b) {
			return (a - b).magnitude;
		}

		// Component by component.
		public static Vector2 Scale(Vector2 a, Vector2 b) {
			return new Vector2(a.x * b.x, a.y * b.y);
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }

		// Equal when closer than 1e-5 (float noise tolerated).
		public static bool operator ==(Vector2 a, Vector2 b) {
			return (a - b).sqrMagnitude < 1E-10f;
		}

		public static bool operator !=(Vector2 a, Vector2 b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			if (!(other is Vector2)) return false;
			Vector2 v = (Vector2)other;
			return x.Equals(v.x) && y.Equals(v.y);
		}

		public override int GetHashCode() {
			return HashCode.Combine(x, y);
		}

		// Drops z.
		public static implicit operator Vector2(Vector3 v) {
			return new Vector2(v.x, v.y);
		}

		// z = 0.
		public static implicit operator Vector3(Vector2 v) {
			return new Vector3(v.x, v.y, 0f);
		}

		public override string ToString() {
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
		}
	}
}
