using UnityEngine;
using System.Collections;

/// <summary>
/// Base of every puzzle. An active puzzle is the active puzzle, the hint user and the help
/// button's puzzle; its own skip meter fills while it is active, and once full a hint skips it.
/// </summary>
public class Puzzle : MonoBehaviour, IHintUser {
	public static Puzzle m_activePuzzle;

	public ActionQueue m_actionQueueOnCompleted;

	/// <summary>
	/// Seconds of activity after which the puzzle can be skipped.
	/// </summary>
	public float m_skipTime;

	protected float m_timePassed;

	private bool m_active;

	public bool Active {
		get { return m_active; }
		set {
			m_active = value;
			if (value) {
				m_activePuzzle = this;
				HintStatus.RegisteredHintUser = this;
				PuzzleHelp.RegisteredPuzzle = this;
			} else {
				Unregister();
			}
		}
	}

	public virtual bool HelpAvailable {
		get { return false; }
	}

	/// <summary>
	/// Fills the skip meter at once.
	/// </summary>
	public virtual void Cheat() {
		m_timePassed = Mathf.Max(m_timePassed, m_skipTime);
	}

	/// <summary>
	/// The skip meter, 0 to 1; exactly 1 once the skip time has passed.
	/// </summary>
	public float GetHintFillFactor() {
		if (m_timePassed >= m_skipTime) {
			return 1.0f;
		}
		return m_timePassed / m_skipTime;
	}

	public virtual HintMode GetHintMode() {
		if (m_timePassed >= m_skipTime) {
			return HintMode.SKIP;
		}
		return HintMode.CANTSKIP;
	}

	/// <summary>
	/// Once the skip time has passed a hint skips the puzzle and is used up; before that it is free.
	/// </summary>
	public virtual HintUsageMode OnHintRequest() {
		if (m_timePassed >= m_skipTime) {
			Skip();
			return HintUsageMode.CONSUME;
		}
		return HintUsageMode.FREE;
	}

	public virtual void OnHelpRequest() {
	}

	/// <summary>
	/// Solves the puzzle as if completed by hand.
	/// </summary>
	public virtual void Skip() {
		StartCoroutine(OnCompleted());
	}

	/// <summary>
	/// Deactivates, plays the fanfare, then starts the completion queue if there is one.
	/// </summary>
	protected virtual IEnumerator OnCompleted() {
		Active = false;
		yield return CompletionFanfare.Go();
		if (m_actionQueueOnCompleted) {
			if (m_actionQueueOnCompleted.RequiresCritical) {
				m_actionQueueOnCompleted.MakeCritical();
			}
			m_actionQueueOnCompleted.StartActionQueue();
		}
	}

	protected virtual void OnDisable() {
		Unregister();
	}

	protected virtual void Update() {
		if (m_active) {
			m_timePassed += Time.deltaTime;
		}
	}

	/// <summary>
	/// Clears the registrations that still point at this puzzle.
	/// </summary>
	private void Unregister() {
		if (m_activePuzzle == this) {
			m_activePuzzle = null;
		}
		if (HintStatus.RegisteredHintUser == (IHintUser)this) {
			HintStatus.RegisteredHintUser = null;
		}
		if (PuzzleHelp.RegisteredPuzzle == this) {
			PuzzleHelp.RegisteredPuzzle = null;
		}
	}
}
