/*
 * Moves a character across maze nodes. At each node it spawns one arrow per neighbour. A tap on an
 * arrow destroys all arrows, then slides and turns the character to that neighbour. On arrival it
 * either completes the maze at a goal node or spawns the next arrows.
 */
using UnityEngine;
using System.Collections;

public class MazeCharacter : MonoBehaviour
{
	public float m_moveTime;
	public float m_rotateSpeed;
	public AudioClip[] m_moveSFX;
	public Maze m_puzzle;
	public MazeMoveArrow m_mazeArrowPrefab;
	public GameObject m_charSprite;
	
	protected MazeNode m_currentNode;
	protected MazeMoveArrow[] m_arrows;
	
	public void PlaceAt( MazeNode n )
	{
		m_currentNode = n;
		transform.position = n.transform.position;
		
		SetupMoves();
	}
	
	public void MoveTo( MazeNode n )
	{
		StartCoroutine( MoveToCoroutine( n ) );
	}
	
	protected IEnumerator MoveToCoroutine( MazeNode node )
	{
		foreach( MazeMoveArrow mma in m_arrows )
		{
			// All arrows are destroyed as the move starts, and new ones appear only after arrival.
			Destroy( mma.gameObject );
		}
		m_charSprite.GetComponent<SpriteAnimation>().Play();
		
		AudioManager.PlaySFX( m_moveSFX );
		float t = 0;
		while( t < m_moveTime )
		{
			// SmoothStep eases the slide in and out over m_moveTime seconds; at half of m_moveTime
			// the character is halfway.
			transform.position = Vector3.Lerp( m_currentNode.transform.position, node.transform.position, Mathf.SmoothStep( 0.0f, 1.0f, t/m_moveTime ) );
			Vector3 fromTo = node.transform.position - m_currentNode.transform.position;
			float angle = Mathf.Atan2( fromTo.y, fromTo.x );
			
			// Turning is capped at m_rotateSpeed degrees per second, so a short move can end
			// before the character fully faces its new direction.
			transform.rotation = Quaternion.RotateTowards( transform.rotation, Quaternion.Euler( 0, 0, angle * Mathf.Rad2Deg ), m_rotateSpeed * Time.deltaTime );
			yield return 1;
			t += Time.deltaTime;
		}
		
		// Snaps to the exact node, since the last lerp step stops short of t reaching m_moveTime.
		transform.position = node.transform.position;
		m_currentNode = node;
		m_charSprite.GetComponent<SpriteAnimation>().Stop();
		
		if( node.m_isGoal )
		{
			m_puzzle.Complete();
		}
		else
		{
			SetupMoves();
		}
	}
	
	protected void SetupMoves()
	{
		m_arrows = new MazeMoveArrow[m_currentNode.m_neighbours.Length];
		for( int i = 0; i < m_arrows.Length; ++i )
		{
			Vector3 fromTo = m_currentNode.m_neighbours[i].transform.position - m_currentNode.transform.position;
			float angle = Mathf.Atan2( fromTo.y, fromTo.x );
			// Each arrow sits on its neighbour node and points along the direction from the
			// current node to that neighbour.
			MazeMoveArrow mma = (MazeMoveArrow)Instantiate( m_mazeArrowPrefab, m_currentNode.m_neighbours[i].transform.position, Quaternion.Euler( 0, 0, angle * Mathf.Rad2Deg ) );
			
			mma.m_character = this;
			mma.m_node = m_currentNode.m_neighbours[i];
			
			m_arrows[i] = mma;
		}
	}
}
