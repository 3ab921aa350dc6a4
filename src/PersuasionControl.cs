using UnityEngine;

/// <summary>
/// Attaches to a tile or an actionqueue to signify undoing of a move
/// or reverting entire puzzle.
/// </summary>
public class PersuasionControl : MonoBehaviour
{
	/// <summary>
	/// True if this control calls Revert() instead of Undo()
	/// </summary>
	public bool m_isReset;
	public Persuasion m_puzzle;
	
	/// <summary>
	/// Acts on release, once per click.
	/// </summary>
	protected void OnInputUp(Vector2 position)
	{
		if(m_isReset) {
			m_puzzle.Revert();
		} else {
			m_puzzle.Undo();
		}
	}
}
