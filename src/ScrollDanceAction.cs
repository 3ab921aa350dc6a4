/*
 * Starts the scroll dance on m_target. A skip runs the same coroutine, so the dance starts whether
 * the action plays or is skipped.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("")]
public class ScrollDanceAction : Action
{
	public Transform m_target;

	public override string ActionName
	{
		get {return "Scroll Dance";}
	}

	public override void Skip()
	{
		StartCoroutine(_StartAction());
	}

	protected override IEnumerator _StartAction()
	{
		ScrollButton.ScrollDance(m_target);
		yield break;
	}
}
