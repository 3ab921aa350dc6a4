/*
 * Slider confined to the segment between its in and out positions. While it is dragged, Update
 * projects the input onto the segment. On release, Drop snaps it to the nearer end, records IN or
 * OUT, and notifies the puzzle. When not dragged, it moves toward its desired position at
 * kMoveSpeed. Center sends it to the midpoint that Start computes and marks it CENTER.
 */
using UnityEngine;


public class StarsignSlider : MonoBehaviour {
	public const float kMoveSpeed = 600.0f; // world units per second
	
	public Vector3 m_inPosition;
	public Vector3 m_outPosition;
	public StarsignPosition[] m_goalPositions;
	
	public StarsignPuzzle ParentPuzzle { get; set; }
	
	protected bool m_dragged = false;
	protected Vector3 m_centerPosition;
	protected Vector3 m_desiredPosition;
	protected StarsignPosition m_position;
	
	public void Center() {
		m_position = StarsignPosition.CENTER;
		m_desiredPosition = m_centerPosition;
		m_dragged = false;
	}
	
	public bool InGoalPosition(int level) {
		// m_goalPositions is indexed by level, so it needs one entry per puzzle level.
		return m_position == m_goalPositions[level];
	}

	protected void Start() {
		m_centerPosition = (m_inPosition + m_outPosition) / 2.0f;
		m_desiredPosition = m_centerPosition;
	}

    protected void OnInputDown() {
		m_dragged = true;
		// The puzzle's blocker stays enabled for the whole drag and is turned off again in Drop.
		ParentPuzzle.m_blocker.gameObject.active = true;
	}
	
	protected void Update() {
		if (m_dragged) {
			if (HybridInput.Dragging == false) {
				m_dragged = false;
				Drop();
			} else {
				Vector3 slideVec = m_outPosition - m_inPosition;
				// The input's x and y are combined with the in-position's z, so the projection
				// stays in the slider's plane.
				Vector3 touchRelativeToIn = new Vector3(HybridInput.LastInputPosition.x, HybridInput.LastInputPosition.y, m_inPosition.z) - m_inPosition;
				// dot is the distance from the in-position along the slide direction. With in
				// (0,0), out (100,0) and input (130,20), dot is 130, so the slider clamps to out.
				// With input (40,20), it projects to (40,0).
				float dot = Vector3.Dot(touchRelativeToIn, slideVec.normalized);
				if (dot <= 0) {
					transform.position = m_inPosition;
				} else if (dot >= slideVec.magnitude) {
					transform.position = m_outPosition;
				} else {
					transform.position = (Vector3.Project(touchRelativeToIn, slideVec)) + m_inPosition;
				}
			}
		} else {
			transform.position = Vector3.MoveTowards(transform.position, m_desiredPosition, kMoveSpeed * Time.deltaTime);
		}
	}
	
	protected void Drop() {
		ParentPuzzle.m_blocker.gameObject.active = false;
		// Squared distances are compared; an exact tie goes to OUT.
		if ((transform.position - m_inPosition).sqrMagnitude < (transform.position - m_outPosition).sqrMagnitude) {
			m_desiredPosition = m_inPosition;
			m_position = StarsignPosition.IN;
		} else {
			m_desiredPosition = m_outPosition;
			m_position = StarsignPosition.OUT;
		}
		ParentPuzzle.CheckCompleted();
	}
}
