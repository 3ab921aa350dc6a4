// Stand-in for the Unity engine's Matrix4x4 (not the engine): a 4x4 float matrix (column vectors, mRowCol) for translate/rotate/scale transforms.
using System;

namespace UnityEngine {
	public struct Matrix4x4 {
		public float m00, m01, m02, m03;
		public float m10, m11, m12, m13;
		public float m20, m21, m22, m23;
		public float m30, m31, m32, m33;

		public float this[int row, int column] {
			get {
				switch (row * 4 + column) {
					case 0: return m00; case 1: return m01; case 2: return m02; case 3: return m03;
					case 4: return m10; case 5: return m11; case 6: return m12; case 7: return m13;
					case 8: return m20; case 9: return m21; case 10: return m22; case 11: return m23;
					case 12: return m30; case 13: return m31; case 14: return m32; case 15: return m33;
				}
				throw new IndexOutOfRangeException("Matrix4x4 index " + row + "," + column);
			}
			set {
				switch (row * 4 + column) {
					case 0: m00 = value; break; case 1: m01 = value; break; case 2: m02 = value; break; case 3: m03 = value; break;
					case 4: m10 = value; break; case 5: m11 = value; break; case 6: m12 = value; break; case 7: m13 = value; break;
					case 8: m20 = value; break; case 9: m21 = value; break; case 10: m22 = value; break; case 11: m23 = value; break;
					case 12: m30 = value; break; case 13: m31 = value; break; case 14: m32 = value; break; case 15: m33 = value; break;
					default: throw new IndexOutOfRangeException("Matrix4x4 index " + row + "," + column);
				}
			}
		}

		public static Matrix4x4 zero { get { return new Matrix4x4(); } }

		public static Matrix4x4 identity {
			get {
				Matrix4x4 m = new Matrix4x4();
				m.m00 = 1f; m.m11 = 1f; m.m22 = 1f; m.m33 = 1f;
				return m;
			}
		}

		// Scales by s, then rotates by q, then moves by pos.
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) {
			Vector3 cx = q * new Vector3(s.x, 0f, 0f);
			Vector3 cy = q * new Vector3(0f, s.y, 0f);
			Vector3 cz = q * new Vector3(0f, 0f, s.z);
			Matrix4x4 m = new Matrix4x4();
			m.m00 = cx.x; m.m01 = cy.x; m.m02 = cz.x; m.m03 = pos.x;
			m.m10 = cx.y; m.m11 = cy.y; m.m12 = cz.y; m.m13 = pos.y;
			m.m20 = cx.z; m.m21 = cy.z; m.m22 = cz.z; m.m23 = pos.z;
			m.m33 = 1f;
			return m;
		}

		// lhs * rhs applies rhs first.
		public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs) {
			Matrix4x4 m = new Matrix4x4();
			for (int r = 0; r < 4; r++) {
				for (int c = 0; c < 4; c++) {
					m[r, c] = lhs[r, 0] * rhs[0, c] + lhs[r, 1] * rhs[1, c] + lhs[r, 2] * rhs[2, c] + lhs[r, 3] * rhs[3, c];
				}
			}
			return m;
		}

		// Full projective transform of a point (divides by w).
		public Vector3 MultiplyPoint(Vector3 v) {
			float px = m00 * v.x + m01 * v.y + m02 * v.z + m03;
			float py = m10 * v.x + m11 * v.y + m12 * v.z + m13;
			float pz = m20 * v.x + m21 * v.y + m22 * v.z + m23;
			float pw = m30 * v.x + m31 * v.y + m32 * v.z + m33;
			// A w of zero is left undivided here, while Unity's MultiplyPoint always divides by w,
			// giving infinite or NaN components.
			if (pw != 0f && pw != 1f) return new Vector3(px / pw, py / pw, pz / pw);
			return new Vector3(px, py, pz);
		}

		// Gauss-Jordan with partial pivoting; the zero matrix when singular.
		public Matrix4x4 inverse {
			get {
				double[,] a = new double[4, 8];
				for (int r = 0; r < 4; r++) {
					for (int c = 0; c < 4; c++) a[r, c] = this[r, c];
					a[r, 4 + r] = 1.0;
				}
				for (int col = 0; col < 4; col++) {
					int pivot = col;
					for (int r = col + 1; r < 4; r++) {
						if (Math.Abs(a[r, col]) > Math.Abs(a[pivot, col])) pivot = r;
					}
					if (Math.Abs(a[pivot, col]) < 1e-12) return zero;
					if (pivot != col) {
						for (int c = 0; c < 8; c++) {
							double t = a[col, c]; a[col, c] = a[pivot, c]; a[pivot, c] = t;
						}
					}
					double p = a[col, col];
					for (int c = 0; c < 8; c++) a[col, c] /= p;
					for (int r = 0; r < 4; r++) {
						if (r == col || a[r, col] == 0.0) continue;
						double f = a[r, col];
						for (int c = 0; c < 8; c++) a[r, c] -= f * a[col, c];
					}
				}
				Matrix4x4 m = new Matrix4x4();
				for (int r = 0; r < 4; r++) {
					for (int c = 0; c < 4; c++) m[r, c] = (float)a[r, 4 + c];
				}
				return m;
			}
		}

		public override string ToString() {
			System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;
			return string.Format(ci, "{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n", m00, m01, m02, m03)
				+ string.Format(ci, "{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n", m10, m11, m12, m13)
				+ string.Format(ci, "{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n", m20, m21, m22, m23)
				+ string.Format(ci, "{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n", m30, m31, m32, m33);
		}
	}
}
