using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class VersionInfo {
	public static string ProductName { get; set; }

	public static string Revision { get; set; }

	public static string TargetName { get; set; }
}
