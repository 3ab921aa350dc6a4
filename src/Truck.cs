/*
 * If m_appearVar is true at start, it plays m_sfx and holds a SkippableLockout for
 * m_initialAppearDelay. It then drives to m_posA and shuttles between m_posA and m_posB forever,
 * each leg eased by SmoothStep over m_time.
 */
using UnityEngine;
using System.Collections;

public class Truck : MonoBehaviour
{
	public StateBool m_appearVar;
	public Vector3 m_posA;
	public Vector3 m_posB;
	public float m_time;
	public float m_initialAppearDelay;
	public AudioClip m_sfx;
	protected bool m_backing;

	protected IEnumerator Start()
	{
		if (m_appearVar.Value)
		{
			AudioManager.PlaySFX(m_sfx);
			SkippableLockout.Add();
			yield return new WaitForSeconds(m_initialAppearDelay);
			SkippableLockout.Subtract();
			StartCoroutine(Drive(transform.position, m_posA));
		}
	}

	protected IEnumerator Drive(Vector3 start, Vector3 end)
	{
		float t = 0f;
		while (t < m_time)
		{
			float u = Mathf.SmoothStep(0f, 1f, t / m_time);
			transform.position = Vector3.Lerp(start, end, u);
			yield return 0;
			t += Time.deltaTime;
		}
		// Toggling alternates the legs: the first arrival at m_posA goes on to m_posB, and the
		// next goes back to m_posA.
		m_backing = !m_backing;
		if (m_backing)
		{
			StartCoroutine(Drive(m_posA, m_posB));
		}
		else
		{
			StartCoroutine(Drive(m_posB, m_posA));
		}
	}
}
