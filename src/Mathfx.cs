using UnityEngine;

/// <summary>
/// Interpolation and easing helpers.
/// </summary>
public static class Mathfx {
	/// <summary>The point at t (0..1) of the quadratic Bezier curve from p0 to p2 pulled towards p1.</summary>
	public static Vector2 Bezier(Vector2 p0, Vector2 p1, Vector2 p2, float t) {
		float u = 1f - t;
		return p0 * (u * u) + p1 * (2f * u * t) + p2 * (t * t);
	}

	/// <summary>
	/// A cubic from 0 at t = 0 to 1 at t = 1 leaving with startSlope and arriving with endSlope
	/// (a negative endSlope overshoots and settles back).
	/// </summary>
	public static float Cerp01(float startSlope, float endSlope, float t) {
		float t2 = t * t, t3 = t2 * t;
		return startSlope * (t3 - 2f * t2 + t) + (3f * t2 - 2f * t3) + endSlope * (t3 - t2);
	}

	/// <summary>Eases out from start to end along a quarter sine as value goes from 0 to 1.</summary>
	public static float Sinerp(float start, float end, float value) {
		return Mathf.Lerp(start, end, Mathf.Sin(value * Mathf.PI * 0.5f));
	}

	/// <summary>Eases in and out: 3t² - 2t³.</summary>
	public static float SmoothStep01(float t) {
		return t * t * (3f - 2f * t);
	}

	/// <summary>value wrapped into 0..length-1, also for negative values.</summary>
	public static int Repeat(int value, int length) {
		int r = value % length;
		return r < 0 ? r + length : r;
	}

	/// <summary>Each of position and size interpolated (t clamped to 0..1).</summary>
	public static Rect Lerp(Rect from, Rect to, float t) {
		return new Rect(
			Mathf.Lerp(from.x, to.x, t),
			Mathf.Lerp(from.y, to.y, t),
			Mathf.Lerp(from.width, to.width, t),
			Mathf.Lerp(from.height, to.height, t));
	}
}
