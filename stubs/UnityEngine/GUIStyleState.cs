// Stand-in for the Unity engine's GUIStyleState (not the engine): the text colour of one style state.
using System;

namespace UnityEngine {
	public class GUIStyleState {
		Color m_textColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);

		public GUIStyleState() {
		}

		internal GUIStyleState(GUIStyleState other) {
			m_textColor = other.m_textColor;
		}

		public Color textColor {
			get { return m_textColor; }
			set { m_textColor = value; }
		}
	}
}
