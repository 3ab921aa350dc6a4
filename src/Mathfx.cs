using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class Mathfx {
	public static Vector2 Bezier(Vector2 p0, Vector2 p1, Vector2 p2, float t) {
		return default(Vector2);
	}

	public static float Cerp01(float startSlope, float endSlope, float t) {
		return default(float);
	}

	public static Rect Lerp(Rect from, Rect to, float t) {
		return default(Rect);
	}

	public static int Repeat(int value, int length) {
		return default(int);
	}

	public static float Sinerp(float start, float end, float value) {
		return default(float);
	}

	public static float SmoothStep01(float t) {
		return default(float);
	}
}
