using UnityEngine;
using System;

/// <summary>
/// Place in tile grid, arrows are fixed and won't move.
/// </summary>
public class PersuasionArrow : MonoBehaviour
{
	/// <summary>
	/// Grid offset from the last flipped tile that this arrow marks, such as (1, 0).
	/// </summary>
	public Vector2 m_offset;
	
	public void Hide()
	{
		renderer.enabled = false;
	}
	
	/// <summary>
	/// Searches the puzzle for a valid move in one grid space away
	/// from the source tile that matches its offset.
	/// </summary>
	public void Seek(PersuasionTile[] tiles, PersuasionTile source)
	{
		// Find a valid move that's away from this tile by the offset given
		PersuasionTile nextTile = Array.Find(tiles, t => t.ValidMove
			&& (t.m_gridPosition - source.m_gridPosition - m_offset).magnitude < 0.1f);
		
		// No targets to point to?
		if(!nextTile) {
			renderer.enabled = false;
		
		// A target to point to
		} else {		
			renderer.enabled = true;
			// Placed 5 units toward the camera so the arrow draws in front of the tile and its
			// number sprite.
			transform.position = nextTile.transform.position - Vector3.forward * 5f;
		}
	}
}
