/*
 * Runs a card-matching puzzle over the child MemoryCards, which handle their own flips and matches
 * through this owner. It activates when m_sunVar is true, either on a state change or when a
 * zoomup opens. A state change while a zoomup is open also shuffles the cards and briefly shows
 * them face up. Completion starts once every card is cleared.
 */
using UnityEngine;
using System.Collections;

public class Memory : DWPuzzle, IStateListener
{
	public AudioClip m_matchClip;
	public AudioClip m_hideClip;
	public StateBool m_sunVar;

	protected MemoryCard[] m_cards;
	protected bool m_started;
	
	/// <summary>
	/// Holds the first card flipped in a turn; MemoryCard sets it and resets it after the second
	/// flip is judged.
	/// </summary>
	public MemoryCard RevealedCard { get; set; }
	
	public void CheckComplete()
	{
		// Any uncleared card ends the check early, so this can safely be called after each match.
		for( int i = 0; i < m_cards.Length; ++i )
		{
			if( !m_cards[i].IsClear )
			{
				return;
			}
		}
		
		StartCoroutine( OnCompleted() );
	}
	
	public void MatchSFX()
	{
		AudioManager.PlaySFX( m_matchClip );
	}
	
	public void HideSFX()
	{
		AudioManager.PlaySFX( m_hideClip );
	}

	#region IStateListener implementation
	public void OnStateChange()
	{
		if( m_sunVar.Value )
		{	
			Active = true;
			
			// if zoomup is open, then we just accepted a puzzle, otherwise, we moved onto this scene
			if( Zoomup.Current != null )
			{
				StartCoroutine( InitialRevealCoroutine() );
			}
		}
	}
	#endregion

	protected void Start()
	{
		m_cards = GetComponentsInChildren<MemoryCard>();
		
		for( int i = 0; i < m_cards.Length; ++i )
		{
			m_cards[i].Owner = this;
		}
		
		StateManager.Subscribe( m_sunVar, this );
		// OnEnable runs before Start, so this flag limits OnEnable to subscribing on later
		// re-enables and keeps the first subscription from being added twice.
		m_started = true;
	}

	protected void OnEnable()
	{
		if( m_started ) StateManager.Subscribe( m_sunVar, this );
	}

	protected void OnZoomupBeganOpening()
	{
		if( m_sunVar.Value )
		{
			Active = true;
		}
	}
	
	protected override void OnDisable()
	{
		StateManager.Unsubscribe( m_sunVar, this );
		// After disabling, activation waits again for m_sunVar through a state change or a zoomup
		// opening.
		Active = false;
	}
	
	[ContextMenu( "Meddle anim speed" )]
	protected void MeddleSpeed()
	{
		foreach( SpriteAnimation sa in GetComponentsInChildren<SpriteAnimation>() )
		{
			sa.m_secondsPerFrame = 0.06f;
		}
	}
	
	protected IEnumerator InitialRevealCoroutine()
	{
		// The lockout is held for the whole reveal-and-hide sequence and released at its end.
		SkippableLockout.Add();
		
		// Shuffling changes the order in which the loops below reveal and hide the cards.
		Randomx.Shuffle<MemoryCard>( m_cards );
		
		// reveal the cards one by one in their new positions
		yield return new WaitForSeconds(0.1f);
		for( int i = 0; i < m_cards.Length; ++i )
		{
			m_cards[i].Reveal();
			yield return new WaitForSeconds(0.08f);
		}
		
		yield return new WaitForSeconds(1);
		
		// flip them one by one in their new positions
		for( int i = 0; i < m_cards.Length; ++i )
		{
			m_cards[i].Hide();
			yield return new WaitForSeconds(0.08f);
		}
	
		SkippableLockout.Subtract();
	}
}
