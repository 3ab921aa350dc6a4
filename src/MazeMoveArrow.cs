/*
 * Moves the character to this arrow's node when input is released on the arrow.
 */
using UnityEngine;

public class MazeMoveArrow : MonoBehaviour
{
	public MazeCharacter m_character;
	public MazeNode m_node;
	
	protected void OnInputUp()
	{
		m_character.MoveTo( m_node );
	}
}
