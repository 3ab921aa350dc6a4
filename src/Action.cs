using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Action : MonoBehaviour {
	protected bool m_skipping;

	public virtual string ActionName { get; set; }

	public virtual bool RequiresCritical { get; set; }

	public bool Waits { get; set; }

	protected virtual IEnumerator _StartAction() {
		yield break;
	}

	public virtual void Skip() {
	}

	public virtual void SkipPostPlay() {
	}

	public virtual void SkipWhilePlaying() {
	}
}
