using UnityEngine;

/// <summary>
/// The full-screen fade of a scene change: SceneLoader sets Visible while the fade covers the
/// screen. The HUD takes no input meanwhile (GameGUIManager.Interactive); on-screen text hides.
/// </summary>
public static class FullscreenFader {
	public static bool Visible { get; set; }
}
