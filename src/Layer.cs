using UnityEngine;

/// <summary>
/// The game's layer numbers. Plain scene and HUD objects take input on Default and ignore it on
/// IgnoreRaycast. An open zoom-up shows its contents on ZoomupBack (wide ones on WideBack), with
/// their own ignore layers; a closed one parks them on Scroll (wide ones on WideFront). Inventory
/// parks blockers that must not catch the pointer.
/// </summary>
public static class Layer {
	public const int Default = 0;
	public const int IgnoreRaycast = 2;
	public const int Inventory = 8;
	public const int Scroll = 9;
	public const int ZoomupBack = 10;
	public const int ZoomupIgnore = 11;
	public const int WideBack = 12;
	public const int WideFront = 13;
	public const int WideIgnore = 14;

	/// <summary>The layer on which the object takes input, in the context of its current layer.</summary>
	public static int GetDefault(GameObject go) {
		switch (go.layer) {
		case ZoomupBack:
		case ZoomupIgnore:
			return ZoomupBack;
		case WideBack:
		case WideIgnore:
			return WideBack;
		case Scroll:
		case WideFront:
			return go.layer;
		default:
			return Default;
		}
	}

	/// <summary>The layer on which the object ignores input, in the context of its current layer.</summary>
	public static int GetIgnore(GameObject go) {
		switch (go.layer) {
		case ZoomupBack:
		case ZoomupIgnore:
			return ZoomupIgnore;
		case WideBack:
		case WideIgnore:
			return WideIgnore;
		case Scroll:
		case WideFront:
			return go.layer;
		default:
			return IgnoreRaycast;
		}
	}

	/// <summary>Whether objects on the layer take input now (not ignored, parked or hidden).</summary>
	public static bool IsInputLayer(int layer) {
		return layer == Default || layer == ZoomupBack || layer == WideBack;
	}

	public static void SetLayerRecursive(GameObject root, int layer) {
		root.layer = layer;
		foreach (Transform child in root.transform) {
			SetLayerRecursive(child.gameObject, layer);
		}
	}
}
