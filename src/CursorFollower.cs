using UnityEngine;

/// <summary>
/// Shows a sprite at the pointer (the selected inventory item) and follows it while active. It is
/// on the ignore layer, so the pointer never hits it.
/// </summary>
[RequireComponent(typeof(Sprite))]
public class CursorFollower : MonoBehaviour {
	protected void Awake() {
		Layer.SetLayerRecursive(gameObject, Layer.GetIgnore(gameObject));
	}

	public void SetSpriteUV(SpriteUV uv) {
		GetComponent<Sprite>().SetSpriteUV(uv);
	}

	/// <summary>Moves to the pointer's last world position at once, keeping its depth.</summary>
	public void UpdatePosition() {
		Vector2 pointer = HybridInput.LastInputPosition;
		transform.position = new Vector3(pointer.x, pointer.y, transform.position.z);
	}

	protected void Update() {
		UpdatePosition();
	}
}
