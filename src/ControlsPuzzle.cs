/*
 * Memory-sequence puzzle in which each level replays the first level+1 entries of a fixed
 * sequence, and the player repeats them by button index. Repeating them all lights a progress bar
 * and advances a level, a wrong press resets to level 0, and finishing the last level completes
 * the puzzle.
 */
using UnityEngine;
using System.Collections;

public class ControlsButton : MonoBehaviour
{
	public ControlsPuzzle		Owner		{ get; set; }

	public int 					m_index;
	public Sprite				m_glow;
	public AudioClip			m_sfx;
	
	protected SpriteUV			m_glowUV;
	
	/// <summary>
	/// Buttons start unclickable and dark; the glow frame is saved so that Pop can flash it and
	/// fade it back out.
	/// </summary>
	void Awake ()
	{
		gameObject.layer = Layer.IgnoreRaycast;
		m_glowUV = m_glow.GetSpriteUV();
		m_glow.SetSpriteUV(null);
	}
	
	public void TurnOn()
	{
		gameObject.layer = Layer.Default;
	}
	
	public void OnInputUp()
	{
		Owner.ButtonHit(m_index);
	}
	
	public void Pop()
	{
		AudioManager.PlaySFX(m_sfx);
		m_glow.SetSpriteUV(m_glowUV);
		m_glow.FadeToSpriteUV(null, 1f);
	}
}

public class ControlsPuzzle : DWPuzzle
{
	
	public ControlsButton[] 	m_buttons;
	public Sprite[]				m_progressBars;
	public ActionQueue m_levelUpAction; //To be set up to use clips named "padDown_X", where X is the
	public ActionQueue m_failureAction; //button that loses and "padUp"
	
	private int m_level;
	private int m_progress;
	/// <summary>
	/// Entries are 1-based button indices matched against m_index, and the effect calls subtract
	/// one to index m_buttons.
	/// </summary>
	private int[] m_sequence = new int[]{2,3,3,1,4};

	protected void OnMetaStateChange(MetaState meta)
	{
		CheckActivation(meta);
	}
	
	protected void CheckActivation(MetaState meta)
	{
		if (meta.State == MetaState.ACTIVITY)
		{
			Active = true;
			
			for (int i = 0; i < m_buttons.Length; i++)
				m_buttons[i].TurnOn();
			
			StartCoroutine(ShowSequence(m_level));
		}
	}
	
	void Start () {
		for (int i = 0; i < m_buttons.Length; i++)
			m_buttons[i].Owner = this;
		
		foreach (Sprite levelbar in m_progressBars) {
			levelbar.renderer.enabled = false;
		}
	}
	
	public void ButtonHit(int index) {
		StartCoroutine(_ButtonHit(index));
	}
	
	protected IEnumerator _ButtonHit(int index){
		// Example: at level 1, pressing 2 moves m_progress to 1; pressing 3 then matches with
		// m_progress equal to m_level, so bar 1 lights and level 2 begins.
		if (index == m_sequence[m_progress]){
			CorrectEffect(index-1);
			if (m_progress == m_level) {
				m_progress = 0;
				m_progressBars[m_level].renderer.enabled = true;
				m_level++;
				if (m_level == m_sequence.Length){
					Debug.Log("all done");
					StartCoroutine(OnCompleted());
				}
				else {
					yield return StartCoroutine(LevelUpEffect());
					StartCoroutine(ShowSequence(m_level));
				}
			}
			else 
				m_progress++;
		} else {
			// A wrong press clears every bar, and the sequence replays from its first entry once
			// the failure queue finishes.
			m_level = 0;
			m_progress = 0;
			foreach (Sprite bar in m_progressBars){
				bar.renderer.enabled = false;
			}
			yield return StartCoroutine(FailureEffect());
			StartCoroutine(ShowSequence(0));
		}
		yield break;
	}
	
	protected IEnumerator LevelUpEffect() {
		yield return m_levelUpAction.StartActionQueue();
	}
	
	protected IEnumerator FailureEffect () {
		yield return m_failureAction.StartActionQueue();
	}
	
	public IEnumerator ShowSequence(int seq) {
		// Skipping stays locked while the sequence plays: after a 0.5-second lead-in, each entry
		// pops its button and waits 0.8 seconds.
		SkippableLockout.Add ();
		yield return new WaitForSeconds(.5f);
		for (int i = 0; i <= m_level; i++) {
			yield return StartCoroutine(ButtonEffect(m_sequence[i]));
		}
		
		SkippableLockout.Subtract();
	}
	
	public void CorrectEffect(int index) {
		m_buttons[index].Pop();
	}
	
	public IEnumerator ButtonEffect(int i) {
		i--;
		m_buttons[i].Pop();
		yield return new WaitForSeconds(.8f);
	}
}
