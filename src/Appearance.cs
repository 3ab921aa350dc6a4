using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Appearance : MonoBehaviour {
	public static float CrossfadeTime { get; set; }

	public AppearanceState CurrentAppearance() {
		return default(AppearanceState);
	}
}
