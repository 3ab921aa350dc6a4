// Stand-in for the Unity engine's GUI (not the engine): no drawing; each OnGUI pass records what it shows, and host presses / host-set values drive the controls.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {
	/// <summary>
	/// Immediate-mode GUI without drawing or layout. GUI state (color, contentColor, matrix,
	/// enabled, skin) is kept and reset to its defaults at the start of each pass.
	///
	/// What the host sees: every pass (the Engine wraps all OnGUI calls of a frame in
	/// BeginPass/EndPass) records, in call order, one entry per thing shown:
	///   "Label: text"                 a text label (GUI.Label, GUILayout.Label)
	///   "Image: name"                 a texture label (the texture's name)
	///   "Button: text"                a button
	///   "Toggle: text = True"         a toggle, with the value it returned
	///   "TextField: text"             a text field, with the value it returned
	///   "Slider: 0.5"                 a slider, with the value it returned
	/// Controls drawn while GUI.enabled is false get " (disabled)" appended; they take no press
	/// and no host value. Labels and images drawn fully transparent (GUI.color.a or
	/// GUI.contentColor.a is 0) are invisible and are not recorded; empty labels neither.
	/// HostShown is the list of the last completed pass, HostScreenText() the same joined by
	/// newlines.
	///
	/// Keys: a button or toggle is keyed by its text; one with empty text is keyed by its
	/// style's name in brackets, e.g. "[DeleteButton]" (as shown in its entry), or by "" when
	/// the style has no name. A text field or slider is keyed by the text of the last label
	/// recorded before it in the same pass (e.g. "Filter:"). Besides the exact key the host may
	/// write "key#N", the N-th (1-based) control of that kind with that key in the pass, or
	/// "#N", the N-th control of that kind in the pass (buttons and toggles count together,
	/// text fields and sliders each on their own), i.e. the N-th such entry in HostShown.
	///
	/// Input: HostPress / HostTap / HostSetField / HostSetSlider act on the next pass only. The first
	/// enabled control whose key matches takes the press or value; whatever no control takes is
	/// dropped at the end of that pass. A pressed button returns true, a pressed toggle returns
	/// the flipped value, a field returns the host's string, a slider the host's value clamped
	/// to its range; otherwise each returns what it was given. A tap is taken by the first enabled
	/// GUI.Button whose rect, through GUI.matrix, holds it.
	/// </summary>
	public class GUI {
		static Color s_color = Color.white;
		static Color s_contentColor = Color.white;
		static Matrix4x4 s_matrix = Matrix4x4.identity;
		static bool s_enabled = true;
		static GUISkin s_skin;
		static GUISkin s_defaultSkin;

		// Host input waiting for the next pass, and the input the current pass may take.
		static List<string> s_queuedPresses = new List<string>();
		static List<KeyValuePair<string, string>> s_queuedFields = new List<KeyValuePair<string, string>>();
		static List<KeyValuePair<string, float>> s_queuedSliders = new List<KeyValuePair<string, float>>();
		static List<string> s_presses = new List<string>();
		static List<Vector3> s_queuedTaps = new List<Vector3>();
		static List<Vector3> s_taps = new List<Vector3>();
		static List<KeyValuePair<string, string>> s_fields = new List<KeyValuePair<string, string>>();
		static List<KeyValuePair<string, float>> s_sliders = new List<KeyValuePair<string, float>>();

		// What the current pass has shown so far, and the last completed pass.
		static List<string> s_shown = new List<string>();
		static List<string> s_lastShown = new List<string>();
		static string s_lastLabel = string.Empty;
		static Dictionary<string, int> s_counts = new Dictionary<string, int>();

		const string kPressKind = "Press";
		const string kFieldKind = "TextField";
		const string kSliderKind = "Slider";

		public static Color color {
			get { return s_color; }
			set { s_color = value; }
		}

		public static Color contentColor {
			get { return s_contentColor; }
			set { s_contentColor = value; }
		}

		public static Matrix4x4 matrix {
			get { return s_matrix; }
			set { s_matrix = value; }
		}

		public static bool enabled {
			get { return s_enabled; }
			set { s_enabled = value; }
		}

		/// <summary>The current skin; setting null goes back to a built-in default skin.</summary>
		public static GUISkin skin {
			get {
				if (s_skin != null) return s_skin;
				if (s_defaultSkin == null) {
					s_defaultSkin = new GUISkin();
					s_defaultSkin.name = "Default Skin";
				}
				return s_defaultSkin;
			}
			set { s_skin = value; }
		}

		public static void Label(Rect position, string text) {
			ShowLabel(text);
		}

		public static void Label(Rect position, string text, GUIStyle style) {
			ShowLabel(text);
		}

		public static bool Button(Rect position, string text, GUIStyle style) {
			int tap = s_enabled ? s_taps.FindIndex(t => position.Contains(s_matrix.inverse.MultiplyPoint(t))) : -1;
			if (tap >= 0) s_taps.RemoveAt(tap);
			return DoButton(text, style) || tap >= 0;
		}

		/// <summary>Pure layout: records nothing.</summary>
		public static void BeginGroup(Rect position) {
			GUILayoutUtility.PushArea(position);
		}

		public static void EndGroup() {
			GUILayoutUtility.PopArea();
		}

		// ---- host side ----

		/// <summary>Presses the control keyed <paramref name="text"/> (see the class comment) in the next pass.</summary>
		public static void HostPress(string text) {
			s_queuedPresses.Add(text ?? string.Empty);
		}

		/// <summary>Taps the screen at pixel (x, y), origin top left as the GUI counts, in the next pass.</summary>
		public static void HostTap(float x, float y) {
			s_queuedTaps.Add(new Vector3(x, y, 0f));
		}

		/// <summary>The next pass's text field keyed <paramref name="key"/> returns <paramref name="value"/>.</summary>
		public static void HostSetField(string key, string value) {
			s_queuedFields.Add(new KeyValuePair<string, string>(key ?? string.Empty, value ?? string.Empty));
		}

		/// <summary>The next pass's slider keyed <paramref name="key"/> returns <paramref name="value"/> (clamped to its range).</summary>
		public static void HostSetSlider(string key, float value) {
			s_queuedSliders.Add(new KeyValuePair<string, float>(key ?? string.Empty, value));
		}

		/// <summary>The entries of the last completed pass, in the order shown.</summary>
		public static List<string> HostShown {
			get { return s_lastShown; }
		}

		/// <summary>The entries of the last completed pass, one per line.</summary>
		public static string HostScreenText() {
			return string.Join("\n", s_lastShown);
		}

		// ---- engine hooks ----

		internal static void BeginPass() {
			s_color = Color.white;
			s_contentColor = Color.white;
			s_matrix = Matrix4x4.identity;
			s_enabled = true;
			s_skin = null;
			s_presses = s_queuedPresses;
			s_taps = s_queuedTaps;
			s_queuedTaps = new List<Vector3>();
			s_fields = s_queuedFields;
			s_sliders = s_queuedSliders;
			s_queuedPresses = new List<string>();
			s_queuedFields = new List<KeyValuePair<string, string>>();
			s_queuedSliders = new List<KeyValuePair<string, float>>();
			s_shown = new List<string>();
			s_lastLabel = string.Empty;
			s_counts.Clear();
			GUILayoutUtility.ResetAreas();
		}

		internal static void EndPass() {
			s_presses.Clear();
			s_taps.Clear();
			s_fields.Clear();
			s_sliders.Clear();
			s_lastShown = s_shown;
			s_shown = new List<string>();
		}

		/// <summary>Drops pending host input and the recorded screen, and resets the GUI state.</summary>
		internal static void HostReset() {
			s_queuedPresses.Clear();
			s_queuedTaps.Clear();
			s_queuedFields.Clear();
			s_queuedSliders.Clear();
			BeginPass();
			s_lastShown = new List<string>();
			s_defaultSkin = null;
		}

		// ---- shared by GUI and GUILayout ----

		static bool Visible {
			get { return s_color.a > 0.0f && s_contentColor.a > 0.0f; }
		}

		internal static void ShowLabel(string text) {
			if (string.IsNullOrEmpty(text) || !Visible) return;
			s_shown.Add("Label: " + text);
			s_lastLabel = text;
		}

		internal static void ShowImage(Texture image) {
			if (image == null || !Visible) return;
			s_shown.Add("Image: " + image.name);
		}

		internal static bool DoButton(string text, GUIStyle style) {
			string key = ControlKey(text, style);
			bool pressed = TakePress(key);
			s_shown.Add("Button: " + key + DisabledMark());
			return pressed;
		}

		internal static bool DoToggle(bool value, string text) {
			string key = ControlKey(text, null);
			if (TakePress(key)) value = !value;
			s_shown.Add("Toggle: " + key + " = " + value + DisabledMark());
			return value;
		}

		internal static string DoTextField(string text) {
			int index = Take(s_fields, kFieldKind, s_lastLabel);
			if (index >= 0) {
				text = s_fields[index].Value;
				s_fields.RemoveAt(index);
			}
			s_shown.Add("TextField: " + text + DisabledMark());
			return text;
		}

		internal static float DoSlider(float value, float leftValue, float rightValue) {
			int index = Take(s_sliders, kSliderKind, s_lastLabel);
			if (index >= 0) {
				value = Math.Clamp(s_sliders[index].Value, Math.Min(leftValue, rightValue), Math.Max(leftValue, rightValue));
				s_sliders.RemoveAt(index);
			}
			s_shown.Add("Slider: " + value.ToString(CultureInfo.InvariantCulture) + DisabledMark());
			return value;
		}

		static string DisabledMark() {
			return s_enabled ? string.Empty : " (disabled)";
		}

		static string ControlKey(string text, GUIStyle style) {
			if (!string.IsNullOrEmpty(text)) return text;
			if (style != null && style.name != string.Empty) return "[" + style.name + "]";
			return string.Empty;
		}

		static bool TakePress(string key) {
			int kindN, keyN;
			Count(kPressKind, key, out kindN, out keyN);
			if (!s_enabled) return false;
			for (int i = 0; i < s_presses.Count; ++i) {
				if (Matches(s_presses[i], key, kindN, keyN)) {
					s_presses.RemoveAt(i);
					return true;
				}
			}
			return false;
		}

		static int Take<T>(List<KeyValuePair<string, T>> wanted, string kind, string key) {
			int kindN, keyN;
			Count(kind, key, out kindN, out keyN);
			if (!s_enabled) return -1;
			for (int i = 0; i < wanted.Count; ++i) {
				if (Matches(wanted[i].Key, key, kindN, keyN)) return i;
			}
			return -1;
		}

		// Numbers this control among the pass's controls of its kind, overall and with its key.
		static void Count(string kind, string key, out int kindN, out int keyN) {
			string keyed = kind + "\n" + key;
			int n;
			s_counts.TryGetValue(kind, out n);
			kindN = n + 1;
			s_counts[kind] = kindN;
			s_counts.TryGetValue(keyed, out n);
			keyN = n + 1;
			s_counts[keyed] = keyN;
		}

		// "key" matches exactly; "key#N" matches the N-th control with that key; "#N" the N-th of the kind.
		static bool Matches(string wanted, string key, int kindN, int keyN) {
			if (wanted == key) return true;
			int hash = wanted.LastIndexOf('#');
			if (hash < 0 || hash == wanted.Length - 1) return false;
			int n;
			string digits = wanted.Substring(hash + 1);
			for (int i = 0; i < digits.Length; ++i) {
				if (digits[i] < '0' || digits[i] > '9') return false;
			}
			if (!int.TryParse(digits, NumberStyles.None, CultureInfo.InvariantCulture, out n)) return false;
			if (hash == 0) return n == kindN;
			return n == keyN && wanted.Substring(0, hash) == key;
		}
	}
}
