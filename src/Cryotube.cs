/*
 * Holds one tube's symbol sprite and id, its owning puzzle, and the Empty flag that ejection sets.
 */
using UnityEngine;
using System;

public class Cryotube : MonoBehaviour
{
	public Sprite m_symbol;
	public Int32 m_symbolID;
	
	public Cryopuzzle ParentPuzzle { get; set; }
	public Boolean Empty { get; set; }
}
