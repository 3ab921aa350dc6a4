using UnityEngine;
using System.Collections;

public class ChestPiece : MonoBehaviour
{
	public const float			kTurnTime = 0.2f;
	
	public int		 			m_rotation;		// Current rotation, measured in 90-degree turns, clockwise.
	public StateBool	 		m_brokenUnlessVar;	// If this is a broken piece.
	public ChestPiece[]			m_meddlesWith;	// Pieces we turn to anytime we turn.
	public GameObject			m_glow;
	public AudioClip			m_turnSFX;		// Noise to make when rotating.
	
	public ChestMaster			ParentPuzzle	{ get; set; }	// Telephone home when we turn so we can check
																// win conditions.

	protected bool				m_rotating;						// Only one turning frame at a time.
	
	/// <summary>
	/// Solved at rotation 0. A broken piece also needs its variable to be true.
	/// </summary>
	public bool InGoalState()
	{
		return m_rotation == 0 && (!m_brokenUnlessVar || m_brokenUnlessVar.Value);
	}
	
	public void Rotate()
	{
		StartCoroutine(RotateCoroutine());
	}
	
	protected void Start()
	{
		CheckGlow();
	}
	
	protected void OnInputDown()
	{
		// Prereqs: this piece and every piece it turns are still.
		if ((m_brokenUnlessVar && !m_brokenUnlessVar.Value) || m_rotating
			|| System.Array.Exists(m_meddlesWith, delegate(ChestPiece p) { return p.m_rotating; }))
			return;
		
		// Play SFX.
		AudioManager.PlaySFX(m_turnSFX);
		
		// Rotate.
		Rotate();
		foreach (ChestPiece p in m_meddlesWith)
			p.Rotate();
		
		// The check runs right after the rotation counters change, before any turn animation ends.
		ParentPuzzle.CheckCompleted();
	}
	
	protected void CheckGlow()
	{
		m_glow.SetActiveRecursively(InGoalState());
	}
	
	protected IEnumerator RotateCoroutine()
	{
		// Rotation counts 90-degree steps modulo 4. The angle is added to the current one, so
		// visual drift is never corrected.
		m_rotation = (m_rotation + 1) % 4;
		m_rotating = true;
		
		// Start turning.
		float oldAngle = transform.eulerAngles.z;
		float t = 0f;
		while (t < kTurnTime)
		{
			transform.eulerAngles = new Vector3(0, 0,
				oldAngle + Mathf.Lerp(0, 90, t / kTurnTime));
			yield return 1;
			t += Time.deltaTime;
		}
		transform.eulerAngles = new Vector3(0, 0,
				oldAngle + 90);
		
		CheckGlow();
		m_rotating = false;
	}
}
