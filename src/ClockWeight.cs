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
		// Presses within 0.1 s of the last accepted press are dropped.
		if (Time.time < m_lastTime + kRepeatLimit 
				|| !m_puzzle.Active)
			return;
		
		AudioManager.PlaySFX(m_sfx);
		
		// Only values above 12 wrap back to 0, so 12 can be reached and is distinct from 0. Below
		// 0 wraps to 11.
		int val = m_var.Value + m_adjustment;
		if (val < 0) val = 11;
		if (val > 12) val = 0;
		
		m_var.Value = val;
		
		m_lastTime = Time.time;
		
		m_puzzle.CheckCompleted();
	}
}
