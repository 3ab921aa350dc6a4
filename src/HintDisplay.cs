/*
 * Shows the Hint text of the static CurrentChallenge as a popup message. Show logs an error and
 * does nothing while no challenge is set.
 */
using UnityEngine;

public class HintDisplay : MonoBehaviour
{
	public static HintDisplay m_instance = null;
	
	public static ChallengeNode CurrentChallenge {get;set;}

	public static void Show()
	{
		if (CurrentChallenge == null)
		{
			UnityEngine.Debug.LogError("Can't show null hint!");
			return;
		}
		
		PopupMessage popup = (PopupMessage) ScriptableObject.CreateInstance(typeof(PopupMessage));
		
		popup.key = CurrentChallenge.Hint;
		
		PopupMessageDisplay.ShowMessage (popup, null);
	}
	
	protected void Awake()
	{
		m_instance = this;
	}
	
}
