// Stand-in for the Unity engine's GUILayoutOption (not the engine): a named size option (Width, Height, MinWidth, MaxWidth) that nothing lays out.
using System;

namespace UnityEngine {
	public sealed class GUILayoutOption {
		internal readonly string m_kind;
		internal readonly float m_value;

		internal GUILayoutOption(string kind, float value) {
			m_kind = kind;
			m_value = value;
		}
	}
}
