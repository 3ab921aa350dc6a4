using UnityEngine;
using System.Collections;

[AddComponentMenu("")]
public class StopScrollDanceAction : Action
{
	public override string ActionName
	{
		get {return "Stop Scroll Dance";}
	}

	/// <summary>
	/// Stops the dance at once when skipped, so the scroll ends in the same state.
	/// </summary>
	public override void Skip()
	{
		ScrollButton.StopScrollDance(false);
	}

	/// <summary>
	/// Ends at once, without waiting for the dance to stop.
	/// </summary>
	protected override IEnumerator _StartAction()
	{
		ScrollButton.StopScrollDance(true);
		yield break;
	}
}
