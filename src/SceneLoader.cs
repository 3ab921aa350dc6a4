using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class SceneLoader {
	public static void LoadSceneThroughBlack(string sceneName) {
	}

	public static float LoadSceneThroughWhite(string sceneName) {
		return default(float);
	}
}
