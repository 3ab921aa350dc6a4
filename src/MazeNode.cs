/*
 * Lists the nodes reachable from this node and marks goal nodes.
 */
using UnityEngine;

public class MazeNode : MonoBehaviour
{
	public MazeNode[] m_neighbours;
	public bool m_isGoal;
}
