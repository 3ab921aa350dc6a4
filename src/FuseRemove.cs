/*
 * A fuse puzzle in which fuses are removed one at a time. After each removal, only the remaining
 * fuses in the same grid row or column as the last one removed can be taken next. Fuses report
 * removals to FuseRemoved, which either completes the puzzle or recomputes valid moves. Revert
 * restores every fuse and makes all of them valid again.
 */
using UnityEngine;
using System;

public class FuseRemove : DWPuzzle
{
	public FuseRemoveFuse[] m_fuses;
	
	public void FuseRemoved(FuseRemoveFuse fuse)
	{
		if (!CheckCompleted())
		{
			SetValidMovesFrom(fuse);
		}
	}
	
	public void Revert()
	{
		foreach (var fuse in m_fuses)
		{
			fuse.Removed = false;
		}
		SetValidMovesFrom(null);
	}
	
	protected void Start()
	{
		for (Int32 i = 0; i < m_fuses.Length; ++i)
		{
			m_fuses[i].ParentPuzzle = this;
		}
		
		SetValidMovesFrom(null);
	}
	
	protected void OnZoomupBeganOpening()
	{
		Active = true;
	}
	
	protected Boolean CheckCompleted()
	{
		if (Array.TrueForAll(m_fuses, delegate(FuseRemoveFuse fuse) { return fuse.Removed; }))
		{
			StartCoroutine(OnCompleted());
			return true;
		}
		return false;
	}
	
	protected void SetValidMovesFrom(FuseRemoveFuse fuse)
	{
		// A null fuse, as passed from Start or Revert, means there is no last move, so every
		// remaining fuse is valid.
		if (!fuse)
		{
			foreach (var otherFuse in m_fuses)
			{
				otherFuse.ValidMove = !otherFuse.Removed;
			}
		}
		else
		{
			foreach (var otherFuse in m_fuses)
			{
				// The grid coordinates are compared with exact float equality. For example, after
				// removing the fuse at (1, 2), fuses at (1, 0) and (3, 2) stay valid and (0, 0)
				// doesn't.
				otherFuse.ValidMove = !otherFuse.Removed &&
					(otherFuse.m_gridPosition.x == fuse.m_gridPosition.x ||
					otherFuse.m_gridPosition.y == fuse.m_gridPosition.y);
			}
		}
	}
}
