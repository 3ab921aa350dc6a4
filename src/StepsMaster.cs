/*
 * The puzzle completes once every bool in m_allVars is true. Skip forces them all true before
 * completing. Start activates the puzzle only if the completion flag is not already set. An empty
 * m_allVars counts as all true.
 */
using UnityEngine;
using System;

public class StepsMaster : DWPuzzle {
	public StateBool[] m_allVars;
	public StateBool m_completionBool;
	
	public void CheckCompleted() {
		if (Array.TrueForAll(m_allVars, (StateBool sb) => sb.Value)) {
			StartCoroutine(OnCompleted());
		}
	}

	public override void Skip() {
		foreach (StateBool sb in m_allVars) sb.Value = true;
		StartCoroutine(OnCompleted());
	}

	protected void Start() {
		if (m_completionBool.Value == false) {
			Active = true;
		}
	}
}
