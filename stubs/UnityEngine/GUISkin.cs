// Stand-in for the Unity engine's GUISkin (not the engine): hands out a style for any name, made on first request and kept.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class GUISkin : ScriptableObject {
		const string kBoxName = "box";
		const string kTextFieldName = "textfield";

		Dictionary<string, GUIStyle> m_styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);

		public GUIStyle box {
			get { return GetStyle(kBoxName); }
			set { SetStyle(kBoxName, value); }
		}

		public GUIStyle textField {
			get { return GetStyle(kTextFieldName); }
			set { SetStyle(kTextFieldName, value); }
		}

		/// <summary>The style with this name (case-insensitive); an unknown name gets a new plain style of that name.</summary>
		public GUIStyle GetStyle(string styleName) {
			string key = styleName ?? string.Empty;
			GUIStyle style;
			if (!m_styles.TryGetValue(key, out style)) {
				style = new GUIStyle();
				style.name = key;
				m_styles[key] = style;
			}
			return style;
		}

		void SetStyle(string styleName, GUIStyle style) {
			if (style == null) m_styles.Remove(styleName);
			else m_styles[styleName] = style;
		}
	}
}
