/*
 * A card that flips face up or face down through a short flipping frame. On a second tap it
 * compares its id with the owner's first revealed card, then clears both or hides both.
 */
using UnityEngine;
using System.Collections;

public class MemoryCard : MonoBehaviour
{
	public string id;
	public AudioClip m_revealSound;
	public SpriteAnimation m_matchGlowAnim;
	
	public SpriteUV m_flipping;
	public SpriteUV m_faceDown;
	
	private Sprite m_sprite;
	protected SpriteUV m_faceUp;
	
	public Memory Owner { get; set; }
		
	public bool IsClear { get; set; }
		
	public void Reveal()
	{
		AudioManager.PlaySFX( m_revealSound );
		
		StartCoroutine( RevealCoroutine() );
		gameObject.layer = Layer.GetIgnore( gameObject );
	}
	
	public void Hide()
	{
		Owner.HideSFX();
		
		StartCoroutine( HideCoroutine() );
		gameObject.layer = Layer.GetDefault( gameObject );
	}
	
	public void Clear()
	{
		m_matchGlowAnim.Play();
		IsClear = true;
	}
		
	private void Start()
	{
		m_sprite = GetComponent<Sprite>();
		// The sprite's starting UV is kept as the face, and the card is then shown face down.
		m_faceUp = m_sprite.GetSpriteUV();
		m_sprite.SetSpriteUV(m_faceDown);
	}

	private void OnInputDown()
	{
		// Cleared cards ignore taps, and so do all cards while the owner is inactive.
		if( IsClear || !Owner.Active )
		{
			return;
		}
		
		if( Owner.RevealedCard == null )
		{
			Owner.RevealedCard = this;
			Reveal();
		}
		else
		{
			StartCoroutine( SecondFlip() );
		}
	}
		
	private IEnumerator SecondFlip()
	{
		SkippableLockout.Add();
		
		Reveal();
			
		yield return new WaitForSeconds(0.75f);
		// Cards match when their id strings are equal. After 0.75 seconds both are cleared or both
		// are hidden, and RevealedCard is reset either way.
		if( Owner.RevealedCard.id == id )
		{
			Owner.RevealedCard.Clear();
			
			Clear();
			
			Owner.MatchSFX();
			
			Owner.CheckComplete();
		}
		else
		{
			Hide();
			Owner.RevealedCard.Hide();
		}
		
		Owner.RevealedCard = null;
		
		SkippableLockout.Subtract();
	}
	
	protected IEnumerator RevealCoroutine()
	{
		m_sprite.SetSpriteUV( m_flipping );
		
		// Each flip shows m_flipping for 0.15 seconds before the final face.
		yield return new WaitForSeconds(0.15f);
		
		m_sprite.SetSpriteUV(m_faceUp);	
	}
	
	protected IEnumerator HideCoroutine()
	{
		m_sprite.SetSpriteUV( m_flipping );
		
		yield return new WaitForSeconds(0.15f);
		
		m_sprite.SetSpriteUV(m_faceDown);
	
	}
}
