using UnityEngine;
using System.Collections;

/// <summary>
/// The puzzle-solved fanfare. One is held by the scene, with its sound set in the inspector.
/// </summary>
public class CompletionFanfare : MonoBehaviour {
	public AudioClip m_sound;

	private static CompletionFanfare s_instance;

	/// <summary>
	/// Plays the fanfare; the Coroutine ends when the sound has played through.
	/// </summary>
	public static Coroutine Go() {
		return s_instance.StartCoroutine(s_instance.Play());
	}

	private IEnumerator Play() {
		AudioManager.PlaySFX(m_sound);
		yield return new WaitForSeconds(m_sound.length);
	}

	protected void Awake() {
		s_instance = this;
	}
}
