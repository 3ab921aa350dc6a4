/*
 * Plays its sound and asks the Cryopuzzle to shift one row by m_direction slots, even when that
 * move is then refused.
 */
using UnityEngine;
using System;

public class CryoRackButton : MonoBehaviour
{
	public TubeLevel m_level;
	public Int32 m_direction;
	public Cryopuzzle m_puzzle;
	
	public AudioClip m_sfx;
	
	protected void OnInputDown()
	{
		AudioManager.PlaySFX(m_sfx);
		m_puzzle.MoveTubes(m_level, m_direction);
	}
}
