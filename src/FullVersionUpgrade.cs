using UnityEngine;

/// <summary>
/// The scenes of the full-version upsell: the paywall, and where it goes on from.
/// </summary>
public static class FullVersionUpgrade
{
	public const string kPayWallSceneName = "PayWall";

	/// <summary>
	/// Where the paywall goes when it is done (the main menu sets the title).
	/// </summary>
	public static string NextSceneName { get; set; }

	public static string PayWallSceneName
	{
		get { return kPayWallSceneName; }
	}

	public static string TitleSceneName
	{
		get { return SystemGUI.GetTitleSceneName(); }
	}
}
