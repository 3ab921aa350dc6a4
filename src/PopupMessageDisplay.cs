/*
 * Shows one popup message at a time through a static instance. ShowMessage applies a style and
 * starts a coroutine that fades in the backdrop, text and emitters, waits before allowing
 * dismissal, then waits for a tap or Clear before tearing everything down. The flags m_showing,
 * m_dismissable and m_dismissed are shared by the coroutine, Clear and the input handler.
 */
using UnityEngine;
using System.Collections;

public class PopupMessageDisplay : MonoBehaviour 
{
	public OnGUITextImage text;
	
	public Sprite m_backdropSprite;
	public SpriteUV m_backdropSpriteUV;
	public Sprite m_continueSprite;
	public SpriteUV m_continueSpriteUV;
	public ParticleEmitter[] m_emitters;
	public PopupMessageStyle m_defaultStyle;

	protected static PopupMessageDisplay s_instance;
	protected int m_currentCoroutineId = 0;
	protected bool m_showing = false;
	protected bool m_dismissable = false;
	protected bool m_dismissed = false;
	
	public static void ShowMessage(PopupMessage pm, PopupMessageStyle style)
	{
		// The style changes only while nothing is showing, so a visible message keeps its layout.
		if (!s_instance.m_showing)
			s_instance.SetStyle(style);
		s_instance._ShowMessage(pm);
	}
	
	public static void Clear()
	{
		s_instance._Clear();
	}
	
	/// <summary>
	/// Each coroutine takes a new id, and only the latest may tear down, so an older coroutine
	/// cannot hide a newer message.
	/// </summary>
	protected int GetNewCoroutineID()
	{
		++m_currentCoroutineId;
		return m_currentCoroutineId;
	}
	
	protected int CurrentCoroutineID
	{
		get { return m_currentCoroutineId; }
	}
	
	protected virtual void SetStyle(PopupMessageStyle style)
	{
		// A null style falls back to the default; with neither, the current layout stays.
		if (style == null)
		{
			if (m_defaultStyle == null)
				return;
			style = m_defaultStyle;
		}
		
		m_backdropSpriteUV = style.m_backdropSpriteUV;
		text.m_rect = style.m_textImageRect;
		m_continueSprite.transform.localPosition = style.m_continueSpriteOffset;
	}

	protected virtual void _ShowMessage(PopupMessage pm)
	{
		if (m_showing)
			Debug.LogWarning("Was already showing a popup message.");
		else
			StartCoroutine(MessageCoroutine(pm));
	}
	
	protected virtual IEnumerator MessageCoroutine(PopupMessage pm)
	{
		int coroutineID = GetNewCoroutineID();
		
		m_showing = true;
		Layer.SetLayerRecursive(gameObject, Layer.Default);
		
		m_backdropSprite.FadeToSpriteUV(m_backdropSpriteUV, 0.25f);
		text.Visible = true;
		text.Text = LocalText.Get(pm.key);
		text.Image = pm.image;
		for (int i = 0; i < m_emitters.Length; ++i)
		{
			m_emitters[i].emit = true;
		}
		
		yield return new WaitForSeconds(0.33f);
		
		m_continueSprite.FadeToSpriteUV(m_continueSpriteUV, 0.25f);
		m_dismissable = true;
		
		// Taps during the wait are dropped, but a Clear during it still dismisses the message.
		m_dismissed = !m_showing;
		while (!m_dismissed)
			yield return 1;
		
		// Suppose Clear ends message A during its wait and message B then starts. Both loops wait
		// on m_dismissed, and one tap ends both; A's id 1 no longer matches 2, so only B hides.
		if (coroutineID == CurrentCoroutineID)
		{ 
			text.Visible = false;
			m_backdropSprite.FadeToSpriteUV(null, 0.25f);
			m_continueSprite.FadeToSpriteUV(null, 0.25f);
			for (int i = 0; i < m_emitters.Length; ++i)
			{
				m_emitters[i].emit = false;
			}
			Layer.SetLayerRecursive(gameObject, Layer.IgnoreRaycast);		
			m_showing = false;
		}
	}
	
	/// <summary>
	/// Clear ends the wait loop and frees the showing flag at once; the visual teardown still runs
	/// in the coroutine, after the opening wait.
	/// </summary>
	protected void _Clear()
	{
		if (m_showing)
		{
			m_dismissed = true;
			m_showing = false;
		}
	}

	protected virtual void Awake()
	{
		if (s_instance == null)
			s_instance = this;
		else
			Debug.Log("Multiple instances of PopupMessageDisplay.");

		// Starts hidden and out of raycasts until a message shows.
		Layer.SetLayerRecursive(gameObject, Layer.IgnoreRaycast);
		for (int i = 0; i < m_emitters.Length; ++i)
		{
			m_emitters[i].emit = false;
		}
		text.Visible = false;
		m_backdropSprite.SetSpriteUV(null);
		m_continueSprite.SetSpriteUV(null);
	}
	
	protected virtual void OnInputUp(Vector2 position)
	{
		if (m_dismissable)
			m_dismissed = true;
	}
}
