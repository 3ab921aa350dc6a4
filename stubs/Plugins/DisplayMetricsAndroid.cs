// Stand-in for the DisplayMetricsAndroid plug-in script: the screen's size in pixels (from Screen) and a fixed density of 160 dots per inch.
using UnityEngine;

/// <summary>
/// No state of its own: the pixel sizes follow the host-set Screen.width and Screen.height; the
/// density is Android's baseline (medium density) 160 dpi on both axes.
/// </summary>
public class DisplayMetricsAndroid
{
	public const float kDpi = 160.0f;

	public static int WidthPixels
	{
		get { return Screen.width; }
	}

	public static int HeightPixels
	{
		get { return Screen.height; }
	}

	public static float XDPI
	{
		get { return kDpi; }
	}

	public static float YDPI
	{
		get { return kDpi; }
	}
}
