/*
 * Shows its renderer and hides the cursor while a skippable lockout is active, getting enable and
 * disable calls by registering with SkippableLockout between Awake and OnDestroy.
 */
using UnityEngine;

public class LockoutIndicator : MonoBehaviour, ILockoutWatcher
{
	protected bool m_showing = false;

	protected void Awake()
	{
		SkippableLockout.RegisterWatcher(this);
	}

	protected void OnDestroy()
	{
		SkippableLockout.DeregisterWatcher(this);
	}

	public void OnLockoutEnable()
	{
		Show();
	}

	public void OnLockoutDisable()
	{
		Hide();
	}
	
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
