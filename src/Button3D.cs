using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Button3D : MonoBehaviour {
	protected virtual void Update() {
	}
}
