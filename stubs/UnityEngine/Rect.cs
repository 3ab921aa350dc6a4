// Stand-in for the Unity engine's Rect (not the engine): an x/y/width/height rectangle with edges and a point test.
using System;

namespace UnityEngine {
	public struct Rect {
		float m_x;
		float m_y;
		float m_width;
		float m_height;

		public Rect(float left, float top, float width, float height) {
			m_x = left;
			m_y = top;
			m_width = width;
			m_height = height;
		}

		public float x { get { return m_x; } set { m_x = value; } }
		public float y { get { return m_y; } set { m_y = value; } }
		public float width { get { return m_width; } set { m_width = value; } }
		public float height { get { return m_height; } set { m_height = value; } }

		// Setting a min edge moves that edge only (the max edge stays); setting a max edge changes the size.
		public float xMin {
			get { return m_x; }
			set { float xMax = m_x + m_width; m_x = value; m_width = xMax - m_x; }
		}

		public float yMin {
			get { return m_y; }
			set { float yMax = m_y + m_height; m_y = value; m_height = yMax - m_y; }
		}

		public float xMax {
			get { return m_x + m_width; }
			set { m_width = value - m_x; }
		}

		public float yMax {
			get { return m_y + m_height; }
			set { m_height = value - m_y; }
		}

		// Min edges inside, max edges outside.
		public bool Contains(Vector2 point) {
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public override string ToString() {
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_x, m_y, m_width, m_height);
		}
	}
}
