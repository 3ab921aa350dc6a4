using UnityEngine;

public class CainesSafePuzzle : DWPuzzle
{
	public CainesSafeSpoke[]	m_spokes;
	public CainesSafeRing[]		m_rings;
	
	protected int				m_withdrawalsRequested;
	
	/// <summary>
	/// Solved when every spoke sits at the last ring index, meaning it passes openings in all but
	/// the final ring.
	/// </summary>
	public void CheckCompleted()
	{
		if (System.Array.TrueForAll(
			m_spokes, 
			delegate(CainesSafeSpoke c) { return c.DesiredLevel == m_rings.Length - 1; } ))
		{
			StartCoroutine(OnCompleted());
		}
	}
	
	/// <summary>
	/// This is a counter rather than a flag, because rings that turn together each ask for
	/// withdrawal. Spokes go back in only when every ring has asked for insertion.
	/// </summary>
	public void RequestSpokeWithdrawal()
	{
		m_withdrawalsRequested++;
		
		// Set spokes to base level.
		for (int i = 0; i < m_spokes.Length; i++)
			m_spokes[i].DesiredLevel = 0;
	}
	
	public void RequestSpokeInsertion()
	{
		m_withdrawalsRequested--;
		
		// Find their best level.
		if (m_withdrawalsRequested == 0)
			FindSpokeLevels();
		else if (m_withdrawalsRequested < 0)
			Debug.Log("Less than 0 withdrawals active");
	}
	
	// Returns true if all the spokes are withdrawn.
	public bool SpokesWithdrawn()
	{
		return System.Array.TrueForAll(
			m_spokes,
			delegate(CainesSafeSpoke c) { return !c.Moving; });
	}
	
	protected void Start()
	{
		// Establish communication.
		foreach (CainesSafeRing r in m_rings)
			r.ParentPuzzle = this;
	}
	
	protected void OnZoomupBeganOpening()
	{
		Active = true;
		FindSpokeLevels();
		InstantlySinkSpokes();
	}
	
	// Iterates through the rings and finds a level for each of the spokes.
	protected void FindSpokeLevels()
	{
		for (int s = 0; s < m_spokes.Length; s++)
		{
			for (int r = 0; r < m_rings.Length; r++)
			{
				if (!m_rings[r].OpenAtOffset(m_spokes[s].m_ringPosition))
				{
					m_spokes[s].DesiredLevel = r;
					break;
				}
			}
		}
	}
	
	protected void InstantlySinkSpokes()
	{
		for (int i = 0; i < m_spokes.Length; i++)
			m_spokes[i].JumpToDesiredLevel();
	}
}
