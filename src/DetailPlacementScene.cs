using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class DetailPlacementScene {
	public static bool InDetailPlacementScene() {
		return default(bool);
	}

	public static void PlaceAllDetails() {
	}
}
