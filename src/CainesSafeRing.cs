using UnityEngine;
using System.Collections;
using System.Linq;

public class CainesSafeRing : MonoBehaviour
{
	public const float	kTurnTime = 0.15f;
	
	public bool[]			m_openings; 		// Set of openings at rotation 0, from top and clockwise.
	public int 				m_rotation;			// Rotation of the ring currently, in units.
	public CainesSafeRing[]	m_meddlesWith;		// Rings that turn with us.
	public AudioClip		m_turnSFX;
	
	public CainesSafePuzzle ParentPuzzle		{ get; set; }		// Notify parent of movement?
	
	protected bool			m_rotating;							// Check if currently rotating.
	
	/// <summary>
	/// Example: with 4 openings and rotation 1, offset 0 reads m_openings[3]. Repeat wraps negative
	/// values.
	/// </summary>
	public bool OpenAtOffset(int offset)
	{
		if (m_openings.Length == 0)
			return false;
		
		return m_openings [Mathfx.Repeat (offset - m_rotation, m_openings.Length)];
	}
	
	public Coroutine Rotate()
	{
		return StartCoroutine(RotateCoroutine());
	}
	
	protected void OnInputDown()
	{
		if (m_rotating || m_meddlesWith.Any(r => r.m_rotating))
			return;
		
		StartCoroutine(OnInputCoroutine());
	}
	
	protected IEnumerator OnInputCoroutine()
	{
		AudioManager.PlaySFX(m_turnSFX);
		// Rings that turn with this one start without being awaited. Only this ring's turn is
		// awaited before the completion check.
		foreach (CainesSafeRing r in m_meddlesWith)
			r.Rotate();
		
		yield return Rotate();
		ParentPuzzle.CheckCompleted();
	}
	
	protected IEnumerator RotateCoroutine()
	{
		// The logical rotation is updated before the spokes are withdrawn, so the next spoke
		// levels use the new rotation.
		m_rotation = (m_rotation + 1) % m_openings.Length;
		m_rotating = true;
		
		ParentPuzzle.RequestSpokeWithdrawal();
		
		// Wait until all spokes are withdrawn; a frame first, so their Update sees the new level.
		do
			yield return 1;
		while (!ParentPuzzle.SpokesWithdrawn());
		
		// ... turn to the appropriate angle.
		float oldAngle = transform.eulerAngles.z;
		float t = 0f;
		while (t < kTurnTime)
		{
			transform.eulerAngles = new Vector3(0, 0,
				oldAngle + Mathf.Lerp(0, 360f / m_openings.Length, t / kTurnTime));
			yield return 1;
			t += Time.deltaTime;
		}
		// The final angle is set exactly, so frame-time rounding does not build up over turns.
		transform.eulerAngles = new Vector3(0, 0,
			oldAngle + 360f / m_openings.Length);
		
		
		m_rotating = false;
		ParentPuzzle.RequestSpokeInsertion();
	}
}
