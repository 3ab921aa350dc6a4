using UnityEngine;

/// <summary>
/// Base of the HUD items: an item's renderer shows only while the HUD is visible.
/// </summary>
public class GameGUIItem : MonoBehaviour {
	protected virtual void Update() {
		if (renderer) {
			renderer.enabled = GameGUIManager.Visible;
		}
	}
}
