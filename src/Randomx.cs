using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Random picks from lists and arrays.
/// </summary>
public static class Randomx {
	public static T Element<T>(IList<T> list) {
		return list[Random.Range(0, list.Count)];
	}

	/// <summary>Puts the elements in a random order, in place.</summary>
	public static void Shuffle<T>(IList<T> list) {
		for (int i = list.Count - 1; i > 0; --i) {
			int j = Random.Range(0, i + 1);
			T swap = list[i];
			list[i] = list[j];
			list[j] = swap;
		}
	}
}
