/*
 * Activates at startup and places the character on the start node. Completes when the character
 * reaches a goal node.
 */
using UnityEngine;

public class Maze : DWPuzzle
{
	public MazeCharacter m_character;
	public MazeNode m_start;
	public MazeNode[] m_allNodes;

	public void Complete()
	{
		StartCoroutine( OnCompleted() );
	}
	
	protected void Start()
	{
		Active = true;
		
		m_character.PlaceAt( m_start );
	}
}
