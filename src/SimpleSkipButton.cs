/*
 * Triggers a skip through SkipManager on input release, with no show or hide state.
 */
using UnityEngine;

public class SimpleSkipButton : MonoBehaviour
{
	public void OnInputUp()
    {
		SkipManager.TriggerSkip();
	}
}
