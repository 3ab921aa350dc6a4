using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Puzzle : MonoBehaviour {
	public static Puzzle m_activePuzzle;

	public ActionQueue m_actionQueueOnCompleted;

	protected float m_skipTime;

	protected float m_timePassed;

	public bool Active { get; set; }

	public virtual bool HelpAvailable { get; set; }

	public virtual void Cheat() {
	}

	public float GetHintFillFactor() {
		return default(float);
	}

	public virtual HintMode GetHintMode() {
		return default(HintMode);
	}

	protected virtual IEnumerator OnCompleted() {
		yield break;
	}

	protected virtual void OnDisable() {
	}

	public virtual void OnHelpRequest() {
	}

	public virtual HintUsageMode OnHintRequest() {
		return default(HintUsageMode);
	}

	public virtual void Skip() {
	}

	protected virtual void Update() {
	}
}
