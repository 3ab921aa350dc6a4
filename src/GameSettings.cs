using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class GameSettings {
	public static void SaveSettings() {
	}
}
