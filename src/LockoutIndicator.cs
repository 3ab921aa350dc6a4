using UnityEngine;

public class LockoutIndicator : MonoBehaviour
{
	protected bool m_showing = false;
	
	/// <summary>
	/// Guarded so the cursor is toggled once per show or hide, not per call.
	/// </summary>
	protected void Show()
	{
		if (m_showing)
			return;
		
		m_showing = true;
		Screen.showCursor = false;
		renderer.enabled = true;
	}

	protected void Hide()
	{
		if (!m_showing)
			return;
		
		m_showing = false;
		Screen.showCursor = true;
		renderer.enabled = false;
	}
}
