using UnityEngine;

/// <summary>
/// Two fingers pinching scale the object between its starting scale and m_maxZoom times it.
/// </summary>
public class PinchZoom : MonoBehaviour {
	public float m_maxZoom = 2f;

	protected Vector3 m_baseScale;
	protected float m_zoom = 1f;
	protected float m_pinchStartDistance;
	protected float m_pinchStartZoom;

	protected void Awake() {
		m_baseScale = transform.localScale;
	}

	protected void Update() {
		if (Input.touchCount != 2) {
			m_pinchStartDistance = 0f;
			return;
		}
		float distance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
		if (m_pinchStartDistance <= 0f) {
			m_pinchStartDistance = distance;
			m_pinchStartZoom = m_zoom;
			return;
		}
		SetZoom(m_pinchStartZoom * distance / m_pinchStartDistance);
	}

	/// <summary>Back to the starting scale at once.</summary>
	public void ZoomOut() {
		SetZoom(1f);
	}

	protected void SetZoom(float zoom) {
		m_zoom = Mathf.Clamp(zoom, 1f, m_maxZoom);
		transform.localScale = new Vector3(m_baseScale.x * m_zoom, m_baseScale.y * m_zoom, m_baseScale.z);
	}
}
