/*
 * Quits the application when an OnInputDown message reaches this object, which needs a Collider.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class ClickToQuit : MonoBehaviour {
	void OnInputDown (Vector2 position) {
		Debug.Log ("Quitting...");
		Application.Quit();
	}
}
