using UnityEngine;

/// <summary>
/// Button for the safe.
/// </summary>
public class SafeSelectButton : MonoBehaviour
{
	public SafeSymbols m_selector;
	
	public AudioClip m_sfx;
	
	public int m_adjustment;
	
	protected void OnInputUp(Vector2 pos)
	{
		AudioManager.PlaySFX(m_sfx);
		// m_adjustment is counted in symbols and may be negative to scroll the other way.
		m_selector.Move(m_adjustment);
	}
}
