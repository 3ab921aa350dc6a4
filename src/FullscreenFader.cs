using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class FullscreenFader {
	public static bool Visible { get; set; }
}
