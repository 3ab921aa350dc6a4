using UnityEngine;
using System;
using System.Collections;

[AddComponentMenu("Scripts/CouplingPuzzle")]
public class CouplingPuzzle : MonoBehaviour
{
	public CouplingTarget[] m_targets;
	
	public CouplingGun m_gun;
	
	public ActionQueue m_onCompleted;
	
	public void FireGunAt(CouplingTarget target)
	{
		StartCoroutine(GunCoroutine(target));
	}
	
	protected void Start()
	{
		foreach (CouplingTarget ct in m_targets)
		{
			ct.ParentPuzzle = this;
		}
	}
	
	/// <summary>
	/// Waits for the gun to settle on its last target with input frozen, then fires at the clicked
	/// target unless an earlier click has already shot it off.
	/// </summary>
	protected IEnumerator GunCoroutine(CouplingTarget target)
	{
		// Held until the shot lands so a skip cannot cut in mid-shot.
		SkippableLockout.Add();
		m_gun.IgnoreInput = true;
		while (m_gun.Seeking)
		{
			yield return 0;
		}
		
		Boolean fire = !target.ShotOff;
		if (fire)
		{
			m_gun.Fire();
			target.ShotOff = true;
		}
		
		m_gun.IgnoreInput = false;
		SkippableLockout.Subtract();
		
		if (fire)
			CheckCompleted();
	}
	
	protected void CheckCompleted()
	{
		if (Array.TrueForAll(m_targets, delegate(CouplingTarget target) { return target.ShotOff; }))
		{
			m_onCompleted.MakeCritical();
			m_onCompleted.StartActionQueue();
		}
	}
}
