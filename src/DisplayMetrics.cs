using UnityEngine;

/// <summary>
/// The device's display.
/// </summary>
public static class DisplayMetrics {
	/// <summary>Screens of this diagonal in inches or more count as large (tablets).</summary>
	const float kLargeScreenInches = 6f;

	public static bool LargeScreen {
		get {
			float w = DisplayMetricsAndroid.WidthPixels / DisplayMetricsAndroid.XDPI;
			float h = DisplayMetricsAndroid.HeightPixels / DisplayMetricsAndroid.YDPI;
			return Mathf.Sqrt(w * w + h * h) >= kLargeScreenInches;
		}
	}
}
