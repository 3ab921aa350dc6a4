/*
 * Scrolls a transform horizontally by touch or mouse drag, with momentum after release and an
 * eased scroll to a given x. OnInputDown registers the component with HybridInput as the
 * interloper, so that later drag and up events arrive through the IInputInterloper methods until
 * InputUp unregisters it. Every move clamps the world x to the range from m_minimum to m_maximum.
 */
using UnityEngine;
using System.Collections;

public class HOListTouchScroller : MonoBehaviour, IInputInterloper
{
	[SerializeField] private Transform m_scrolled;
	[SerializeField] private float m_moveThreshold;
	[SerializeField] private float m_minimum;
	[SerializeField] private float m_maximum;
	private Vector2 m_lastInputPosition;
	private Vector2 m_startInputPosition;
	private bool m_movedDuringDrag;
	private bool m_dragging;
	
	private float m_velocity = 0;

	bool IInputInterloper.InputUp (Vector2 inputPosition, GameObject hitObject) {
		m_dragging = false;
		m_velocity = inputPosition.x - m_lastInputPosition.x;
		HybridInput.RegisterInterloper(null);
		gameObject.layer = Layer.Default;
		return m_movedDuringDrag;
	}

	bool IInputInterloper.InputDown(Vector2 inputPosition, GameObject hitObject) {
		return true;
	}

	bool IInputInterloper.InputDrag(Vector2 inputPosition, GameObject hitObject) {
		MoveBy(inputPosition.x - m_lastInputPosition.x);
		// The threshold is measured from the drag start on both axes. With a threshold of 10 and a
		// start at (0,0), a point at (6,9) is about 10.8 away, so it counts as a move.
		if((m_startInputPosition-inputPosition).magnitude > m_moveThreshold)
		{
			m_movedDuringDrag = true;
		}
		m_lastInputPosition = inputPosition;
		return true;
	}

	public Coroutine ScrollToShow(Vector3 localPosition)
	{
		return StartCoroutine(MoveTo(-localPosition.x));

	}
	private void OnInputDown()
	{
		m_dragging = true;
		gameObject.layer = Layer.IgnoreRaycast;
		m_movedDuringDrag = false;
		// Records both start positions from HybridInput here because the drag deltas and the
		// threshold test are measured from them.
		HybridInput.RegisterInterloper(this);
		m_startInputPosition = HybridInput.LastInputPosition;
		m_lastInputPosition = HybridInput.LastInputPosition;
	}
	private void MoveBy(float distance)
	{
		Vector3 newPosition = m_scrolled.position;
		newPosition.x += distance;
		newPosition.x = Mathf.Clamp(newPosition.x, m_minimum, m_maximum);
		m_scrolled.position = newPosition;
	}
	private IEnumerator MoveTo(float xpos)
	{
		const float duration = 0.33f;
		
		xpos = Mathf.Clamp(xpos,m_minimum, m_maximum);
		Vector3 initial = m_scrolled.position;
		Vector3 target = new Vector3(xpos,initial.y,initial.z);
		float localTime = 0.0f;
		while (localTime < duration)
		{
			m_scrolled.position = Vector3.Lerp(initial,target,Mathfx.Sinerp(0.0f,1.0f,localTime/duration));
			yield return 1;
			localTime += Time.deltaTime;
		}
		yield break;
	}
	private void Update()
	{
		if(!m_dragging)
		{
			MoveBy(m_velocity);
			// The decay is applied per frame, not per second. A release speed of 10 gives 10, 9,
			// 8.1 and so on, about 100 units in all before clamping.
			m_velocity *= 0.9f;
		}
	}
}
