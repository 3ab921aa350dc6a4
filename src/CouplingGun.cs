/*
 * Moves a gun sprite toward the input position, clamped to a rectangle, and accelerates then
 * brakes so that it eases to a stop. It flashes when fired. Seeking reports whether it is still
 * travelling; CouplingPuzzle sets IgnoreInput to freeze the target and waits on Seeking before
 * firing.
 */
using UnityEngine;
using System;

public class CouplingGun : MonoBehaviour
{
	public Sprite m_flash;

	public Boolean Seeking { get; set; }
	public Boolean IgnoreInput { get; set; }
	
	public Rect m_constraints;
	public Single m_accel;
	public Vector2 m_offset;
	public AudioClip m_fireSFX;
	
	protected Vector3 m_target;
	protected Single m_speed;

	protected SpriteUV m_flashUV;
	
	public void Fire()
	{
		AudioManager.PlaySFX(m_fireSFX);
		m_flash.SetSpriteUV(m_flashUV);
		m_flash.FadeToSpriteUV(null, 0.25f);
	}
	
	protected void Start()
	{
		// The flash's starting UV is stored and the flash hidden; Fire shows it again and fades it
		// out over 0.25 s.
		m_flashUV = m_flash.GetSpriteUV();
		m_flash.SetSpriteUV(null);
	}
	
	protected void Update()
	{
		if (!IgnoreInput)
		{
			m_target = new Vector3
			(
				Mathf.Clamp(HybridInput.LastInputPosition.x + m_offset.x, m_constraints.xMin, m_constraints.xMax),
				Mathf.Clamp(HybridInput.LastInputPosition.y + m_offset.y, m_constraints.yMin, m_constraints.yMax),
				this.transform.position.z
			);
		}
		
		Single distToTarget = (this.transform.position - m_target).magnitude;
		
		// Seeking is true while more than one frame's travel remains.
		Seeking = distToTarget > (m_speed * Time.deltaTime);
		this.transform.position = Vector3.MoveTowards(this.transform.position, m_target, m_speed * Time.deltaTime);
		
		if (Seeking)
		{
			// The gun speeds up until the remaining distance reaches the stopping distance, then
			// slows down, with speed clamped at zero.
			if (distToTarget > BrakingDistance())
			{
				m_speed += m_accel * Time.deltaTime;
			}
			else
			{
				m_speed = Mathf.Max(m_speed - m_accel * Time.deltaTime, 0f);
			}
		}
	}
	
	protected Single BrakingDistance()
	{
		// Stopping distance v²/(2a): with speed 400 and m_accel 800 this is 160000 / 1600 = 100
		// units.
		return (m_speed * m_speed) / (2 * m_accel);
	}
}
