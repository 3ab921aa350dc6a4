/*
 * Asks AudioManager for background music while two optional StateBool conditions and the object's
 * layer allow it, and cancels the request when they don't. Start subscribes and evaluates once,
 * each state change re-evaluates, and OnDestroy unsubscribes and cancels; the held request
 * prevents duplicate plays.
 */
using UnityEngine;

public class VarBGM : MonoBehaviour, IStateListener
{
	public AudioClip m_bgm;
	public StateBool m_playUnless;
	public StateBool m_playIf;
	public int m_priority = 10;

	protected AudioRequest m_outstandingRequest = null;
	
	public void OnStateChange()
	{
		if (ShouldBePlaying())
		{
			if (m_outstandingRequest == null)
			{
				Play();
			}
		}
		else
		{
			Cancel();
		}
	}
	
	public bool ShouldBePlaying()
	{
		// An unset condition counts as met, so with neither assigned only the layer check decides.
		return
			(!(m_playIf && !m_playIf.Value)) &&
			(!(m_playUnless && m_playUnless.Value)) &&
			Layer.IsInputLayer(gameObject.layer);		
	}
	
	// Use this for initialization
	protected void Start ()
	{
		if (m_playUnless)
			StateManager.Subscribe(m_playUnless, this);
		if (m_playIf)
			StateManager.Subscribe(m_playIf, this);
		
		OnStateChange();
	}
	
	protected void Play()
	{
		m_outstandingRequest = AudioManager.PlayBGM(m_bgm, m_priority);
	}
	
	protected void Cancel()
	{
		if (m_outstandingRequest != null)
		{
			AudioManager.CancelBGM(m_outstandingRequest);
			m_outstandingRequest = null;
		}
	}
	
	protected void OnDestroy()
	{
		if (m_playUnless)
			StateManager.Unsubscribe(m_playUnless, this);
		if (m_playIf)
			StateManager.Unsubscribe(m_playIf, this);
			
		Cancel();
	}
}
