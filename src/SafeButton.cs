using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Controls the Safe puzzle
/// </summary>
public class SafeButton : DWPuzzle
{
	public SafeSymbols[] m_selectors;
	public ActionQueue m_actionQueue;
	
	public AudioClip m_sfx;
	
	public StateBool m_completedVar;
	
	public override HintMode GetHintMode()
	{
		// Skipping is offered only once m_skipTime has passed.
		if(m_timePassed >= m_skipTime) {
			return HintMode.SKIP;
		}
		
		return HintMode.CANTSKIP;
	}
	
	public override HintUsageMode OnHintRequest()
	{
		if(m_timePassed >= m_skipTime) {
			Skip();
			return HintUsageMode.CONSUME;
		}
		
		// A hint is not consumed while the puzzle cannot be skipped yet.
		return HintUsageMode.FREE;
	}
	
	public override void OnHelpRequest()
	{
		if(!Subtitles.IsPlaying()) {
			Subtitles.PlaySubtitle(m_helpVoice);
		}
	}
	
	protected void OnInputDown(Vector2 pos)
	{
		AudioManager.PlaySFX(m_sfx);
		animation.Play();
	
		// The solution is checked before scrambling; a press that does not solve the safe
		// scrambles every wheel.
		if(Active) {
			// Swivel through all the selectors --- if the selector is on its goal symbol,
			// all selectors are on their goal symbols, so start complete sequence.
			if(Array.TrueForAll(m_selectors, s => s.m_symbol == s.m_goalSymbol)) {
					StartCoroutine(OnCompleted());
					return;
			}
		}
		
		// Randomize all the selectors quickly
		foreach(SafeSymbols s in m_selectors) {
			s.Randomize();
		}
	}
	
	protected void OnZoomupFinishedOpening()
	{
		// A safe that is already solved is not reactivated when the view opens again.
		if(!m_completedVar.Value) {
			Active = true;
		}
	}
	
	protected override IEnumerator OnCompleted()
	{
		yield return StartCoroutine(base.OnCompleted());
		
		m_actionQueue.MakeCritical();
		m_actionQueue.StartActionQueue();
	}
	
}
