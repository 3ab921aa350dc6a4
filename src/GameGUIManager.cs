using UnityEngine;

/// <summary>
/// The HUD of a game scene (inventory, book, hint and menu buttons).
/// </summary>
public static class GameGUIManager {
	/// <summary>Whether the HUD shows: set by the scene's Node when it starts (false on the title).</summary>
	public static bool Visible { get; set; }

	/// <summary>Whether the HUD takes input: while it shows and no scene fade covers the screen.</summary>
	public static bool Interactive {
		get { return Visible && !FullscreenFader.Visible; }
	}
}
