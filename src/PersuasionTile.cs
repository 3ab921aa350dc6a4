using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Represents a tile that may or may not be valid to flip.
/// </summary>
public class PersuasionTile : MonoBehaviour
{
	public const float kFlipTime = 0.15f;
	
	public Vector2 m_gridPosition;
	
	public Sprite NumberSprite { get; set; }
	
	public int m_number;
	
	public bool ValidMove { get; set; }
	public Persuasion ParentPuzzle { get; set;}
	public bool Flipped {
		get { return m_flipped; }
	}
	
	public SpriteUV m_unflipped;
	
	protected bool m_flipped;
	protected SpriteUV m_flippedUV;
	
	/// <summary>
	/// Sets up the Flipped image UV based on the parent puzzle's
	/// sprite atlas and flipped image UV offsets.
	/// </summary>
	public void SetupFlippedUV()
	{
		// Each tile gets its own SpriteUV instance, so setting one tile's UVs does not affect the
		// others.
		m_flippedUV = ScriptableObject.CreateInstance(typeof(SpriteUV)) as SpriteUV;
		m_flippedUV.atlas = ParentPuzzle.m_flippedImage.atlas;
		m_flippedUV.solid = ParentPuzzle.m_flippedImage.solid;
		m_flippedUV.transposed = ParentPuzzle.m_flippedImage.transposed;
		
		m_flippedUV.uvs = ParentPuzzle.GetFlippedTileUVs(m_gridPosition);
		// Fixed 100x100 size, the same 100-unit spacing MakeGrid uses.
		m_flippedUV.size = new Vector2(100, 100);
	}
	
	/// <summary>
	/// Returns a coroutine reference for flipping this tile
	/// </summary>
	public Coroutine FlipTile()
	{
		return StartCoroutine(_FlipTile());
	}
	
	public void UnflipTile()
	{
		// Clearing this flag ends any _FlipTile still running the next time it checks.
		m_flipped = false;
		transform.rotation = Quaternion.Euler(0, 0, 0);
		GetComponent<Sprite>().SetSpriteUV(m_unflipped);
		
		if(NumberSprite) {
			NumberSprite.renderer.enabled = true;
		}
	}
	
	protected void OnInputDown()
	{
		// The tile flips and its move is recorded only when the puzzle has marked it valid.
		if(ValidMove) {
			FlipTile();
			ParentPuzzle.TileFlipped(this);
		}
	}
	
	protected IEnumerator _FlipTile()
	{
		if(NumberSprite) {
			NumberSprite.renderer.enabled = false;
		}
	
		// Perform the flip around its Y axis
		m_flipped = true;	
		// The first half turns the tile edge-on at 90 degrees, the face is swapped while it is
		// unseen, and the second half turns it back.
		for(float t = 0; t < kFlipTime; t += Time.deltaTime) {
			transform.rotation = Quaternion.Euler(0, Mathf.Lerp(0, 90f, t / kFlipTime), 0);
			
			yield return 1;
			
			// If the tile is unflipped in between this coroutine,
			// break off this one.
			if(!m_flipped) {
				yield break;
			}
		}
		
		GetComponent<Sprite>().SetSpriteUV(m_flippedUV);
		
		for(float t = 0; t < kFlipTime; t += Time.deltaTime) {
			transform.rotation = Quaternion.Euler(0, Mathf.Lerp(90f, 0, t / kFlipTime), 0);
			
			yield return 1;
			
			// If the tile is unflipped in between this coroutine,
			// break off this one.
			if(!m_flipped) {
				yield break;
			}
		}
		
		// Snaps to the exact end pose, because the loop stops short of t == kFlipTime.
		transform.rotation = Quaternion.Euler(0, 0, 0);
	}
	
	/// <summary>
	/// Clones this game object to complete a 4x4 tile grid starting from this
	/// tile. Select from the context menu of the component
	/// </summary>
	[ContextMenu("4x4")]
	protected void MakeGrid()
	{
		for(int i = 0; i < 4; ++i) {
			for(int j = 0; j < 4; ++j) {
				// Skips (0, 0), which is this tile.
				if(i == 0 && j == 0) {
					continue;
				}
				
				// The 100-unit spacing matches the tile size.
				PersuasionTile p = (PersuasionTile)Instantiate(this, new Vector3(transform.position.x + i * 100,
					transform.position.y + j * 100, transform.position.z), Quaternion.identity);
					
				p.m_gridPosition = new Vector2(i, j);
			}
		}
	}
}
