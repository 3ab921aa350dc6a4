/*
 * Points the fish at m_target and, when the action waits, yields until the fish reaches it.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("")]
public class FishControlAction : Action
{
	public Vector2 m_target;
	public SwimmingFish m_fish;

	public override string ActionName
	{
		get {return "Fish Control";}
	}

	protected override IEnumerator _StartAction()
	{
		m_fish.OverrideTarget(m_target);
		if(Waits)
		{
			yield return m_fish.WaitOnReachTarget();
		}
	}
}
