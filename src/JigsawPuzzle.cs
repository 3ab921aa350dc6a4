using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent( typeof( JigsawPuzzleItemCatcher ) )]
public class JigsawPuzzle : DWPuzzle
{
	public JigsawPiece[] m_pieces;
	public StateBoolArray m_piecePlaced;
	public StateBoolArray m_pieceLocked;
	public AudioClip m_correctPlacementSFX;

	/// <summary>
	/// Activates the puzzle only once no item is demanded by more unplaced pieces than its
	/// SupposedQuantity allows; for example, three unplaced pieces wanting an item with quantity
	/// two keep it inactive. A solved puzzle, every piece locked, as on a return visit, stays inactive.
	/// </summary>
	public void CheckActive()
	{
		if( Array.TrueForAll<JigsawPiece>( m_pieces, p => p.Locked ) )
		{
			return;
		}

		Dictionary<InventoryItem, int> itemDict = new Dictionary<InventoryItem,int>();

		for( int i = 0; i < m_pieces.Length; ++i )
		{
			JigsawPiece piece = m_pieces[i];

			if( !piece.Placed )
			{
				if( itemDict.ContainsKey( piece.m_item ) )
				{
					itemDict[piece.m_item]++;
				}
				else
				{
					itemDict[piece.m_item] = 1;
				}

				// are we adding too many to the puzzle?
				if( itemDict[piece.m_item] > piece.m_item.SupposedQuantity() )
				{
					return;
				}
			}
		}

		// we're good to go
		Active = true;
	}

	public bool ItemUsedOnPuzzle( InventoryItem item )
	{
		// j counts only pieces that have an item, so it indexes m_piecePlaced, which Start sizes
		// to those pieces alone; m_pieceLocked uses i instead.
		int j = 0;
		for( int i = 0; i < m_pieces.Length; ++i )
		{
			// discount unused pieces in the array
			if( m_pieces[i].m_item == null ) continue;

			// The first unplaced piece wanting this item takes it, so duplicate items fill pieces
			// in array order.
			if( m_pieces[i].m_item == item && !m_pieces[i].Placed )
			{
				m_pieces[i].Placed = true;
				m_pieces[i].transform.position = new Vector3( HybridInput.LastInputPosition.x, HybridInput.LastInputPosition.y, m_pieces[i].transform.position.z );
				m_pieces[i].m_itemConsumedCountVar.Value++;
				m_piecePlaced.Value[j] = true;

				// CheckActive runs after Placed is set, so the piece just placed no longer counts
				// against its item's quantity.
				CheckActive();

				m_pieces[i].CheckProximity();

				return true;
			}
			
			j++;
		}

		return false;
	}

	public void CheckCompleted()
	{
		for( int i = 0; i < m_pieces.Length; ++i )
		{
			if( m_pieces[i].Locked )
			{
				m_pieceLocked.Value[i] = true;
			}
		}

		// TrueForAll is true for an empty array, so a puzzle with no pieces completes on the first
		// check.
		if( Array.TrueForAll<JigsawPiece>( m_pieces, p => p.Locked ) )
		{
			StartCoroutine( OnCompleted() );
		}
	}

	// go through the pieces and push the ones that are placed but unlocked to
	// a distant z so that they don't interfere with locked pieces
	public void SortPieces()
	{
		JigsawPiece[] sortedPieces = new JigsawPiece[m_pieces.Length];
		Array.Copy(m_pieces, sortedPieces, m_pieces.Length);
		// Sorted by Timestamp ascending, so the newest loose piece gets the largest i and
		// therefore the lowest z, 10 units per step below m_loosePieceZ.
		Array.Sort( sortedPieces, (x, y) => { 
				if(x.Timestamp > y.Timestamp)
					return 1;
				else if (x.Timestamp < y.Timestamp)
					return -1;
				else
					return 0; 
		});

		for( int i = 0; i < sortedPieces.Length; ++i )
		{
			JigsawPiece piece = sortedPieces[i];

			if( piece.Placed && !piece.Locked )
			{
				piece.transform.position = new Vector3( piece.transform.position.x, piece.transform.position.y, piece.m_loosePieceZ - i*10 );
			}
		}
	}

	public List<InventoryItem> DesiredItems()
	{
		List<InventoryItem> desire = new List<InventoryItem>();
		foreach( JigsawPiece piece in m_pieces )
		{
			desire.Add( piece.m_item );
		}
	
		return desire;
	}

	public override void Skip()
	{
		// Skipping still bumps the consumed count for each unplaced piece and sets every placed and
		// locked flag, so the saved state matches a puzzle that was solved by hand.
		int j = 0;
		for( int i = 0; i < m_pieces.Length; ++i )
		{
			if( !m_pieces[i].Placed )
			{
				m_pieces[i].m_itemConsumedCountVar.Value++;
				m_pieces[i].Placed = true;
			}
			if( m_pieces[i].m_item != null )
				m_piecePlaced.Value[j++] = true;
		}

		for( int i = 0; i < m_pieces.Length; ++i )
		{
			m_pieces[i].MoveToGoalPoint();
			m_pieces[i].Locked = true;
			m_pieceLocked.Value[i] = true;
		}

		base.Skip();
	}

	protected void Start()
	{
		// An empty saved array means no progress yet; the placed flags cover only pieces with an
		// item, while the locked flags cover every piece.
		if( m_piecePlaced.Value.Length == 0 )
		{
			JigsawPiece[] itemPieces = Array.FindAll( m_pieces, jp => jp.m_item != null );
			m_piecePlaced.Value = new bool[itemPieces.Length];
		}

		if( m_pieceLocked.Value.Length == 0 )
		{
			m_pieceLocked.Value = new bool[m_pieces.Length];
		}

		int count = 0;
		for( int i = 0; i < m_pieces.Length; ++i )
		{
			m_pieces[i].ParentPuzzle = this;

			if( m_pieces[i].m_item == null )
			{
				// A piece without an item starts out placed, so it never blocks CheckActive and
				// takes no slot in m_piecePlaced.
				m_pieces[i].Placed = true;
			}
			else
			{
				m_pieces[i].Placed = m_piecePlaced.Value[count];
				count++;
			}

			if( m_pieceLocked.Value[i] )
			{
				m_pieces[i].MoveToGoalPoint();
				m_pieces[i].Locked = true;
			}
		}
		
		// Runs after restoring placed flags so a saved game can come back already active.
		CheckActive();
	}
}
