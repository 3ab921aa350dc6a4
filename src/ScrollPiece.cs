using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Puzzle piece for the scroll puzzle, which is designed to be able
/// to animate towards a slot and snap into place.
/// </summary>
public class ScrollPiece : MonoBehaviour
{	
	/// <summary>
	/// The piece that this piece connects to
	/// </summary>
	public ScrollPiece m_socketsInto;
	
	/// <summary>
	/// Scaled x size of the overlap of this piece over the next piece.
	/// 
	/// <para>If this is the last piece, this parameter is ignored.</para>
	/// </summary>
	public float m_matchWidth;
	/// <summary>
	/// Scaled x size of the overlap of this piece over the next piece
	/// if that piece doesn't belong to it. When the assembly fails,
	/// the seam animates grow and shrink between half of the m_matchWidth
	/// and half of this.
	/// </summary>
	public float m_failWidth;
	
	/// <summary>
	/// Scaled x distance from the left edge of this piece to its anchor, used when laying out the
	/// assembled row.
	/// </summary>
	public float m_leftWidth;
	
	public Sprite m_innerGlow;
	public Sprite m_crescent;
	
	protected float m_startX;
	protected SpriteUV m_innerGlowUV;
	
	/// <summary>
	/// Gets or sets the calculated X position that gets the puzzle assembled,
	/// set and used internally by the ScrollPuzzle script.
	/// </summary>
	public float AssemblyX { get; set; }
	
	/// <summary>
	/// Gets a value indicating whether this <see cref="ScrollPiece"/> is still in flight.
	/// </summary>
	/// <value>
	/// <c>true</c> if this piece is in flight; otherwise, <c>false</c>.
	/// </value>
	public bool InFlight { get; private set; }
	
	/// <summary>
	/// Moves the piece into the given locking position
	/// </summary>
	public Coroutine AssembleTo(float x)
	{
		// Remembers the current x so Disassemble can return the piece here.
		m_startX = transform.position.x;
		if(m_innerGlow) {
			m_innerGlow.FadeToSpriteUV(null, 0.1f);
		}
		// The target is converted to root-local space because SailToCoroutine interpolates in root
		// space.
		return StartCoroutine(SailToCoroutine(transform.root.InverseTransformPoint(new Vector3(x, transform.position.y, transform.position.z)), 1));
	}
	
	/// <summary>
	/// Moves the piece onto its initial x location.
	/// </summary>
	public Coroutine Disassemble()
	{
		return StartCoroutine(DisassembleCoroutine());
	}
	
	/// <summary>
	/// Moves the piece to the given position in the given time
	/// using a smooth step
	/// </summary>
	public Coroutine SailTo(Vector3 position, float time)
	{
		return StartCoroutine(SailToCoroutine(position, time));
	}
	
	protected void Awake()
	{
		if(m_innerGlow) {
			m_innerGlowUV = m_innerGlow.GetSpriteUV();
		}
	}
	
	protected IEnumerator DisassembleCoroutine()
	{
		StartCoroutine(SailToCoroutine(transform.root.InverseTransformPoint(new Vector3(m_startX, transform.position.y, transform.position.z)), 1));
		// The glow fades back just before the one-second sail ends.
		yield return new WaitForSeconds(0.9f);
		if(m_innerGlow) {
			m_innerGlow.FadeToSpriteUV(m_innerGlowUV, 0.1f);
		}
	}
	
	protected IEnumerator SailToCoroutine(Vector3 endPosition, float time)
	{
		InFlight = true;
		
		Vector3 startPosition = transform.root.InverseTransformPoint(transform.position);
		// Interpolates in root space so the path still holds if the root moves during the flight.
		for(float t = 0; t < time; t += Time.deltaTime) {
			transform.position = transform.root.TransformPoint(new Vector3(
				Mathf.SmoothStep(startPosition.x, endPosition.x, t / time),
				Mathf.SmoothStep(startPosition.y, endPosition.y, t / time),
				Mathf.SmoothStep(startPosition.z, endPosition.z, t / time)));
			yield return 1;
		}
		
		// Snaps to the exact end, because the loop ends before t reaches time.
		transform.position = transform.root.TransformPoint(endPosition);
		InFlight = false;
	}
}
