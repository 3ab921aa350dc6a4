using UnityEngine;

/// <summary>
/// Base of the buttons in the world. HybridInput sends a click on the button's collider (press and
/// release on it) as OnButtonPressed, which the subclass handles; Update is its per-frame hook.
/// </summary>
public class Button3D : MonoBehaviour {
	protected virtual void Update() {
	}
}
