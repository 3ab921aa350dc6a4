// Y
// ^
// |
// +->X

using UnityEngine;
using System.Collections;


/// <summary>
/// Grid coordinates are cell indices in the puzzle's local space, with (0,0) at the local origin
/// and Y growing upward.
/// </summary>
public class TrafficGrid : DWPuzzle {
	public int m_cellsX;
	public int m_cellsY;
	public float m_cellSize;
	public Transform m_oppositeCorner;
	public TrafficCar[] m_cars;
	public StateBool m_completedVar;
	public Collider m_blockerBlocker;
	
	protected void Start() {
		foreach (TrafficCar car in m_cars) {
			car.ParentPuzzle = this;
		}
	}

	protected void OnZoomupBeganOpening() {
		// An already-solved puzzle hides its whole hierarchy instead of becoming active.
		if (!m_completedVar.Value) {
			Active = true;
		} else {
			gameObject.SetActiveRecursively(false);
		}
	}
	
	public void Completed() {
		StartCoroutine(OnCompleted());
	}
	
	public Rect GetDragLimits(TrafficCar dragCar) {
		// +1 goes right, +1 row goes up
		
		int x1 = dragCar.m_gridX;
		int x2 = dragCar.m_gridX; // exclusive
		int y1 = dragCar.m_gridY;
		int y2 = dragCar.m_gridY; // exclusive
		
		if (dragCar.m_isHorizontal) {
			// x1 walks left while the next cell is on the grid and free. x2 grows while the cell
			// just past the car's far end is free. The result is the range of positions the car's
			// origin cell can take.
			for (; IsOnGrid(x1 - 1, y1) && !IsSquareOccupied(x1 - 1, y1, dragCar); x1--);
			// Example: a car of length 2 at x=1 on an empty row 6 cells wide gets x1=0 and x2=4.
			// At x2=4 it covers cells 4 and 5, and the loop stops because cell 6 is off the grid.
			for (; IsOnGrid(x2 + dragCar.m_length, y1) && !IsSquareOccupied(x2 + dragCar.m_length, y1, dragCar); x2++);
		} else {
			for (; IsOnGrid(x2, y1 - 1) && !IsSquareOccupied(x1, y1 - 1, dragCar); y1--);
			for (; IsOnGrid(x2, y2 + dragCar.m_length) && !IsSquareOccupied(x1, y2 + dragCar.m_length, dragCar); y2++);
		}
		
		Vector3 corner1 = GridToWorld(x1, y1);
		Vector3 corner2 = GridToWorld(x2, y2);
		// The rectangle spans from the centre of cell (x1,y1) to the centre of cell (x2,y2) in
		// world space.
		return new Rect(corner1.x, corner1.y, corner2.x - corner1.x, corner2.y - corner1.y);
	}

	public bool IsSquareOccupied(int x, int y, TrafficCar exclude) {
		foreach (TrafficCar car in m_cars) {
			if (car == exclude) continue;
			if (car.m_isHorizontal) {
				// A horizontal car covers cells gridX through gridX+length-1 on its row; vertical
				// cars follow the same rule along the column.
				if (y == car.m_gridY && car.m_gridX <= x && car.m_gridX + car.m_length > x) {
					return true;
				}
			} else {
				if (x == car.m_gridX && car.m_gridY <= y && car.m_gridY + car.m_length > y) {
					return true;
				}
			}
		}
		return false;
	}
	
	public bool IsOnGrid(int x, int y) {
		return x >= 0 && x < m_cellsX && y >= 0 && y < m_cellsY;
	}
	
	public Vector3 GridToWorld(int x, int y) {
		return transform.TransformPoint(new Vector3((x + 0.5f) * m_cellSize, (y + 0.5f) * m_cellSize, 0));
	}
	
	public void CheckCompleted() {
		foreach (TrafficCar car in m_cars) {
			if (car.m_isBlocker) continue;
			if (car.m_isHorizontal) {
				// Example: a car at gridX 4 with length 3 gives 7, which keeps the puzzle
				// unsolved. It completes only when every non-blocker car ends before index 7.
				if (car.m_gridX + car.m_length >= 7) return;
			} else {
				if (car.m_gridY + car.m_length >= 7) return;
			}
		}
		
		Completed();
	}

	[ContextMenu("Arrange Pieces")]
	public void ArrangePieces() {
		// The cell size is derived from the opposite corner's local x divided by the cell count.
		// For example, a corner at x 600 with 6 cells gives a cell size of 100.
		m_cellSize = m_oppositeCorner.transform.localPosition.x / m_cellsX;
		foreach (TrafficCar car in m_cars) {
			Vector3 carLocalPos = car.transform.localPosition;
			// Continuing the example, a car at local (250,130) floors to cell (2,1) and is
			// recentred at (250,150), keeping its z.
			int x = Mathf.FloorToInt(carLocalPos.x / m_cellSize);
			int y = Mathf.FloorToInt(carLocalPos.y / m_cellSize);
			car.m_gridX = x;
			car.m_gridY = y;
			car.transform.localPosition = new Vector3((x + 0.5f) * m_cellSize, (y + 0.5f) * m_cellSize, carLocalPos.z);
		}
	}
	
	protected override IEnumerator OnCompleted() {
		// The hierarchy is hidden only after the base completion sequence finishes.
		yield return StartCoroutine(base.OnCompleted());
		gameObject.SetActiveRecursively(false);
	}
}
