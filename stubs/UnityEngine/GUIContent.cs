// Stand-in for the Unity engine's GUIContent (not the engine): the text of a control, here only measured by GUIStyle.CalcSize.
using System;

namespace UnityEngine {
	public class GUIContent {
		string m_text;

		public GUIContent(string text) {
			m_text = text;
		}

		public string text {
			get { return m_text; }
			set { m_text = value; }
		}
	}
}
