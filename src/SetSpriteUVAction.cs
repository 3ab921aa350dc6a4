/*
 * Changes a sprite's UV to m_uv. It fades over m_time seconds when that is positive and sets the
 * UV at once otherwise, and either kind of skip sets the final UV straight away.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("")]
public class SetSpriteUVAction : Action
{
	public Sprite m_target;
	public SpriteUV m_uv;
	public float m_time;

	public override string ActionName
	{
		get {return "Set Sprite UV";}
	}

	protected override IEnumerator _StartAction()
	{
		if(m_time > 0f)
		{
			if(Waits)
				yield return m_target.FadeToSpriteUV(m_uv, m_time);
			else
				m_target.FadeToSpriteUV(m_uv, m_time);
		}
		else
		{
			m_target.SetSpriteUV(m_uv);
		}
	}

	public override void SkipWhilePlaying()
	{
		m_target.SetSpriteUV(m_uv);
	}

	public override void Skip()
	{
		m_target.SetSpriteUV(m_uv);
	}
}
