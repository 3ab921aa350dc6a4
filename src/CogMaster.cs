/*
 * Plays a one-time key animation once all three cog-placed flags are true and the never-again flag
 * is still false. Start subscribes to the three cog flags and then calls OnStateChange at once, so
 * a save where the cogs are already placed triggers the animation on load. OnDisable removes those
 * subscriptions. JamOnKey holds a SkippableLockout for the whole animation and sets the
 * never-again flag at the end, which keeps later state changes from replaying it.
 */
using UnityEngine;
using System;
using System.Collections;

public class CogMaster : MonoBehaviour, IStateListener {
	public StateBool m_cog1placedVar;
	public StateBool m_cog2placedVar;
	public StateBool m_cog3placedVar;
	public StateBool m_neverAgainVar;
	public Sprite m_keyActor;
	public Transform[] m_rotators;
	public Transform[] m_inverseRotators;
	public AudioClip m_keyJamSFX;
	
	public void OnStateChange() {
		if (m_cog1placedVar.Value && m_cog2placedVar.Value && m_cog3placedVar.Value && !m_neverAgainVar.Value) {
			StartCoroutine(JamOnKey());
		}
	}
	
	/// <summary>
	/// The angle is set absolutely rather than added to the current one. Inverse rotators get the
	/// negated angle, so the two groups turn in opposite directions.
	/// </summary>
	public void SetRotation(float degrees) {
		foreach (Transform trans in m_rotators) {
			trans.eulerAngles = new Vector3(0, 0, degrees);
		}
		foreach (Transform trans in m_inverseRotators) {
			trans.eulerAngles = new Vector3(0, 0, -degrees);
		}
	}

	protected void Start() {
		StateManager.Subscribe(m_cog1placedVar, this);
		StateManager.Subscribe(m_cog2placedVar, this);
		StateManager.Subscribe(m_cog3placedVar, this);
		OnStateChange();
	}
	
	protected void OnDisable() {
		StateManager.Unsubscribe(m_cog1placedVar, this);
		StateManager.Unsubscribe(m_cog2placedVar, this);
		StateManager.Unsubscribe(m_cog3placedVar, this);
	}
	
	protected IEnumerator JamOnKey() {
		SkippableLockout.Add();
		AudioManager.PlaySFX(m_keyJamSFX);
		m_keyActor.renderer.enabled = true;
		// The loop runs for 1.5 seconds of frame time, so the angle climbs from 0 to just under
		// 1.5 × 156.666 ≈ 235 degrees.
		for (float t = 0; t < 1.5f; t += Time.deltaTime) {
			SetRotation(t * 156.666f);
			yield return 1;
		}
		m_keyActor.renderer.enabled = false;
		m_neverAgainVar.Value = true;
		SkippableLockout.Subtract();
	}
}
