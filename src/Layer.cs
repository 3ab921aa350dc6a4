using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class Layer {
	public static readonly int Default;

	public static readonly int Inventory;

	public static readonly int Scroll;

	public static readonly int WideBack;

	public static readonly int WideFront;

	public static readonly int ZoomupBack;

	public static int GetDefault(GameObject go) {
		return default(int);
	}

	public static int GetIgnore(GameObject go) {
		return default(int);
	}

	public static bool IsInputLayer(int layer) {
		return default(bool);
	}

	public static void SetLayerRecursive(GameObject root, int layer) {
	}
}
