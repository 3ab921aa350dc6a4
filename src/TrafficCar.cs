/*
 * A piece in the sliding-car grid. On press, it sets its Draggable's clamp rectangle to the free
 * run the grid computes for it and enables the grid's blocker collider. On drag end, the grid
 * snaps every piece back to cells, the blocker is disabled, and completion is checked.
 */
using UnityEngine;

public class TrafficCar : MonoBehaviour {
	public bool m_isHorizontal;
	public int m_gridX;
	public int m_gridY;
	public int m_length;
	public bool m_isBlocker;
	
	public TrafficGrid ParentPuzzle { get; set; }

    protected void OnInputDown() {
	    GetComponent<Draggable>().m_clampTo = ParentPuzzle.GetDragLimits(this);
		ParentPuzzle.m_blockerBlocker.gameObject.active = true;
	}
	
	protected void OnDragEnded() {
		ParentPuzzle.ArrangePieces();
		ParentPuzzle.m_blockerBlocker.gameObject.active = false;
		ParentPuzzle.CheckCompleted();
	}
}
