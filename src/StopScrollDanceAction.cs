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
	/// Ends at once, without waiting for the dance to stop.
	/// </summary>
	protected override IEnumerator _StartAction()
	{
		ScrollButton.StopScrollDance(true);
		yield break;
	}
}
