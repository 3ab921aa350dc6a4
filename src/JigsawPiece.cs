/*
 * One jigsaw piece, hidden and unclickable until Placed is set. After that it can be dragged, and
 * if released near m_goalPoint it snaps there and locks. Timestamp records the last grab or
 * placement, and the parent puzzle's SortPieces runs after placing and after each drag. Separate z
 * values are used for locked, loose and grabbed pieces.
 */
using UnityEngine;

public class JigsawPiece : MonoBehaviour
{
    public InventoryItem m_item;
    public StateInt m_itemConsumedCountVar;
    public JigsawPuzzle ParentPuzzle { get; set; }
    public Vector2 m_goalPoint;
    public float Timestamp { get; private set; }

    public bool Placed
    {
        get { return m_placed; }
        set
        {
            m_placed = value;
            if (m_placed)
            {
                // Placing moves the piece to the loose z and makes it visible and clickable.
                transform.position = new Vector3(transform.position.x, transform.position.y, m_loosePieceZ);
                Layer.SetLayerRecursive(gameObject, Layer.Default);
                foreach (Renderer ren in this.GetComponentsInChildren<Renderer>())
                {
                    ren.enabled = true;
                }

                // Keep track of when the piece has been placed
                Timestamp = Time.time;

                ParentPuzzle.SortPieces();
            }
            else
            {
                // Un-placing hides every child renderer and takes the piece out of raycasts.
                Layer.SetLayerRecursive(gameObject, Layer.IgnoreRaycast);
                foreach (Renderer ren in this.GetComponentsInChildren<Renderer>())
                {
                    ren.enabled = false;
                }
            }
        }
    }

    public bool Locked
    {
        get { return m_locked; }
        set
        {
            // Locking takes the piece out of raycasts so it can't be grabbed again; unlocking
            // doesn't restore the layer.
            if (value)
            {
                Layer.SetLayerRecursive(gameObject, Layer.IgnoreRaycast);
            }
            m_locked = value;
        }
    }

    public void OnInputDown(Vector2 position)
    {
        // A grab brings the piece to the active z and refreshes Timestamp.
        transform.position = new Vector3(transform.position.x, transform.position.y, m_activePieceZ);
        Timestamp = Time.time;
    }
    
    public void OnDragEnded()
    {
        // Locked pieces skip the snap test, but the sort runs either way.
        if (!Locked)
        {
            CheckProximity();
        }
        ParentPuzzle.SortPieces();
    }
    
    //lets users define a "goal point" for our little pieces to snap to
    //adding it to the inspector menu exposes functionality in the editor
    [ContextMenu("Anchor Goal Here")]
    public void SetGoalAtCurrent()
    {
        m_goalPoint = new Vector2(transform.position.x, transform.position.y);
    }
    
    public void CheckProximity()
    {
        // The piece snaps when it is within 24 units of the goal in x and y. For example, released
        // at (110, 200) with the goal at (100, 190), it is about 14.1 away and locks.
        if ((m_goalPoint - new Vector2(transform.position.x, transform.position.y)).magnitude < m_threshold)
        {
            AudioManager.PlaySFX(ParentPuzzle.m_correctPlacementSFX);
            Locked = true;
            MoveToGoalPoint();
            // Runs after locking and snapping to the goal at the locked z.
            ParentPuzzle.CheckCompleted();
        }
    }
    
    public void MoveToGoalPoint()
    {
        transform.position = new Vector3(m_goalPoint.x, m_goalPoint.y, m_lockedPieceZ);
    }

	public float m_lockedPieceZ = -10;
	public float m_loosePieceZ = -50;
	public float m_activePieceZ = -100;
	protected float m_threshold = 24;
	protected bool m_placed; // Whether the piece has been picked up from the jigsaw piece box
	protected bool m_locked; // Whether the piece is locked into place
}
