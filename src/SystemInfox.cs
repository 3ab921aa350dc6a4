/// <summary>
/// What the game needs to know of the graphics device.
/// </summary>
public static class SystemInfox {
	/// <summary>Whether the device renders with Direct3D; the game runs on OpenGL ES, so never.</summary>
	public static bool IsD3D {
		get { return false; }
	}
}
