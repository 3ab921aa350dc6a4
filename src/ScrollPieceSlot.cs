using UnityEngine;

/// <summary>
/// Represents a slot on the board that holds a piece and supports swapping
/// pieces (from slot A to slot B and likewise).
/// </summary>
public class ScrollPieceSlot : MonoBehaviour
{
	public const float kSailTime = 0.5f;
	
	public ScrollPuzzle m_puzzle;
	
	public ScrollPiece m_pieceHeld;

	public AudioClip[] m_swapSounds;
	
	protected SpriteUV m_spriteUV;
	
	/// <summary>
	/// Static, so one drag is shared by every slot: the source slot is set on press and the target
	/// slot reads it on release.
	/// </summary>
	protected static ScrollPiece m_dragged;
	protected static ScrollPieceSlot m_dragSource;
	
	public void FadeIn()
	{
		GetComponent<Sprite>().FadeToSpriteUV(m_spriteUV, 0.3f);
	}
	
	public void FadeOut()
	{
		GetComponent<Sprite>().FadeToSpriteUV(null, 0.3f);
	}
	
	protected void Awake()
	{
		m_spriteUV = GetComponent<Sprite>().GetSpriteUV();
	}
	
	protected void OnInputDown()
	{
		m_dragged = m_pieceHeld;
		m_dragSource = this;
	}
	
	protected void Update()
	{
		// If dragging, pick up the piece onto the screen
		if(m_dragSource == this) {
			
			if(HybridInput.Dragging) {
				// z = -50 keeps the dragged piece in front of the other pieces.
				m_dragged.transform.position = new Vector3(HybridInput.LastInputPosition.x, HybridInput.LastInputPosition.y, -50f);
			
			// Sail back into this slot
			} else {
				// When the drag ends, the source slot sails the piece back; this also runs after a
				// swap if the drop slot had not yet cleared the drag state.
				AudioManager.PlaySFX(m_swapSounds);
				m_dragged.SailTo(transform.root.InverseTransformPoint(new Vector3(transform.position.x, transform.position.y, -5f)), kSailTime);
				m_dragged = null;
				m_dragSource = null;
			}
		}
	}
	
	protected void OnInputUp()
	{
		// A drop on the piece's own slot does nothing here; the source slot's Update sails it
		// back.
		if(m_dragged != null && m_dragged != m_pieceHeld) {
			AudioManager.PlaySFX(m_swapSounds);
			
			// Animate both swapping pieces towards each other
			m_dragged.SailTo(transform.root.InverseTransformPoint(new Vector3(transform.position.x, transform.position.y, -5f)), kSailTime);
			m_pieceHeld.SailTo(transform.root.InverseTransformPoint(new Vector3(m_dragSource.transform.position.x, m_dragSource.transform.position.y, -5f)), kSailTime);
			
			// Bookkeeping
			m_puzzle.Swap(m_dragged, m_pieceHeld);
			
			ScrollPiece temp = m_pieceHeld;
			m_pieceHeld = m_dragged;
			m_dragSource.m_pieceHeld = temp;
			
			m_dragged = null;
			m_dragSource = null;
		}
	}
}
