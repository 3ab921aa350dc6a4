/*
 * Path-tracing puzzle over a chain of linked buttons. The first tap must be on an end of the
 * chain, and every later tap must be on a neighbour of the last one lit. Completion unlights the
 * buttons after the base sequence. The puzzle is active only in the URN meta-state.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;


public class UrnPuzzle : DWPuzzle {
	public UrnButton[] m_buttons;
	public AudioClip m_failSFX;

	public UrnButton LastMove { get; set; }

	public bool IsValidMove(UrnButton b) {
		if (LastMove) {
			return LastMove.m_prev == b || LastMove.m_next == b;
		} else { // first move
			// Only a chain end qualifies: exactly one link is set. If both links are null they are
			// equal, so an unlinked button is rejected.
			return (!b.m_prev || !b.m_next) && b.m_prev != b.m_next;
		}
	}

	public void Fail() {
		foreach (UrnButton b in m_buttons) {
			b.Lit = false;
		}
		LastMove = null;
		AudioManager.PlaySFX(m_failSFX);
	}

	public void CheckCompleted() {
		// Buttons with no links at all are ignored, so completion needs every linked button lit.
		if (Array.TrueForAll(m_buttons, (UrnButton b) => b.Lit || (!b.m_next && !b.m_prev))) {
			StartCoroutine(OnCompleted());
		}
	}

	protected override IEnumerator OnCompleted() {
		yield return StartCoroutine(base.OnCompleted());
		foreach (UrnButton b in m_buttons) {
			b.Lit = false;
		}
	}

	protected void OnMetaStateChange(MetaState meta) {
		Active = (meta.State == (int)MetaStateModes.URN);
	}

	protected void Start() {
		foreach (UrnButton b in m_buttons) {
			b.ParentPuzzle = this;
		}
	}
	
	[ContextMenu("Sort and Link Buttons")]
	protected void SortAndLink() {
		// Editor helper: buttons are ordered by English.NaturalCompareTo on their names, then each
		// is linked to its neighbours in that order.
		Array.Sort(m_buttons, (UrnButton a, UrnButton b) => English.NaturalCompareTo(a.name, b.name));
		for (int i = 0; i < m_buttons.Length; i++) {
			if (i > 0) m_buttons[i].m_prev = m_buttons[i-1];
			if (i < m_buttons.Length - 1) m_buttons[i].m_next = m_buttons[i+1];
		}
	}
}
