// Stand-in for the Unity engine's RectOffset (not the engine): four edge insets (padding of a style).
using System;

namespace UnityEngine {
	public class RectOffset {
		int m_left;
		int m_right;
		int m_top;
		int m_bottom;

		public RectOffset() {
		}

		internal RectOffset(RectOffset other) {
			m_left = other.m_left;
			m_right = other.m_right;
			m_top = other.m_top;
			m_bottom = other.m_bottom;
		}

		public int left {
			get { return m_left; }
			set { m_left = value; }
		}

		public int right {
			get { return m_right; }
			set { m_right = value; }
		}

		public int top {
			get { return m_top; }
			set { m_top = value; }
		}

		public int bottom {
			get { return m_bottom; }
			set { m_bottom = value; }
		}
	}
}
