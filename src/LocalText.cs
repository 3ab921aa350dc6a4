using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class LocalText {
	public static string Get(string key) {
		return default(string);
	}

	public static void LoadText() {
	}
}
