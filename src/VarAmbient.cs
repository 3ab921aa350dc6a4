/*
 * Plays an ambient clip while its optional state conditions allow it and its object sits on an
 * input layer, and cancels it otherwise. It subscribes to those state values on start and on
 * re-enable, and unsubscribes and cancels on disable. OnStateChange and the zoom-up hooks start a
 * request only when none is outstanding, so one component holds at most one request.
 */
using UnityEngine;

public class VarAmbient : MonoBehaviour, IStateListener
{
	public int m_priority = 10;
	public AudioClip m_ambient;
	public StateBool m_playUnless;
	public StateBool m_playIf;

    protected AudioRequest m_outstandingRequest = null;
	protected bool m_started;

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
		// A missing condition counts as satisfied, so with neither set, only the layer test
		// decides.
		return (m_playIf == null || m_playIf.Value) && (m_playUnless == null || !m_playUnless.Value) && Layer.IsInputLayer(gameObject.layer);
	}
	
	// Use this for initialization
	protected void Start()
    {
		if (m_playUnless != null)
		{
			StateManager.Subscribe(m_playUnless, this);
		}
		if (m_playIf != null)
		{
			StateManager.Subscribe(m_playIf, this);
		}
        OnStateChange();
		// Set after the first run so that OnEnable does not run Start before Unity does.
		m_started = true;
	}
	
	// Re-enabling subscribes again and restarts the ambient that OnDisable cancelled.
	protected void OnEnable()
	{
		if (m_started)
			Start();
	}
	
	protected void Play()
	{
        m_outstandingRequest = AudioManager.PlayAmb(m_ambient, m_priority);
	}
	
	/// <summary>
	/// Clearing the request lets the next Play start a fresh one.
	/// </summary>
	protected void Cancel()
	{
		if (m_outstandingRequest != null)
		{
            AudioManager.CancelAmb(m_outstandingRequest);
            m_outstandingRequest = null;
		}
	}
	
	protected void OnDisable()
	{
		if (m_playUnless != null)
		{
			StateManager.Unsubscribe(m_playUnless, this);
		}
		if (m_playIf != null)
		{
			StateManager.Unsubscribe(m_playIf, this);
		}

        Cancel();
	}
	
	protected void OnZoomupBeganOpening()
	{
        if (m_outstandingRequest == null && ShouldBePlaying())
        {
			Play();
		}
	}

    protected void OnZoomupFinishedClosing()
    {
        Cancel();
    }
}
