/*
 * Spoke that slides each frame toward the local position of its current level, reports whether it
 * is still travelling, and glows while resting at its last level.
 */
using UnityEngine;

public class CainesSafeSpoke : MonoBehaviour
{
	public const float	kMoveSpeed		= 600f;
	
	public int				m_ringPosition;						// Ring slot this occupies.
	public Vector3[]		m_levels;							// Positions of levels in units
	public Renderer			m_glow;
		
	public bool				Moving			{ get; private set; }
			
	public int				DesiredLevel	{ get; set; }
	
	public void JumpToDesiredLevel()
	{
		transform.localPosition = m_levels[DesiredLevel];
	}
	
	protected void Update()
	{
		// Check if still moving.
		float t = kMoveSpeed * Time.deltaTime;
		// Squaring the frame step lets it be compared with sqrMagnitude: at 60 fps the step is 10
		// units, so Moving clears once the spoke is within 10 units.
		t *= t;
		if ((m_levels[DesiredLevel] - transform.localPosition).sqrMagnitude <= t)
			Moving = false;
		else
			Moving = true;
			
		// Interp to desired level.
		transform.localPosition = Vector3.MoveTowards(transform.localPosition,
			m_levels[DesiredLevel],
			kMoveSpeed * Time.deltaTime);
		
		// Activate or deactivate glow.
		if (DesiredLevel == m_levels.Length - 1 && !Moving)
			m_glow.enabled = true;
		else
			m_glow.enabled = false;
	}
	
	[ContextMenu("Add position as next level")]
	protected void AddPositionAsLevel()
	{
		// Editor context-menu helper that appends the current local position as a new last level.
		Vector3[] newLevels = new Vector3[m_levels.Length + 1];
		System.Array.Copy(m_levels, newLevels, m_levels.Length);
		newLevels[newLevels.Length - 1] = transform.localPosition;
		m_levels = newLevels;
	}
}
