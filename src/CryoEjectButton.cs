/*
 * Forwards a press to Cryopuzzle.EjectTube, which decides whether ejecting is allowed.
 */
using UnityEngine;

public class CryoEjectButton : MonoBehaviour
{
	public Cryopuzzle m_puzzle;
	
	protected void OnInputDown()
	{
		m_puzzle.EjectTube();
	}
}
