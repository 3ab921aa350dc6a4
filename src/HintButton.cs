/*
 * Drives the hint needle and label from the hint fill level, the skip state and the active
 * puzzle's fill factor, re-evaluated every frame. While skippable items exist, the label is faded
 * out and mode detection is skipped. Otherwise the mode from HintStatus picks the label and the
 * source of fullness.
 */
using UnityEngine;

public class HintButton : MonoBehaviour
{
	public SpriteUV m_hintLabel;
	public SpriteUV m_cantSkipLabel;
	public SpriteUV m_skipLabel;
	public Sprite m_fullButtonSprite;
	public Sprite m_backgroundButtonSprite;
	public Sprite m_labelSprite;
	public Transform m_needlePivot;
	public float m_fadeDuration = 0.5f;

	public float m_emptyRotation;
	public float m_fullRotation;
	public float m_needleSpeed;

	private HintMode m_mode;

	private float m_fullness;
	private bool m_labelVisible;

	void Start()
	{
		m_fullness = HintStatus.Fullness;
	}
	void Update()
	{
		// Turns toward the angle for the current fullness at m_needleSpeed degrees per second.
		// With an empty angle of 0 and a full angle of 180, a fullness of 0.5 aims at 90.
		m_needlePivot.rotation = Quaternion.RotateTowards(m_needlePivot.rotation, Quaternion.Euler(0,0,Mathf.Lerp(m_emptyRotation, m_fullRotation, m_fullness)),m_needleSpeed*Time.deltaTime);
		if (SkipManager.SkippableCount > 0)
		{
			if(m_labelVisible)
			{
				m_labelSprite.FadeToSpriteUV(null, m_fadeDuration);
				m_labelVisible = false;
			}
			if(m_mode == HintMode.HINT)
				m_fullness = HintStatus.Fullness;
			else if(m_mode == HintMode.CANTSKIP && Puzzle.m_activePuzzle)
				m_fullness = Puzzle.m_activePuzzle.GetHintFillFactor();
			return;
		}
		HintMode mode = HintStatus.DetectCurrentMode();
		// Also re-applies the label when it is hidden in SKIP or CANTSKIP mode, so that leaving
		// the skippable branch brings the label back.
		if(m_mode != mode || !m_labelVisible && mode != HintMode.HINT)
		{
			m_mode = mode;
			switch(m_mode)
			{
			case HintMode.SKIP:
				// Skip mode pins the needle at full.
				m_fullness = 1.0f;
				m_labelSprite.FadeToSpriteUV(m_skipLabel,m_fadeDuration);
				m_labelVisible = true;
				break;
			case HintMode.CANTSKIP:
				m_labelSprite.FadeToSpriteUV(m_cantSkipLabel,m_fadeDuration);
				m_labelVisible = true;
				break;
			case HintMode.HINT:
				// The hint label shows only at exactly full, which Fullness reaches through its
				// clamp.
				if(HintStatus.Fullness == 1.0f)
				{
					m_labelSprite.FadeToSpriteUV(m_hintLabel,m_fadeDuration);
					m_labelVisible = true;
				}
				else
				{
					m_labelSprite.FadeToSpriteUV(null,m_fadeDuration);
					m_labelVisible = false;
				}
				break;
			}
		}
		if(m_mode == HintMode.HINT || m_mode == HintMode.CANTSKIP)
		{
			if(m_mode == HintMode.HINT)
			{
				if(m_fullness != HintStatus.Fullness)
				{
					m_fullness = HintStatus.Fullness;
				}
				if(m_labelVisible && m_fullness < 1.0f)
				{
					m_labelVisible = false;
					m_labelSprite.FadeToSpriteUV(null,m_fadeDuration);
				}
				if(!m_labelVisible && m_fullness == 1.0f)
				{
					m_labelVisible = true;
					m_labelSprite.FadeToSpriteUV(m_hintLabel,m_fadeDuration);
				}
			}
			else if(Puzzle.m_activePuzzle)
			{
				float newFullness = Puzzle.m_activePuzzle.GetHintFillFactor();
				if(m_fullness != newFullness)
				{
					m_fullness = newFullness;
				}
			}
			else
			{
				Debug.LogError("In ``Can't Skip'' mode, but there is no active puzzle.");
			}
		}
	}
	private void OnButtonPressed()
	{
		HintStatus.PressedHintButton();
	}

}
