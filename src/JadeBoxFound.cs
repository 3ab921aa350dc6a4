/*
 * When a hidden object is found it glides to x,y origin, cross-fades into a jade box and is
 * deactivated. The coroutine then waits while the player clicks the box, once to open it and once
 * more to take the jade, after which the jade flies down and the box fades out. m_boxFadeInStarted
 * and m_collectedFromBox link the found coroutine with the click handler.
 */
using UnityEngine;
using System.Collections;

public class JadeBoxFound : HiddenObjectOnFound
{
	public Sprite m_boxSprite;
	public Sprite m_glowSprite;
	public Sprite m_jadeSprite;
	public SpriteUV m_boxUV;
	public SpriteUV m_glowUV;
	public SpriteUV m_jadeUV;
	protected bool m_collectedFromBox;
	protected bool m_boxFadeInStarted;
	protected bool m_boxOpened;
	protected bool m_jadeBitCollectable;
	public float m_boxCollectTime = 1.2f;
	public AudioClip m_openBoxSFX;
	public AudioClip m_findBoxSFX;
	public AudioClip m_getJadeSFX;

	protected override bool OverridePickupSound
	{
		get
		{
			return true;
		}
	}

	protected override AudioClip PickupSound(HiddenObject ho)
	{
		return m_findBoxSFX;
	}

	protected override IEnumerator OnFoundCoroutine(HiddenObject ho)
	{
		Layer.SetLayerRecursive(gameObject, Layer.GetDefault(gameObject));
		ho.transform.parent = null;
		Vector3 startPosition = ho.transform.position;
		Vector3 endPosition = new Vector3(0f, 0f, startPosition.z);
		float t = 0f;
		while (t < m_boxCollectTime)
		{
			float u = Mathf.SmoothStep(0f, 1f, t / m_boxCollectTime);
			ho.transform.position = Vector3.Lerp(startPosition, endPosition, u);
			// SmoothStep passes 0.9 near the end of the glide; the flag starts the cross-fade only
			// once.
			if (u > 0.9f && !m_boxFadeInStarted)
			{
				m_boxFadeInStarted = true;
				ho.GetComponent<Sprite>().FadeToSpriteUV(null, 0.3f);
				m_boxSprite.FadeToSpriteUV(m_boxUV, 0.3f);
			}
			yield return 1;
			t += Time.deltaTime;
		}
		ho.gameObject.active = false;
		// Polls each frame until the second click in BoxCoroutine sets m_collectedFromBox.
		while (!m_collectedFromBox)
		{
			yield return 1;
		}
		m_jadeSprite.transform.position = new Vector3(m_jadeSprite.transform.position.x, m_jadeSprite.transform.position.y, -1000f);
		yield return HiddenObjectScene.StandardItemFlydown(m_jadeSprite.transform);
		m_boxSprite.FadeToSpriteUV(null, 1f);
	}

	protected void OnInputUp()
	{
		if (m_boxFadeInStarted)
		{
			StartCoroutine(BoxCoroutine());
		}
	}

	protected IEnumerator BoxCoroutine()
	{
		if (!m_boxOpened)
		{
			m_boxOpened = true;
			AudioManager.PlaySFX(m_openBoxSFX);
			GetComponent<SpriteAnimation>().Play();
			// Clicks during this wait find m_boxOpened set but m_jadeBitCollectable false, and do
			// nothing.
			yield return new WaitForSeconds(0.5f);
			m_glowSprite.FadeToSpriteUV(m_glowUV, 0.2f);
			m_jadeSprite.FadeToSpriteUV(m_jadeUV, 0.2f);
			m_jadeBitCollectable = true;
		}
		else if (m_jadeBitCollectable)
		{
			AudioManager.PlaySFX(m_getJadeSFX);
			m_glowSprite.FadeToSpriteUV(null, 0.2f);
			m_collectedFromBox = true;
			Layer.SetLayerRecursive(gameObject, Layer.GetIgnore(gameObject));
		}
	}
}
