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
		Shuffle(list, n => Random.Range(0, n));
	}

	/// <summary>Puts the elements in an order drawn from pick (n gives a number in 0..n-1), in place.</summary>
	public static void Shuffle<T>(IList<T> list, System.Func<int, int> pick) {
		for (int i = list.Count - 1; i > 0; --i) {
			int j = pick(i + 1);
			T swap = list[i];
			list[i] = list[j];
			list[j] = swap;
		}
	}
}
