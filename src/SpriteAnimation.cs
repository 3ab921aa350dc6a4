using UnityEngine;
using System.Collections;

/// <summary>
/// Steps the Sprite on its object through m_frames, one every m_secondsPerFrame: once (holding the
/// last frame) or, with m_loop, until Stop. With m_playOnStart it plays by itself.
/// </summary>
[RequireComponent(typeof(Sprite))]
public class SpriteAnimation : MonoBehaviour {
	public SpriteUV[] m_frames;
	public float m_secondsPerFrame = 0.1f;
	public bool m_loop;
	public bool m_playOnStart;

	/// <summary>Seconds of one play-through.</summary>
	public float Duration {
		get { return m_frames.Length * m_secondsPerFrame; }
	}

	protected void Start() {
		if (m_playOnStart) {
			Play();
		}
	}

	/// <summary>Starts again from the first frame.</summary>
	public void Play() {
		StopAllCoroutines();
		StartCoroutine(PlayCoroutine());
	}

	/// <summary>Stops stepping; the frame shown stays.</summary>
	public void Stop() {
		StopAllCoroutines();
	}

	protected IEnumerator PlayCoroutine() {
		Sprite sprite = GetComponent<Sprite>();
		do {
			foreach (SpriteUV frame in m_frames) {
				sprite.SetSpriteUV(frame);
				yield return new WaitForSeconds(m_secondsPerFrame);
			}
		} while (m_loop);
	}
}
