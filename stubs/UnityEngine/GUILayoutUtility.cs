// Stand-in for the Unity engine's GUILayoutUtility (not the engine): no layout engine; GetLastRect gives a plausible rect from the enclosing area.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class GUILayoutUtility {
		// Rects of the open areas and groups of the current pass, innermost last.
		static List<Rect> s_areas = new List<Rect>();

		/// <summary>
		/// Nothing is laid out, so the last control is taken to span the innermost open area's
		/// width at its top, with no height (in the area's own coordinates); outside any area a
		/// zero rect.
		/// </summary>
		public static Rect GetLastRect() {
			if (s_areas.Count == 0) return new Rect(0.0f, 0.0f, 0.0f, 0.0f);
			return new Rect(0.0f, 0.0f, s_areas[s_areas.Count - 1].width, 0.0f);
		}

		internal static void PushArea(Rect rect) {
			s_areas.Add(rect);
		}

		internal static void PopArea() {
			if (s_areas.Count > 0) s_areas.RemoveAt(s_areas.Count - 1);
		}

		internal static void ResetAreas() {
			s_areas.Clear();
		}
	}
}
