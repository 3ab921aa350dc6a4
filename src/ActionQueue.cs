using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the Action steps on its object in order. While it runs it can be skipped through
/// SkipManager; a critical run holds a SkippableLockout.
/// </summary>
public class ActionQueue : MonoBehaviour, ISkippable {
	private bool m_makeCritical;
	private bool m_critical;
	private bool m_running;
	private bool m_skipped;
	private int m_next;
	private Action[] m_actions;

	public bool RequiresCritical {
		get {
			foreach (Action action in GetComponents<Action>()) {
				if (action.RequiresCritical) {
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// The next run holds a SkippableLockout while it plays.
	/// </summary>
	public void MakeCritical() {
		m_makeCritical = true;
	}

	/// <summary>
	/// Runs the steps; the Coroutine ends after the last one (or after a skip).
	/// </summary>
	public Coroutine StartActionQueue() {
		return StartCoroutine(Run());
	}

	private IEnumerator Run() {
		m_critical = m_makeCritical;
		m_makeCritical = false;
		m_actions = GetComponents<Action>();
		m_next = 0;
		m_skipped = false;

		if (m_critical) {
			SkippableLockout.Add();
		}
		SkipManager.Add(this);
		m_running = true;

		while (!m_skipped && m_next < m_actions.Length) {
			Action action = m_actions[m_next++];
			action.StartAction();
			if (action.Waits) {
				while (!m_skipped && action.Playing) {
					yield return null;
				}
			}
		}

		End();
	}

	/// <summary>
	/// A run that ends, or whose object goes away, is no longer skippable and releases its lockout.
	/// </summary>
	private void End() {
		if (!m_running) {
			return;
		}
		m_running = false;
		SkipManager.Remove(this);
		if (m_critical) {
			SkippableLockout.Subtract();
		}
	}

	protected void OnDisable() {
		End();
	}

	/// <summary>
	/// Steps not yet started get Skip(); steps still playing get SkipWhilePlaying and SkipPostPlay.
	/// The run then ends on its next frame.
	/// </summary>
	public void Skip() {
		m_skipped = true;
		for (int i = 0; i < m_next; ++i) {
			if (m_actions[i].Playing) {
				m_actions[i].SkipWhilePlaying();
				m_actions[i].SkipPostPlay();
			}
		}
		for (int i = m_next; i < m_actions.Length; ++i) {
			m_actions[i].Skip();
		}
		m_next = m_actions.Length;
	}
}
