// Stand-in for the Unity engine's GUILayout (not the engine): the same recording controls as GUI, without positions; layout calls do nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Automatic-layout controls. There is no layout engine: options are accepted and ignored,
	/// and areas, groups, spaces and scroll views record nothing. Controls behave and are
	/// recorded as described on GUI.
	/// </summary>
	public class GUILayout {
		public static void Label(string text, params GUILayoutOption[] options) {
			GUI.ShowLabel(text);
		}

		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) {
			GUI.ShowLabel(text);
		}

		public static void Label(Texture image, params GUILayoutOption[] options) {
			GUI.ShowImage(image);
		}

		public static bool Button(string text, params GUILayoutOption[] options) {
			return GUI.DoButton(text, null);
		}

		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) {
			return GUI.DoButton(text, style);
		}

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) {
			return GUI.DoToggle(value, text);
		}

		public static string TextField(string text, params GUILayoutOption[] options) {
			return GUI.DoTextField(text);
		}

		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) {
			return GUI.DoSlider(value, leftValue, rightValue);
		}

		public static void BeginArea(Rect screenRect) {
			GUILayoutUtility.PushArea(screenRect);
		}

		public static void BeginArea(Rect screenRect, GUIStyle style) {
			GUILayoutUtility.PushArea(screenRect);
		}

		public static void EndArea() {
			GUILayoutUtility.PopArea();
		}

		public static void BeginHorizontal(params GUILayoutOption[] options) {
		}

		public static void EndHorizontal() {
		}

		public static void BeginVertical(params GUILayoutOption[] options) {
		}

		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) {
		}

		public static void EndVertical() {
		}

		/// <summary>Nothing scrolls here: the position comes back unchanged.</summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) {
			return scrollPosition;
		}

		public static void EndScrollView() {
		}

		public static void Space(float pixels) {
		}

		public static void FlexibleSpace() {
		}

		public static GUILayoutOption Width(float width) {
			return new GUILayoutOption();
		}

		public static GUILayoutOption Height(float height) {
			return new GUILayoutOption();
		}

		public static GUILayoutOption MinWidth(float minWidth) {
			return new GUILayoutOption();
		}

		public static GUILayoutOption MaxWidth(float maxWidth) {
			return new GUILayoutOption();
		}
	}
}
