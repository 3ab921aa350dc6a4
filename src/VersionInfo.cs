using UnityEngine;

/// <summary>
/// The build's identity, shown on the options screen as "{TargetName} r{Revision}".
/// </summary>
public static class VersionInfo {
	public const string ProductName = "Hidden-Object Adventure";

	public const string TargetName = "Android";

	public const string Revision = "1";
}
