/*
 * Starts the scroll puzzle's assembly attempt when this object is pressed.
 */
using UnityEngine;

public class ScrollAssembleButton : MonoBehaviour
{
	public ScrollPuzzle m_puzzle;
	
	public void OnInputDown()
	{
		m_puzzle.TryAssemble();
	}
}
