/*
 * Makes a random present peg glow every kGlowInterval seconds until m_duration seconds of game
 * time pass or a post-play skip sets m_skipping.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("")]
public class PegLightBlinkAction : Action
{
	public PegAndBaseMaster m_pegMaster;
	public float m_duration;
	public const float kGlowInterval = 0.35f;

	public override string ActionName
	{
		get {return "Peg Light Blink";}
	}

	protected override IEnumerator _StartAction()
	{
		float startTime = Time.time;
		Peg[] pegs = m_pegMaster.PresentPegArray();
		while(!m_skipping && Time.time < startTime+m_duration)
		{
			// The int overload of Random.Range excludes its upper bound, so the index runs from 0
			// to pegs.Length minus 1.
			pegs[Random.Range(0, pegs.Length)].Glow();
			yield return new WaitForSeconds(kGlowInterval);
		}
	}

	public override void SkipPostPlay()
	{
		m_skipping = true;
	}
}
