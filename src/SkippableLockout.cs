/*
 * Counts overlapping lockouts on one static instance. Each Add puts the instance on the Default
 * layer, and the first Add tells watchers to enable. The Subtract that brings the count to zero
 * returns it to IgnoreRaycast, records the time and tells watchers to disable.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkippableLockout : MonoBehaviour {
	/// <summary>
	/// Static, so watchers can register without an instance, and the set ignores duplicates.
	/// </summary>
	private static HashSet<ILockoutWatcher> m_watchers = new HashSet<ILockoutWatcher>();
	private static SkippableLockout m_instance;
	private int m_count;
	public static float LastLockoutEndTime { get; private set; }

	public static void Add()
	{
		m_instance.m_count++;
		Layer.SetLayerRecursive(m_instance.gameObject, Layer.Default);
		if( m_instance.m_count == 1 )
		{
			foreach(var watcher in m_watchers)
			{
				watcher.OnLockoutEnable();
			}
		}
	}
	
	public static void Subtract()
	{
		if (!m_instance)
			return;
		
		m_instance.m_count--;
		// So Add, Add, Subtract keeps the lockout active, and a second Subtract ends it.
		if(m_instance.m_count == 0 )
		{
			Layer.SetLayerRecursive(m_instance.gameObject, Layer.IgnoreRaycast);
			LastLockoutEndTime = Time.time;
			foreach(var watcher in m_watchers)
			{
				watcher.OnLockoutDisable();
			}
		}
		if(m_instance.m_count < 0 )
		{
			Debug.LogWarning("Skippable Lockout count dropped below 0");
		}
	}
	
	public static bool Active()
	{
		return m_instance.m_count > 0;
	}

	public static void RegisterWatcher(ILockoutWatcher watcher)
	{
		m_watchers.Add(watcher);
	}

	public static void DeregisterWatcher(ILockoutWatcher watcher)
	{
		m_watchers.Remove(watcher);
	}

	private void Awake()
	{
		if( m_instance != null )
		{
			Debug.LogWarning("Multiple Skippable Lockouts trying to set up");
		}
		else
		{
			m_instance = this;
		}
	}

}
