/*
 * Opens the book by setting Book.Open and finishes in the same frame.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("")]
public class OpenBookAction : Action
{
	public override string ActionName
	{
		get {return "Open Book";}
	}

	protected override IEnumerator _StartAction()
	{
		Book.Open = true;
		yield break;
	}
}
