using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameGUIItem : MonoBehaviour {
	protected virtual void Update() {
	}
}
