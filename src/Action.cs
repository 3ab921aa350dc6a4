using UnityEngine;
using System.Collections;

/// <summary>
/// One step of an ActionQueue. The queue runs _StartAction as a coroutine when the step's turn
/// comes; a skip calls Skip() on a step not yet started and SkipWhilePlaying/SkipPostPlay on one
/// still playing.
/// </summary>
public class Action : MonoBehaviour {
	/// <summary>
	/// Whether the queue waits for this step to end before starting the next one.
	/// </summary>
	public bool m_waits = true;

	/// <summary>
	/// Set by a skip while the step plays; the step's loop reads it to stop early.
	/// </summary>
	protected bool m_skipping;

	private bool m_playing;

	public virtual string ActionName {
		get { return "Action"; }
	}

	public virtual bool RequiresCritical {
		get { return false; }
	}

	public bool Waits {
		get { return m_waits; }
	}

	/// <summary>
	/// True from StartAction until the body has ended.
	/// </summary>
	public bool Playing {
		get { return m_playing; }
	}

	/// <summary>
	/// Runs the body; a body that ends without yielding is over when this returns.
	/// </summary>
	public Coroutine StartAction() {
		m_skipping = false;
		m_playing = true;
		return StartCoroutine(Play());
	}

	private IEnumerator Play() {
		IEnumerator body = _StartAction();
		while (body.MoveNext()) {
			yield return body.Current;
		}
		m_playing = false;
	}

	protected virtual IEnumerator _StartAction() {
		yield break;
	}

	/// <summary>
	/// Applies the step's end state without playing it.
	/// </summary>
	public virtual void Skip() {
	}

	public virtual void SkipWhilePlaying() {
		m_skipping = true;
	}

	public virtual void SkipPostPlay() {
		m_skipping = true;
	}
}
