using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Contains a list of pieces on a scrolling paper that can be moved to slots,
/// in which a button starts a sequence that ensures that each piece is in its
/// proper place before signaling the puzzle as complete.
/// </summary>
public class ScrollPuzzle : DWPuzzle
{
	public ScrollPiece[] m_pieces;
	public ScrollPieceSlot[] m_slots;
	
	public Sprite[] m_crescents;
	/// <summary>
	/// LocalText key for the assemble button label.
	/// </summary>
	public const string m_assemblyKey = "Assemble";
	
	public AudioClip m_sectionFuseSFX1;
	public AudioClip m_sectionFuseSFX2;
	public AudioClip m_assemblyFailSFX;
	public AudioClip m_assemblySuccessSFX;
	
	public Animation m_animation;
	
	public OnGUIText m_assemblyText;
	
	public Sprite m_assemblyButton;
	
	public void TryAssemble()
	{
		StartCoroutine(AssemblyCoroutine());
	}
	
	/// <summary>
	/// Book keeping function called when two pieces are tracked as swapped
	/// </summary>
	public void Swap(ScrollPiece x, ScrollPiece y)
	{
		// Both pieces must be in m_pieces; if either is missing its index stays -1.
		int xIndex = -1, yIndex = -1;
		for(int i = 0; i < m_pieces.Length; ++i) {
			if(m_pieces[i] == x) {
				xIndex = i;
			}
			if(m_pieces[i] == y) {
				yIndex = i;
			}
		}
		
		m_pieces[yIndex] = x;
		m_pieces[xIndex] = y;
	}
	
	public override void Skip()
	{
		StartCoroutine(SkipCoroutine());
	}
	
	protected void Start()
	{
		Active = true;
		m_assemblyText.Text = LocalText.Get(m_assemblyKey);
		m_assemblyText.Visible = true;
	}
	
	protected IEnumerator AssemblyCoroutine()
	{
		SkippableLockout.Add();
		
		// The first five pieces form the top row and the next five the bottom row, so ten pieces
		// are expected.
		ScrollPiece[] top = new ScrollPiece[5];
		Array.Copy(m_pieces, 0, top, 0, 5);
		
		ScrollPiece[] bottom = new ScrollPiece[5];
		Array.Copy(m_pieces, 5, bottom, 0, 5);
		
		foreach(ScrollPieceSlot slot in m_slots) {
			slot.FadeOut();
		}
		
		// The top row runs at the same time as the bottom row; only the bottom row is awaited, and
		// both take the same fixed second.
		StartCoroutine(AssembleSectionCoroutine(top));
		yield return StartCoroutine(AssembleSectionCoroutine(bottom));
		
		bool complete = true;
		for(int i = 0; i < m_pieces.Length; ++i) {
			// The last piece must have no m_socketsInto, or i + 1 would read past the end of the
			// array.
			if(m_pieces[i].m_socketsInto != null && m_pieces[i].m_socketsInto != m_pieces[i + 1]) {
				complete = false;
				break;
			}
		}
		
		// Puzzle is complete if all pieces are aligned
		if(complete) {
			StartCoroutine(OnCompleted());
		
		// On failed attempt, play failure sequence
		} else {
			AudioManager.PlaySFX(m_assemblyFailSFX);

			SpriteUV crescentUV = m_crescents[0].GetSpriteUV();
			
			// Wiggle out crescents that line up
			for(int i = 0; i < (m_pieces.Length / 2) - 1; ++i) {
				if(m_pieces[i].m_socketsInto == m_pieces[i + 1]) {
					m_pieces[i].m_crescent.renderer.enabled = true;
					m_pieces[i].m_crescent.FadeToSpriteUV(null, 1);
				}
			}
			for(int i = (m_pieces.Length / 2); i < m_pieces.Length - 1; ++i) {
				if(m_pieces[i].m_socketsInto == m_pieces[i + 1]) {
					m_pieces[i].m_crescent.renderer.enabled = true;
					m_pieces[i].m_crescent.FadeToSpriteUV(null, 1);
				}
			}
			
			yield return new WaitForSeconds(1f);
			
			// Put back sprite used by FadeToSpriteUV on crescents
			for(int i = 0; i < m_crescents.Length; ++i) {
				m_crescents[i].renderer.enabled = false;
				m_crescents[i].SetSpriteUV(crescentUV);
			}
			
			StartCoroutine(DisassemblyCoroutine());
		}
		
		SkippableLockout.Subtract();
	}
	
	protected IEnumerator DisassemblyCoroutine()
	{
		SkippableLockout.Add();
		
		ScrollPiece[] top = new ScrollPiece[5];
		Array.Copy(m_pieces, 0, top, 0, 5);
		
		ScrollPiece[] bottom = new ScrollPiece[5];
		Array.Copy(m_pieces, 5, bottom, 0, 5);
		
		StartCoroutine(DisassembleSectionCoroutine(top));
		yield return StartCoroutine(DisassembleSectionCoroutine(bottom));
		
		foreach(ScrollPieceSlot slot in m_slots) {
			slot.FadeIn();
		}
		
		SkippableLockout.Subtract();
	}
	
	protected IEnumerator AssembleSectionCoroutine(ScrollPiece[] pieces)
	{
		// Assign Z positions
		for(int i = 0; i < pieces.Length; ++i) {
			// Gives each piece in a row its own z, from -10 upward, so the overlapping seams draw
			// in a fixed order.
			pieces[i].transform.position = new Vector3(pieces[i].transform.position.x, pieces[i].transform.position.y, -10+i);		
		}
		
		// Calculate the width of the assembled section
		// so the section can be centered
		float assembledWidth = 0;
		for(int i = 0; i < pieces.Length; ++i) {
			// The anchor sits one left-width after the running total; the overlap added next is
			// the match width or the fail width.
			assembledWidth += pieces[i].m_leftWidth * pieces[i].transform.lossyScale.x;
			pieces[i].AssemblyX = assembledWidth;
			
			// If there's another piece and this is its socket
			if(i < pieces.Length - 1 && pieces[i].m_socketsInto == pieces[i + 1]) {
				assembledWidth += pieces[i].m_matchWidth * pieces[i].transform.lossyScale.x;
			}
			
			// Otherwise
			else {
				assembledWidth += pieces[i].m_failWidth * pieces[i].transform.lossyScale.x;
			}
		}
		
		for(int i = 0; i < pieces.Length; ++i) {
			// Subtracting half the total centres the row on x = 0.
			pieces[i].AssembleTo(pieces[i].AssemblyX - assembledWidth / 2f);
		}
		
		yield return new WaitForSeconds(1);
	}
	
	protected IEnumerator DisassembleSectionCoroutine(ScrollPiece[] pieces)
	{
		for(int i = 0; i < pieces.Length; ++i) {
			pieces[i].Disassemble();
		}
		
		yield return new WaitForSeconds(1);
	}
	
	protected override IEnumerator OnCompleted()
	{
		SkippableLockout.Add();
		
		Active = false;
		m_assemblyButton.SetSpriteUV(null);
		m_assemblyText.Visible = false;
		
		AudioManager.PlaySFX(m_assemblySuccessSFX);
		yield return new WaitForSeconds(1f);
		
		yield return CompletionFanfare.Go();
		
		// Animate the crescent moons to round out the pieces
		for(int i = 0; i < m_crescents.Length; i+=2) {
			m_crescents[i].renderer.enabled = true;
			m_crescents[i + 1].renderer.enabled = true;
			
			m_crescents[i].FadeToSpriteUV(null, 1f);
			m_crescents[i + 1].FadeToSpriteUV(null, 1f);
			
			AudioManager.PlaySFX(m_sectionFuseSFX1);
			AudioManager.PlaySFX(m_sectionFuseSFX2);
			
			yield return new WaitForSeconds(0.6f);
		}
		
		// Animate pieces fading together and make the key fade out
		m_animation.Play();
		// Waits for the clip to play through before releasing the lockout and starting the queue.
		yield return new WaitForSeconds(m_animation.clip.length);
		
		SkippableLockout.Subtract();
		if(m_actionQueueOnCompleted) {
			if(m_actionQueueOnCompleted.RequiresCritical) {
				m_actionQueueOnCompleted.MakeCritical();
			}

			m_actionQueueOnCompleted.StartActionQueue();
		}
	}
	
	protected IEnumerator SkipCoroutine()
	{
		SkippableLockout.Add();
		
		// Wait one frame for any drag and drops to take place
		yield return 1;
		while(Array.Exists(m_pieces, p => p.InFlight)) {
			yield return 1;
		}
		
		// Check if each place i + 1 holds its piece: the one the previous piece sockets into, or
		// after a row's last piece (and first of all) the next one that no piece sockets into
		for(int i = -1; i < m_pieces.Length - 1; ++i) {
			
			ScrollPiece target = i >= 0 ? m_pieces[i].m_socketsInto : null;
			if(!target)
				target = m_pieces[Array.FindIndex(m_pieces, i + 1, p => !Array.Exists(m_pieces, q => q.m_socketsInto == p))];
			if(m_pieces[i + 1] != target) {
			
				// Find the slot that currently holds the target
				ScrollPieceSlot targetSlot = Array.Find(m_slots, s => s.m_pieceHeld == target);
				
				// Find the slot that's holding the piece in the place the target belongs
				ScrollPieceSlot swapSlot = Array.Find(m_slots, s => s.m_pieceHeld == m_pieces[i + 1]);
				
				// Put the swapping piece into the target's slot
				swapSlot.m_pieceHeld.SailTo(targetSlot.transform.root.InverseTransformPoint(targetSlot.transform.position), 0.3f);
				
				// Move the target to the swap slot and wait for that to complete
				yield return target.SailTo(swapSlot.transform.root.InverseTransformPoint(swapSlot.transform.position), 0.3f);
				
				// Then accounting
				Swap(swapSlot.m_pieceHeld, target);
				
				// Both slots' held references are swapped to match the pieces' new places.
				ScrollPiece temp = targetSlot.m_pieceHeld;
				targetSlot.m_pieceHeld = swapSlot.m_pieceHeld;
				swapSlot.m_pieceHeld = temp;
			}
		}
		
		SkippableLockout.Subtract();
			
		// Now resume normal assembly check
		TryAssemble();
	}
}
