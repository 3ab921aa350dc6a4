/*
 * StaggeredPlay starts each animation in array order, waiting m_interLaunchDelay seconds after
 * each launch, including the last.
 */
using UnityEngine;
using System.Collections;

public class StaggeredAnimationPlay : MonoBehaviour
{
	public Animation[] m_animations;
	public float m_interLaunchDelay;

	public void StaggeredPlay()
	{
		StartCoroutine(StaggeredPlayCoroutine());
	}

	protected IEnumerator StaggeredPlayCoroutine()
	{
		for (int i = 0; i < m_animations.Length; i++)
		{
			m_animations[i].Play();
			yield return new WaitForSeconds(m_interLaunchDelay);
		}
	}
}
