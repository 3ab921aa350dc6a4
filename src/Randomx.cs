using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class Randomx {
	public static T Element<T>(IList<T> list) {
		return default(T);
	}

	public static void Shuffle<T>(IList<T> list) {
	}
}
