using UnityEngine;

/// <summary>
/// Lets the pointer drag the object: from a press on it until the release, the object keeps the
/// offset it had from the pointer at the press, clamped to m_clampTo (world x, y of its position;
/// its depth stays). On the release it sends OnDragEnded to its own object.
/// </summary>
public class Draggable : MonoBehaviour {
	public Rect m_clampTo = new Rect(-512f, -384f, 1024f, 768f);

	protected bool m_dragging;
	protected Vector2 m_offset;

	protected void OnInputDown(Vector2 position) {
		m_dragging = true;
		m_offset = (Vector2)transform.position - position;
	}

	/// <summary>Late, so it follows the input of this frame, whichever script ran first.</summary>
	protected void LateUpdate() {
		if (!m_dragging) {
			return;
		}
		Vector2 target = HybridInput.LastInputPosition + m_offset;
		transform.position = new Vector3(
			Mathf.Clamp(target.x, m_clampTo.xMin, m_clampTo.xMax),
			Mathf.Clamp(target.y, m_clampTo.yMin, m_clampTo.yMax),
			transform.position.z);
		if (!HybridInput.Dragging) {
			m_dragging = false;
			SendMessage("OnDragEnded", null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
