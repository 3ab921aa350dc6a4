/*
 * Plays m_sound and traces a diamond outline with particles: two opposite sides are drawn
 * together, then, after m_slashTime plus m_interSlashTime, the other two. Each DrawSegment extends
 * its side by m_overlap at both ends and spreads particles over m_slashTime. The object is
 * destroyed 20 seconds after starting.
 */
using UnityEngine;
using System.Collections;

public class HOHintRing : MonoBehaviour
{
	public float m_sideLength;
	public float m_overlap;
	public float m_slashTime;
	public float m_interSlashTime;
	public float m_particleSpacing;
	public AudioClip m_sound;
	protected ParticleEmitter m_emitter;

	public float m_upperCornerAngle = 90f;

	protected IEnumerator Start()
	{
		AudioManager.PlaySFX(m_sound);
		m_emitter = GetComponent<ParticleEmitter>();
		float angle = m_upperCornerAngle;
		Vector3 origin = Vector3.zero;
		// Half the corner angle sets the shape; at 90 degrees xDelta equals yDelta, and each side
		// is m_sideLength long.
		float xDelta = Mathf.Sin(Mathf.Deg2Rad * angle / 2f) * m_sideLength;
		float yDelta = Mathf.Cos(Mathf.Deg2Rad * angle / 2f) * m_sideLength;
		Vector3 topCorner = new Vector3(origin.x, origin.y + yDelta, origin.z);
		Vector3 bottomCorner = new Vector3(origin.x, origin.y - yDelta, origin.z);
		Vector3 leftCorner = new Vector3(origin.x - xDelta, origin.y, origin.z);
		Vector3 rightCorner = new Vector3(origin.x + xDelta, origin.y, origin.z);
		StartCoroutine(DrawSegment(topCorner, rightCorner));
		StartCoroutine(DrawSegment(leftCorner, bottomCorner));
		yield return new WaitForSeconds(m_slashTime + m_interSlashTime);
		StartCoroutine(DrawSegment(topCorner, leftCorner));
		StartCoroutine(DrawSegment(rightCorner, bottomCorner));
		Object.Destroy(gameObject, 20f);
	}

	protected IEnumerator DrawSegment(Vector3 start, Vector3 end)
	{
		Vector3 startToEndNormalized = (end - start).normalized;
		start -= startToEndNormalized * m_overlap;
		end += startToEndNormalized * m_overlap;
		float startToEndMagnitude = (end - start).magnitude;
		float distance = 0f;
		float t = 0f;
		while (true)
		{
			float u = Mathf.InverseLerp(0f, m_slashTime, t);
			// Emits enough particles to catch up with fraction u, so a slow frame emits several
			// and spacing stays even, e.g. length 100, spacing 5 and u 0.5 give particles at 0 to
			// 45.
			while (distance < u * startToEndMagnitude)
			{
				Vector3 pos = start + startToEndNormalized * distance;
				m_emitter.Emit(pos, Vector3.zero, Random.Range(m_emitter.minSize, m_emitter.maxSize), Random.Range(m_emitter.minEnergy, m_emitter.maxEnergy), Color.white, Random.Range(0f, 360f), m_emitter.angularVelocity + Random.Range(-m_emitter.rndAngularVelocity, m_emitter.rndAngularVelocity));
				distance += m_particleSpacing;
			}
			if (u >= 1f)
			{
				break;
			}
			yield return 0;
			t += Time.deltaTime;
		}
	}
}
