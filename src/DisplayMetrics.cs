using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class DisplayMetrics {
	public static bool LargeScreen { get; set; }
}
