/*
 * Holds the peg currently sitting in one puzzle slot and plays that slot's tone clip.
 */
using UnityEngine;

public class PegSlot : MonoBehaviour
{
	public AudioClip m_tone;

	public Peg Occupant
	{
		get; 
		set;
	}

	public void PlayTone()
	{
		AudioManager.PlaySFX(m_tone);
	}
}
