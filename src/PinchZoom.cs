using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PinchZoom : MonoBehaviour {
	public void ZoomOut() {
	}
}
