/*
 * Fades an icon in and out: Show and Hide set a target alpha and a direction, and Update moves the
 * alpha toward that target and writes the material colour.
 */
using UnityEngine;

public class InteractIcon : MonoBehaviour
{
	protected float m_targetAlpha = 0;
	protected float m_currentAlpha = 0;
	protected bool m_fadeIn = false;
	protected bool m_fadeOut = false;
	public float m_fadeInTime = 0.1f;
	public float m_fadeOutTime = 0.5f;
	
	public void Show()
	{
		m_targetAlpha = 0.7f;
		m_fadeIn = true;
		m_fadeOut = false;
	}
	
	public void Hide()
	{
		m_targetAlpha = 0.0f;
		m_fadeIn = false;
		m_fadeOut = true;
	}

	protected void Update()
	{
		// Read before the flags clear, so the frame that snaps to the target still writes that
		// final colour.
		bool fading = m_fadeIn || m_fadeOut;
		if (m_fadeOut)
		{
			if (m_currentAlpha > m_targetAlpha)
			{
				m_currentAlpha -= Time.deltaTime / m_fadeOutTime;
			}
			else
			{
				m_fadeOut = false;
				m_currentAlpha = m_targetAlpha;
			}
		}
		if (m_fadeIn)
		{
			if (m_currentAlpha < m_targetAlpha)
			{
				m_currentAlpha += Time.deltaTime / m_fadeInTime;
			}
			else
			{
				m_fadeIn = false;
				m_currentAlpha = m_targetAlpha;
			}
		}
		if (fading)
		{
			// Multiplying by 0.5 scales alpha too, so the 0.7 shown target renders at 0.35 alpha.
			renderer.material.color = new Color(1, 1, 1, m_currentAlpha) * 0.5f;
		}
	}
	
	protected void Start()
	{
		renderer.material.color = new Color(1, 1, 1, 0) * 0.5f;
	}
}
