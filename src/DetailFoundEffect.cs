/*
 * Turns off its particle emitter once m_emitTime seconds have passed and destroys the object after
 * m_lifeTime seconds. The flag limits the emitter call to one.
 */
using UnityEngine;

public class DetailFoundEffect : MonoBehaviour
{
	public float m_emitTime;
	public float m_lifeTime;
	protected float m_timeAlive;
	protected bool m_emitting = true;

	protected void Update()
	{
		m_timeAlive += Time.deltaTime;
		if (m_timeAlive > m_emitTime && m_emitting)
		{
			m_emitting = false;
			GetComponent<ParticleEmitter>().emit = false;
		}
		if (m_timeAlive > m_lifeTime)
		{
			Object.Destroy(gameObject);
		}
	}
}
