/*
 * Clickable weight that shifts an hour variable by a fixed step and then asks the puzzle to check
 * for completion.
 */
using UnityEngine;

public class ClockWeight : MonoBehaviour
{
	public const float 	kRepeatLimit = 0.1f;
	
	public AudioClip	m_sfx;
	public StateInt		m_var;
	public int			m_adjustment;
	public ClockPuzzle	m_puzzle;
	
	protected float		m_lastTime;
	
	protected void OnInputDown()
	{
		// Presses less than 0.1 seconds apart, and presses while the puzzle is inactive, are
		// ignored.
		if (Time.time < m_lastTime + kRepeatLimit 
				|| !m_puzzle.Active)
			return;
		
		AudioManager.PlaySFX(m_sfx);
		
		// The hours run 0 to 11: above 11 wraps to 0, below 0 wraps to 11.
		int val = m_var.Value + m_adjustment;
		if (val < 0) val = 11;
		if (val > 11) val = 0;
		
		m_var.Value = val;
		
		m_lastTime = Time.time;
		
		m_puzzle.CheckCompleted();
	}
}
