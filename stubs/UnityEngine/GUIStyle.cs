// Stand-in for the Unity engine's GUIStyle (not the engine): a named bag of look settings; nothing is drawn with it.
using System;

namespace UnityEngine {
	public class GUIStyle {
		// Nominal metrics for CalcSize, as there are no fonts.
		const float kCharWidth = 8.0f;
		const float kLineHeight = 16.0f;

		static GUIStyle s_none;

		string m_name = string.Empty;
		TextAnchor m_alignment = TextAnchor.UpperLeft;
		GUIStyleState m_normal = new GUIStyleState();
		RectOffset m_padding = new RectOffset();

		public GUIStyle() {
		}

		public GUIStyle(GUIStyle other) {
			if (other == null) return;
			m_name = other.m_name;
			m_alignment = other.m_alignment;
			m_normal = new GUIStyleState(other.m_normal);
			m_padding = new RectOffset(other.m_padding);
		}

		/// <summary>The shared empty style.</summary>
		public static GUIStyle none {
			get {
				if (s_none == null) s_none = new GUIStyle();
				return s_none;
			}
		}

		public string name {
			get { return m_name; }
			set { m_name = value ?? string.Empty; }
		}

		public TextAnchor alignment {
			get { return m_alignment; }
			set { m_alignment = value; }
		}

		public GUIStyleState normal {
			get { return m_normal; }
			set { m_normal = value ?? new GUIStyleState(); }
		}

		public RectOffset padding {
			get { return m_padding; }
			set { m_padding = value ?? new RectOffset(); }
		}

		/// <summary>Padding plus a nominal 8 units per character and one 16-unit line.</summary>
		public Vector2 CalcSize(GUIContent content) {
			string text = content == null || content.text == null ? string.Empty : content.text;
			return new Vector2(
				m_padding.left + m_padding.right + text.Length * kCharWidth,
				m_padding.top + m_padding.bottom + kLineHeight);
		}

		/// <summary>A style name is looked up in the current GUI.skin.</summary>
		public static implicit operator GUIStyle(string str) {
			if (str == null) return null;
			return GUI.skin.GetStyle(str);
		}

		public override string ToString() {
			return m_name;
		}
	}
}
