using UnityEngine;

public class JournalPageButton : MonoBehaviour
{
	public int m_pageTurn; ///how many pages to turn when clicked
	
	/// <summary>
	/// Called by the reporter script
	/// </summary>
	public void OnInputUp(Vector2 position)
	{
		// Only the sign counts: any negative value turns back one page, anything else, zero
		// included, turns forward one.
		if(m_pageTurn < 0)
			Book.PrevPage();
		else
			Book.NextPage();
	}
}
