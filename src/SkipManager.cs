using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class SkipManager {
	public static int SkippableCount { get; set; }

	public static void TriggerSkip() {
	}
}
