using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AppearanceState {
	public bool visible;
}
