/*
 * One button in a linked chain, with its Lit flag driving a glow sprite. A tap lights it only if
 * the puzzle is active, the button is unlit, and the puzzle accepts the move. The button then
 * becomes the puzzle's LastMove, a sound plays, and completion is checked.
 */
using UnityEngine;


public class UrnButton : MonoBehaviour {
	public UrnButton m_next;
	public UrnButton m_prev;
	public Sprite m_glow;
	public AudioClip m_progressSFX;

	public UrnPuzzle ParentPuzzle { get; set; }
	
	public bool Lit {
		get { return m_lit; }
		set {
			m_lit = value;
			m_glow.renderer.enabled = value;
		}
	}
	
	protected bool m_lit = false;
	
	protected void Start() {
		Lit = false;
	}
	
	protected void OnInputDown() {
		if (ParentPuzzle.Active && !Lit && ParentPuzzle.IsValidMove(this)) {
			Lit = true;
			ParentPuzzle.LastMove = this;
			AudioManager.PlaySFX(m_progressSFX);
			ParentPuzzle.CheckCompleted();
		}
	}
}
