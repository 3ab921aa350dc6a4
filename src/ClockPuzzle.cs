/*
 * Clock hands ease toward hours stored in state variables. The puzzle completes when both
 * variables hold their goal values, and Skip forces them there.
 */
using UnityEngine;

public class ClockHand : MonoBehaviour
{
	public StateInt		m_var;
	public float		m_turnRate = 180f;
	
	protected void Update()
	{
		// Each hour is 30 degrees, so a value of 3 targets -90 degrees on z.
		transform.rotation = Quaternion.RotateTowards(
			transform.rotation,
			Quaternion.Euler(0f, 0f,
					m_var.Value * -30),
			m_turnRate * Time.deltaTime);
	}
}

public class ClockPuzzle : DWPuzzle
{
	public StateInt	m_goalVar1;
	public StateInt m_goalVar2;
	public int		m_goalVal1;
	public int		m_goalVal2;
	
	public void CheckCompleted()
	{
		if (m_goalVar1.Value == m_goalVal1
			 && m_goalVar2.Value == m_goalVal2)
		{
			StartCoroutine(OnCompleted());
		}
	}
	
	public override void Skip()
	{
		m_goalVar1.Value = m_goalVal1;
		m_goalVar2.Value = m_goalVal2;
		StartCoroutine(OnCompleted());
	}
					
	protected void OnMetaStateChange(MetaState meta)
	{
		if (meta.State == MetaState.ACTIVITY)
			Active = true;
	}
}
