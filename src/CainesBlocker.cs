/*
 * Puts this object and its children on the Default layer only while m_enabler is true and
 * m_disabler is false, and on Inventory otherwise. On input it plays one random clip from m_subs,
 * but only if no subtitle is already playing.
 */
using UnityEngine;

[AddComponentMenu("Scripts/CainesBlocker")]
public class CainesBlocker : MonoBehaviour, IStateListener
{
	public StateBool m_enabler;
	public StateBool m_disabler;
	public SubtitledAudio[] m_subs;

	protected bool m_started;

	public void OnStateChange()
	{
		if(m_enabler.Value && !m_disabler.Value)
			Layer.SetLayerRecursive(gameObject, Layer.Default);
		else
			Layer.SetLayerRecursive(gameObject, Layer.Inventory);
	}

	protected void Start()
	{
		OnStateChange();
		StateManager.Subscribe(m_enabler, this);
		StateManager.Subscribe(m_disabler, this);
		m_started = true;
	}

	protected void OnEnable()
	{
		// Start makes the first subscription, so OnEnable resubscribes only after Start has run,
		// matching the unsubscribes in OnDisable.
		if (m_started)
		{
			StateManager.Subscribe(m_enabler, this);
			StateManager.Subscribe(m_disabler, this);
		}
	}

	protected void OnInputDown()
	{
		if(!Subtitles.IsPlaying())
			Subtitles.PlaySubtitle(Randomx.Element<SubtitledAudio>(m_subs));
	}

	protected void OnDisable()
	{
		StateManager.Unsubscribe(m_enabler, this);
		StateManager.Unsubscribe(m_disabler, this);
	}
}
