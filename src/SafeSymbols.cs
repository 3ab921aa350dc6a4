using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Controls a selector for the safe code puzzle which has differing textures
/// applied by the scroller. The texture passes through zeroPoint every
/// symbol advanced.
/// </summary>
public class SafeSymbols : MonoBehaviour
{
	/// <summary>
	/// Number of symbols in the sequence for this selector
	/// </summary>
	public int m_symbolCount = 8;
	
	/// <summary>
	/// Number of seconds to animate an randomizing scroll
	/// </summary>
	public float m_randomizeTime = 1.6f;
	
	/// <summary>
	/// Number of seconds to animate a scroll from one symbol to the next
	/// </summary>
	public float m_incrementTime = 0.2f;
	
	public int m_symbol;
	public int m_goalSymbol;
	
	/// <summary>
	/// Normalized UV coordinate where the first symbol will be.
	/// </summary>
	public float m_zeroPoint = 0.5f;
	
	public bool m_topToBottom = true;
	
	/// <summary>
	/// UVScroller that scrolls the symbols.
	/// </summary>
	protected UVScroller m_scroller;
	
	/// <summary>
	/// The symbol offset distance (1 / number of symbols)
	/// </summary>
	protected float m_symbolDistance;
	
	protected bool m_animating;
	
	public void Move(int amount)
	{
		// Example: with 8 symbols, Move(1) scrolls by 0.125 of the texture.
		StartCoroutine(Animate(amount * m_symbolDistance, m_incrementTime));
	}
	
	public void Randomize()
	{
		// Scrolls two to three full turns, whole symbols only, so the result still lands on a
		// symbol.
		StartCoroutine(Animate(UnityEngine.Random.Range(m_symbolCount * 2, m_symbolCount * 3) * m_symbolDistance, m_randomizeTime));
	}
	
	protected void Start()
	{
		m_scroller = GetComponent<UVScroller>();
		// m_symbolCount must not be zero.
		m_symbolDistance = 1f / m_symbolCount;
	}
	
	/// <summary>
	/// Adjusts the scroll of the symbol layer to the spot closest
	/// to the zero point.
	/// </summary>
	protected void SnapToNearestSymbol()
	{
		// Turns the scroll offset into a symbol index; C# % keeps the sign of the dividend, so
		// negative results are wrapped below.
		int symbol = Mathf.RoundToInt((m_topToBottom ? -1 : 1) * (m_scroller.BgOffset.y - m_zeroPoint) * m_symbolCount) % m_symbolCount;
		
		if(symbol < 0) {
			symbol += m_symbolCount;
		}
		
		m_symbol = symbol;
		// Rewrites the offset to the exact symbol position so rounding error does not build up
		// over many scrolls.
		m_scroller.BgOffset = new Vector2(0, (m_topToBottom ? -1 : 1) * symbol * m_symbolDistance + m_zeroPoint);
	}
	
	/// <summary>
	/// 2v * t == distance  ->   v = 2d/t
	/// </summary>
	/// <returns>the Bezier velocity along a curve where start and end are 0</returns>
	protected float VLerp(float distance, float totalTime, float currentTime)
	{
		// A triangular speed profile whose peak is 2d/t, so the area under it equals distance.
		float v = 2f * distance / totalTime;

		if(currentTime < totalTime / 2f) {
			return v * Mathf.InverseLerp(0f, totalTime / 2f, currentTime);
			
		} else {
			return v * (1 - Mathf.InverseLerp(totalTime / 2f, totalTime, currentTime));
		}
	}
	
	/// <summary>
	/// Animates the scroll moving from one symbol to the distance.
	/// </summary>
	/// <param name='distance'>Distance in normalized symbol space</param>
	/// <param name='time'>Time to complete the animation</param>
	protected IEnumerator Animate(float distance, float time)
	{
		SkippableLockout.Add();
		// Waits for a running animation, so each one starts from a symbol and sets the rate alone.
		while(m_animating) {
			yield return 1;
		}
		m_animating = true;
		float startTime = Time.time;
		float endTime = startTime + time;
		
		float bgStart = m_scroller.BgOffset.y;
		
		// Speed is set after each frame's yield; the exact end offset is then written below
		// instead of relying on the integrated speed.
		do {
			yield return 1;

			m_scroller.m_bgScrollRate.y = VLerp(distance, time, Time.time - startTime);
		} while(Time.time < endTime);

		m_scroller.m_bgScrollRate = new Vector2(0f, 0f);
		// Sets the final position directly from the start point, so frame timing does not change
		// where the wheel stops.
		m_scroller.BgOffset = new Vector2(0, bgStart + distance);
		
		SnapToNearestSymbol();
		m_animating = false;

		SkippableLockout.Subtract();
	}
}
