using UnityEngine;

/// <summary>
/// Tracks the status of the hint system.<br/><br/>
/// Only one HintStatus should exist in a game.  This is lightweight and can be added to a non-permanent object at will.<br/><br/>
/// HintStatus keeps track of whether hints are available and how soon another hint will be.  It keeps track of whether the player
/// has requested a hint since the puzzle started and determines whether to give the newest challenge graph hint or one from the recently
/// completed puzzle.
/// </summary>
public class HintStatus : MonoBehaviour, IProfileDependent {
	/// <summary>
	/// The fill rises by deltaTime / m_secondsToFill, so at 30 seconds an emptied meter is full
	/// again after 30 seconds.
	/// </summary>
	public float m_secondsToFill = 30.0f;
	
	private static HintStatus s_instance = null;
	
	private static ChallengeNode s_lastChallengeNode;
	
	private static float s_fillAmount;

	public static IHintUser RegisteredHintUser {
		get; 
		set; 
	}
	
	public static float Fullness {
		get{return s_fillAmount;}
		set{
			// Float values can sometimes go a little outside the boundaries
			s_fillAmount = Mathf.Clamp01(value);
		}
	}
	
	public static HintMode DetectCurrentMode() {
		// The cast to MonoBehaviour makes Unity's destroyed-object check apply, so a destroyed
		// hint user falls back to HINT mode.
		if ((MonoBehaviour)RegisteredHintUser)
			return RegisteredHintUser.GetHintMode();

		return HintMode.HINT;
	}
	
	public static void ResetStatus() {
		s_lastChallengeNode = null;
	}
	
	public static void PressedHintButton() 
	{
		// A hint is given if either the global meter or the active puzzle's own fill factor is
		// full.
		if(Fullness == 1.0f || (Puzzle.m_activePuzzle && Puzzle.m_activePuzzle.GetHintFillFactor() == 1.0f)) 
		{
			if ((MonoBehaviour)RegisteredHintUser)
			{
				HintUsageMode usage = RegisteredHintUser.OnHintRequest();
				// CONSUME closes the book and empties the meter; FALLTHROUGH asks the challenge
				// graph instead; any other result does nothing.
				if (usage == HintUsageMode.CONSUME)
				{
					// Start: Clockwork-specific GUI edit.
					Book.Open = false;
					// End: Clockwork-specific GUI edit.
					Empty();
				}
				else if (usage == HintUsageMode.FALLTHROUGH)
				{
					GiveChallengeGraphHint();
				}			
			}
			else
				GiveChallengeGraphHint();
		}
	}
	
	public static void GiveChallengeGraphHint()
	{
		GiveChallengeGraphHint(false);
	}
	
	public static void GiveChallengeGraphHint(bool free)
	{
		UnityEngine.Debug.Log("Issuing DAG hint");
		ChallengeNode node = ChallengeGraph.GetChallenge( StateManager.CurrentLocationVar().Value );
		
		if(node == null) {
			UnityEngine.Debug.LogError("Asked for challenge node but got null.");
			return;
		}

		// Same challenge hint as last time?
		if(node != s_lastChallengeNode) 
		{
			UnityEngine.Debug.Log("Received fresh DAG hint: "+node.Name);
			s_lastChallengeNode = node;
			HintDisplay.CurrentChallenge = node;
			// If we don't repeat the same challenge hint, empty DAG hint meter.
			if(!free)
				Empty();
			
		} else {
			UnityEngine.Debug.Log("DAG hint was the same as the last one you got: "+s_lastChallengeNode.Name);
		}
		HintDisplay.Show();
	}
	
	private static void Empty()
	{
		Fullness = 0.0f;
	}
	
	protected void Awake()
	{
		// A second instance still registers for profile resets and keeps filling the shared static
		// meter in its own Update.
		if(s_instance != null) 
		{
			UnityEngine.Debug.LogWarning("Multiple instances of HintStatus");
		}
		else 
		{
			s_instance = this;
		}
		ProfileManager.RegisterDependent(this);
	}
	
	public void ProfileReset() {
					// Have to do this in any sub classes that add new static members.
		ResetStatus();
	}
	
	// Update is called once per frame
	private void Update () 
	{
		// Every active instance adds to the same static fill, so two instances fill the meter
		// twice as fast.
		s_fillAmount += Time.deltaTime/m_secondsToFill;
		s_fillAmount = Mathf.Clamp01(s_fillAmount);
	}
}
