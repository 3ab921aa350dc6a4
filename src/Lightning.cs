/*
 * Loops forever: waits a random delay, plays a thunder clip, shows the sprite at half alpha, fades
 * it out, hides it and schedules the next flash.
 */
using UnityEngine;
using System.Collections;

public class Lightning : MonoBehaviour
{
	protected Sprite m_sprite;
	public AudioClip[] m_thunderSFX;
	public float m_minDelay = 2;
	public float m_maxDelay = 8;

	protected void Awake()
	{
		m_sprite = GetComponent<Sprite>();
		StartCoroutine(DelayedFlash(Random.Range(m_minDelay, m_maxDelay)));
		renderer.enabled = false;
	}

	protected IEnumerator DelayedFlash(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		AudioManager.PlaySFX(m_thunderSFX);
		Color c = renderer.material.color;
		c.a = 0.5f;
		renderer.material.color = c;
		renderer.enabled = true;
		StartCoroutine(FadeOut());
	}

	protected IEnumerator FadeOut()
	{
		float t = 0.0f;
		while (t < 0.5f)
		{
			Color c = renderer.material.color;
			// Alpha 0.5 - t reaches zero as t reaches 0.5, so the fade lasts half a second.
			c.a = 0.5f - t;
			renderer.material.color = c;
			yield return 1;
			t += Time.deltaTime;
		}
		renderer.enabled = false;
		StartCoroutine(DelayedFlash(Random.Range(m_minDelay, m_maxDelay)));
	}
}
