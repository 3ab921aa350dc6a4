/*
 * Turns the cogs for m_duration seconds by adding m_cogSpeed times the frame time to a running
 * angle each frame. A skip after play has begun ends the loop early.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("")]
public class CogTurnAction : Action
{
	public CogMaster m_cogMaster;
	public float m_cogSpeed;
	public float m_duration;

	public override string ActionName
	{
		get {return "Turn Cogs";}
	}

	protected override IEnumerator _StartAction()
	{
		float time = 0;
		float angle = 0;
		while(!m_skipping && time < m_duration)
		{
			angle += m_cogSpeed*Time.deltaTime;
			m_cogMaster.SetRotation(angle);
			time += Time.deltaTime;
			yield return 1;
		}
	}

	public override void SkipPostPlay()
	{
		m_skipping = true;
	}
}
