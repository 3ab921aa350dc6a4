using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActionQueue : MonoBehaviour {
	public bool RequiresCritical { get; set; }

	public void MakeCritical() {
	}

	public Coroutine StartActionQueue() {
		return default(Coroutine);
	}
}
