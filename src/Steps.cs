/*
 * Tapping a step flips each of its linked state bools inside one StartBatching/EndBatching pair,
 * then asks the puzzle to check completion. Taps are ignored while the puzzle is inactive.
 */
using UnityEngine;

public class Steps : MonoBehaviour {
	public StateBool[] m_toggles;
	public StepsMaster m_puzzle;
	public AudioClip m_sfx;

	protected void OnInputDown() {
		if (m_puzzle.Active) {
			AudioManager.PlaySFX(m_sfx);
			StateManager.StartBatching();
			for (int i = 0; i < m_toggles.Length; i++) {
				m_toggles[i].Value = !m_toggles[i].Value;
			}
			StateManager.EndBatching();
			m_puzzle.CheckCompleted();
		}
	}
}
