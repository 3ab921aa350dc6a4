/*
 * One fuse. Both Removed and ValidMove re-derive its visibility: hidden when removed, glowing when
 * valid, and plain otherwise. A press on a valid fuse removes it and tells the parent puzzle,
 * which then resets ValidMove on every fuse.
 */
using UnityEngine;
using System;

public class FuseRemoveFuse : MonoBehaviour
{
	protected Boolean m_removed;
	protected Boolean m_validMove;
	
	public Vector2 m_gridPosition;
	public Sprite m_validMoveGlow;
	
	public AudioClip m_onRemovalSFX;
	
	public Boolean Removed
	{
		get { return m_removed; }
		set
		{
			m_removed = value;
			// Both setters run the same three-way check, so the sprites stay correct whichever
			// flag changes last.
			if (Removed)
			{
				this.renderer.enabled = false;
				m_validMoveGlow.renderer.enabled = false;
			}
			else if (ValidMove)
			{
				this.renderer.enabled = true;
				m_validMoveGlow.renderer.enabled = true;
			}
			else
			{
				this.renderer.enabled = true;
				m_validMoveGlow.renderer.enabled = false;
			}
		}
	}
	
	public Boolean ValidMove
	{
		get { return m_validMove; }
		set
		{
			m_validMove = value;
			if (Removed)
			{
				this.renderer.enabled = false;
				m_validMoveGlow.renderer.enabled = false;
			}
			else if (ValidMove)
			{
				this.renderer.enabled = true;
				m_validMoveGlow.renderer.enabled = true;
			}
			else
			{
				this.renderer.enabled = true;
				m_validMoveGlow.renderer.enabled = false;
			}
		}
	}
	
	public FuseRemove ParentPuzzle { get; set; }
	
	protected void OnInputDown()
	{
		// Presses on fuses that aren't valid moves are ignored silently.
		if (ValidMove)
		{
			Removed = true;
			AudioManager.PlaySFX(m_onRemovalSFX);
			ParentPuzzle.FuseRemoved(this);
		}
	}
}
