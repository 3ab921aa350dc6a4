using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using Object = UnityEngine.Object;

/// <summary>
/// Manages the content and logic of the Persuasion puzzle.
/// <para><b>Features:</b></para>
/// <list type="bullet">
///		<item>Has an animating person's face driven by a clip counter</item>
///		<item>Fills grid-oriented tiles with the same image, but in Flipped state</item>
///		<item>Tiles may be flipped by the player</item>
///		<item>Plays a sequence of clips only when stumbled upon in order</item>
/// </list>
/// </summary>
public class Persuasion : DWPuzzle
{
	// Subtitled clips paired with each face
	public SubtitledAudio[] m_clips;
	
	/// <summary>
	/// One entry per face step; Update picks an entry from the ratio of clips played to clip count.
	/// </summary>
	public SpriteUV[] m_faceUVs;
	public Sprite m_faceSprite;
	
	public PersuasionArrow[] m_arrows;
	
	// Tiles
	public PersuasionTile[] m_tiles;
	
	/// <summary>
	/// Image on flipped side of the tile.
	/// The tile grid is laid out over the sprite atlas and
	/// also the flipped image itself.
	/// </summary>
	public SpriteUV m_flippedImage;
	
	/// <summary>
	/// Size of the tile grid over the flipped image.
	/// </summary>
	public Vector2 m_tileCount;
	
	/// <summary>
	/// Indexed by tile number minus one, so it needs at least as many entries as the highest tile
	/// number.
	/// </summary>
	public Sprite[] m_numberSprites;
	
	public AudioClip m_tileFlipSound;

	// Action History	
	protected List<PersuasionTile> m_undoList = new List<PersuasionTile>();
	/// <summary>
	/// Starts at 1 because tile numbers are 1-based; tiles with number 0 or less are unnumbered.
	/// </summary>
	protected int m_nextNumber = 1;	// Keep track of the next number to be triggered
	
	/// <summary>
	/// Counts clips the player has earned; Update plays clips until m_currentClip catches up to
	/// this.
	/// </summary>
	protected int m_maxClip;	// Maximum clip that has been unlocked (only moves forward)
	protected int m_currentClip;// Clip being played
	protected int m_currentFace;// Current face animation
	
	/// <summary>
	/// Finds the UV coordinates of the flipped side of the sprite of the tile at a given grid coordinate
	/// </summary>
	public Rect GetFlippedTileUVs(Vector2 tilePosition)
	{
		// Example: tile (1, 2) on a 4x4 grid gives pos (0.25, 0.5), a quarter and a half of the
		// way across the flipped image.
		Vector2 pos = new Vector2(tilePosition.x / m_tileCount.x, tilePosition.y / m_tileCount.y);
		Rect r = m_flippedImage.uvs;
		
		return new Rect(r.x + pos.x * r.width, r.y + pos.y * r.height,
			r.width / m_tileCount.x, r.height / m_tileCount.y);
	}
	
	/// <summary>
	/// Adds the tile to the history and act accordingly.
	/// The tile is already flipped.
	/// </summary>
	public void TileFlipped(PersuasionTile tile)
	{
		// Every flip is recorded, even one that does not advance the sequence, so Undo unwinds
		// flips in exact reverse order.
		m_undoList.Add(tile);
		
		// If this is the next number, raise the requirement and queue
		// another clip to play
		if(tile.m_number == m_nextNumber) {
			m_nextNumber++;
			m_maxClip++;
		}
		
		// Once the puzzle is complete, valid moves are not recomputed, because OnCompleted clears
		// them.
		if(!CheckCompleted()) {
			SetValidMovesFrom(tile);
		}
		
		AudioManager.PlaySFX(m_tileFlipSound);
	}
	
	/// <summary>
	/// Unflips the last tile in history
	/// </summary>
	public void Undo()
	{
		if(m_undoList.Count > 0) {
			
			AudioManager.PlaySFX(m_tileFlipSound);
			
			PersuasionTile tile = m_undoList[m_undoList.Count - 1];
			
			tile.UnflipTile();
			// Any numbered tile rolls the counters back by one, even if it was flipped out of
			// order and never advanced them.
			if(tile.m_number > 0) {
				m_nextNumber--;
				m_maxClip--;
				
				// If we've rewinded so far that we've passed
				// the current clip, rewind to reset it.
				if(m_currentClip > m_maxClip) {
					// This clamp keeps Update from playing a clip the player no longer has
					// unlocked.
					m_currentClip = m_maxClip;
				}
			}
			m_undoList.RemoveAt(m_undoList.Count - 1);
			
			// With an empty history, any tile that is allowed to start can be picked, exactly as
			// in Start.
			if(m_undoList.Count == 0) {
				SetValidMovesFrom(null);
			} else {
				SetValidMovesFrom(m_undoList[m_undoList.Count - 1]);
			}
		}
	}
	
	/// <summary>
	/// Reset all the tiles to their initial state
	/// </summary>
	public void Revert()
	{
		foreach(PersuasionTile tile in m_tiles) {
			if(tile.Flipped) {
				tile.UnflipTile();
			}
		}
		
		m_undoList.Clear();
		// m_currentFace is left unchanged here; Update fades the face back on the next frame.
		m_maxClip = 0;
		m_currentClip = 0;
		m_nextNumber = 1;
		SetValidMovesFrom(null);
	}
	
	protected void Start()
	{
		Active = true;
		for(int i = 0; i < m_tiles.Length; ++i) {
			m_tiles[i].ParentPuzzle = this;
			m_tiles[i].SetupFlippedUV();
			int n = m_tiles[i].m_number;
			if(n > 0) {
				// The number sprite moves one unit toward the camera so it draws over its tile.
				m_tiles[i].NumberSprite = m_numberSprites[n - 1];
				m_numberSprites[n - 1].transform.position = m_tiles[i].transform.position - Vector3.forward;
				m_numberSprites[n - 1].renderer.enabled = true;
			}
		}
		
		SetValidMovesFrom(null);
	}
	
	/// <summary>
	/// Checks if the puzzle is completed and if so, starts
	/// the completion sequence coroutine.
	/// </summary>
	protected bool CheckCompleted()
	{
		// Unnumbered tiles do not need to be flipped; every tile numbered 1 or more must be.
		if(Array.TrueForAll(m_tiles, tile => tile.m_number <= 0 || tile.Flipped)) {
			StartCoroutine(OnCompleted());
			return true;
		}
		
		return false;
	}
	
	protected override IEnumerator OnCompleted()
	{
		SkippableLockout.Add();
		
		// Flip all remaining tiles
		foreach(PersuasionTile tile in m_tiles) {
			if(!tile.Flipped) {
				tile.FlipTile();
			}
			
			// Called once per tile; a single call after the loop would give the same result.
			SetValidMovesFrom(null);
		}
		
		// Unlocks every remaining clip so they all play before completion continues.
		m_maxClip = m_clips.Length;
		
		// While subtitles are still playing and clips are playing...
		while(Subtitles.IsPlaying() || m_currentClip < m_maxClip) {
			// Waits until the last clip is started and its subtitle has finished.
			yield return 1;
		}
		
		yield return new WaitForSeconds(0.3f);
		SkippableLockout.Subtract();
		
		StartCoroutine(base.OnCompleted());
	}
	
	protected override void Update()
	{
		base.Update();
		
		// Lock and load
		if(m_maxClip > m_currentClip && !Subtitles.IsPlaying()) {
			Subtitles.PlaySubtitle(m_clips[m_currentClip]);
			m_currentClip++;
		}
		
		// Find the current face UV
		int newFace = (int)((float)m_currentClip / m_clips.Length * (m_faceUVs.Length - 1));
		if(newFace != m_currentFace) {
			m_faceSprite.FadeToSpriteUV(m_faceUVs[newFace], 0.3f);
			m_currentFace = newFace;
		}
	}
	
	protected void SetValidMovesFrom(PersuasionTile tile)
	{
		
		// If last tile is reverted
		if(!tile) {
			
			// All unflipped tiles that haven't appeared yet are valid
			foreach(PersuasionTile m in m_tiles) {
				// A tile is valid when it is unflipped and its number is no higher than the next
				// one due, or it is unnumbered.
				m.ValidMove = !(m.Flipped || m.m_number > m_nextNumber);
			}
			
			// Hide arrows
			foreach(PersuasionArrow a in m_arrows) {
				a.Hide();
			}
			
		// If a branch of tiles
		} else {
			
			// Only tiles that: are distance <1.5 from this tile, that are not flipped,
			// and has a number that has been shown already are valid
			foreach(PersuasionTile m in m_tiles) {
				// The 1.5 limit lets the eight surrounding tiles through, diagonals included (√2 ≈
				// 1.41), but no tile two steps away.
				m.ValidMove = (!m.Flipped) && (m.m_number <= m_nextNumber) && ((m.m_gridPosition - tile.m_gridPosition).magnitude < 1.5f);
			}
			
			// Look for arrows
			foreach(PersuasionArrow a in m_arrows) {
				a.Seek(m_tiles, tile);
			}
		}
	}
}
