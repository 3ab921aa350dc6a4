/*
 * WeldEffect holds every live particle at m_bright for m_brightTime, then blends them through the
 * m_fadeOut colors over m_fadeTime.
 */
using UnityEngine;
using System.Collections;

public class ScrollWeld : MonoBehaviour
{
	public ParticleEmitter m_emitter;
	public Color m_bright;
	public Color[] m_fadeOut;
	public float m_brightTime;
	public float m_fadeTime;

	public void WeldEffect()
	{
		StartCoroutine(WeldCoroutine());
	}

	protected IEnumerator WeldCoroutine()
	{
		float t = 0f;
		while (t < m_brightTime)
		{
			Particle[] particles = m_emitter.particles;
			for (int i = 0; i < particles.Length; i++)
			{
				particles[i].color = m_bright;
			}
			m_emitter.particles = particles;
			yield return 1;
			t += Time.deltaTime;
		}
		t = 0f;
		while (t < m_fadeTime)
		{
			// Each color gets an equal slice of time, e.g. 4 colors over 2 s: at t 1.25 the index
			// is 2 and color 2 blends halfway to color 3. The last slice holds the last color.
			int colorIndex = Mathf.FloorToInt(t / m_fadeTime * m_fadeOut.Length);
			Color colorA = m_fadeOut[colorIndex];
			Color colorB = m_fadeOut[colorIndex < m_fadeOut.Length - 1 ? colorIndex + 1 : colorIndex];
			float segmentLength = m_fadeTime / m_fadeOut.Length;
			Color c = Color.Lerp(colorA, colorB, (t % segmentLength) / segmentLength);
			Particle[] particles = m_emitter.particles;
			for (int i = 0; i < particles.Length; i++)
			{
				particles[i].color = c;
			}
			m_emitter.particles = particles;
			yield return 1;
			t += Time.deltaTime;
		}
	}
}
