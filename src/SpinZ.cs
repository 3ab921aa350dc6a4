/*
 * Turns the object about its local Z axis by m_spinRate degrees per second.
 */
using UnityEngine;

public class SpinZ : MonoBehaviour
{
	public float m_spinRate = 0;

	protected void Update()
	{
		transform.localEulerAngles = transform.localEulerAngles + Vector3.forward * m_spinRate * Time.deltaTime;
	}
}
