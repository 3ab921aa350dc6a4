using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class HiddenObjectScene {
	public static void GetAllObjects() {
	}

	public static void GetObject(HiddenObject hiddenObject) {
	}

	public static bool InHiddenObjectScene() {
		return default(bool);
	}

	public static Coroutine StandardItemFlydown(Transform item) {
		return default(Coroutine);
	}
}
