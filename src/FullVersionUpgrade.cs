using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class FullVersionUpgrade {
	public static string NextSceneName { get; set; }

	public static string PayWallSceneName { get; set; }

	public static string TitleSceneName { get; set; }
}
