/*
 * Gives the challenge graph hint with the argument true, making the same call whether the action
 * plays or is skipped.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("")]
public class GiveDagHintAction : Action
{
	public override string ActionName
	{
		get {return "Give DAG Hint";}
	}

	protected override IEnumerator _StartAction()
	{
		HintStatus.GiveChallengeGraphHint(true);
		yield break;
	}

	public override void Skip()
	{
		HintStatus.GiveChallengeGraphHint(true);
	}
}
