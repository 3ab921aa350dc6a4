using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class GameGUIManager {
	public static bool Interactive { get; set; }

	public static bool Visible { get; set; }
}
