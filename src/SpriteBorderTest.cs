/*
 * Slides two sprites across each other back and forth forever by adjusting their border fields and
 * x positions each frame. Start launches ScrollLeft. Each scroll runs for two seconds, snaps to
 * its end values, swaps which sprite is main, waits one second and starts the opposite scroll.
 */
using UnityEngine;
using System.Collections;

public class SpriteBorderTest : MonoBehaviour {
	
	public Sprite m_mainSprite;
	public Sprite m_altSprite;
	
	// Use this for initialization
	void Start ()
	{
        StartCoroutine(ScrollLeft());
	}
	
	/// <summary>
	/// u climbs from 0 toward 1 over two seconds while the alternate sprite trails one unit behind
	/// at u minus 1. After the swap, the sprite that ended at bias 0 becomes main for ScrollRight.
	/// </summary>
	private IEnumerator ScrollLeft()
	{
        Debug.Log("Scroll left");
        float t = 0.0f;
		
		while (t < 2.0f)
		{
			float u = t / 2.0f;			
			SetSpriteBias(m_mainSprite, u);
			SetSpriteBias(m_altSprite, u - 1.0f);
			
			// Yielding a plain value resumes on the next frame, and Time.deltaTime then advances
			// t.
			yield return 1;
			t += Time.deltaTime;
		}
		
		// Writes the exact end values, because the loop stops at the last frame before t reaches
		// 2.
		SetSpriteBias(m_mainSprite, 1.0f);
		SetSpriteBias(m_altSprite, 0.0f);
		
		SwapSprites();
		
		yield return new WaitForSeconds(1.0f);
		
		StartCoroutine(ScrollRight());
	}
	
	private IEnumerator ScrollRight()
	{
        Debug.Log("Scroll right");
		float t = 0.0f;
		
		while (t < 2.0f)
		{
			float u = t / 2.0f;
			// Mirrors ScrollLeft: the main sprite goes from 0 to -1 while the alternate sprite
			// moves from 1 to 0.
			SetSpriteBias(m_mainSprite, -u);
			SetSpriteBias(m_altSprite, 1.0f - u);
			
			yield return 1;
			t += Time.deltaTime;
		}
		
		SetSpriteBias(m_mainSprite, -1.0f);
		SetSpriteBias(m_altSprite, 0.0f);
		
		SwapSprites();
		
		yield return new WaitForSeconds(1.0f);		
		
		StartCoroutine(ScrollLeft());
		
	}
	
	private void SwapSprites()
	{
		Sprite temp = m_mainSprite;
		m_mainSprite = m_altSprite;
		m_altSprite = temp;
	}
	
	/// <summary>
	/// A positive u trims the right border and a negative one trims the left. For example, u = 0.25
	/// gives right 0.25 and left 0, and u = -0.75 gives right 0 and left 0.75. The x position is u
	/// times the sprite's UV width.
	/// </summary>
	private void SetSpriteBias(Sprite sprite, float u)
	{
		sprite.m_rightBorder = Mathf.Clamp01(u);
		sprite.m_leftBorder = Mathf.Clamp01(-u);
	
		Vector3 pos = sprite.transform.position;
		pos.x = u * sprite.GetSpriteUV().size.x;
		sprite.transform.position = pos;
	
		sprite.SyncWithAtlas();
	}
}
