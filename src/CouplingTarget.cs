/*
 * A target that, once shot off, hides its crosshairs and moves up and to the right at 1200 units
 * per second each frame. Releasing input on it asks the parent CouplingPuzzle to fire at it.
 */
using UnityEngine;
using System;

[AddComponentMenu("Scripts/CouplingTarget")]
public class CouplingTarget : MonoBehaviour
{
	public Sprite m_crosshairs;
	
	protected Boolean m_shotOff;
	
	public CouplingPuzzle ParentPuzzle { get; set; }
	
	public Boolean ShotOff
	{
		get { return m_shotOff; }
		set
		{
			m_shotOff = value;
			// Setting the flag back to false leaves the crosshairs hidden.
			if (value)
			{
				m_crosshairs.SetSpriteUV(null);
			}
		}
	}
	
	protected void OnInputUp()
	{
		ParentPuzzle.FireGunAt(this);
	}
	
	protected void Update()
	{
		if (ShotOff)
		{
			transform.position += new Vector3(1200 * Time.deltaTime, 1200 * Time.deltaTime, 0);
		}
	}
}
