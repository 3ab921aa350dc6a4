/*
 * Chest puzzle controller that becomes active once a state flag is true, checked at Start and on
 * each state change it subscribes to. Pieces report their turns through CheckCompleted; when every
 * piece is in its goal state, the completion action queue starts.
 */
using UnityEngine;
using System.Collections;

public class ChestMaster : DWPuzzle, IStateListener
{
	public ChestPiece[]	m_pieces;
	public StateBool 	m_fixedVar;
	
	protected bool		m_started;
	
	public void OnStateChange ()
	{
		if (m_fixedVar.Value)
			Active = true;
	}
	
	public void CheckCompleted()
	{
		if (System.Array.TrueForAll(
			m_pieces,
			delegate(ChestPiece p) { return p.InGoalState(); }))
		{
			StartCoroutine(OnCompleted());
		}
	}
	
	protected void Start()
	{
		if (m_fixedVar.Value)
			Active = true;
		
		// Establish communication.
		foreach (ChestPiece p in m_pieces)
			p.ParentPuzzle = this;
		
		// State subscribe.
		StateManager.Subscribe(m_fixedVar, this);
		m_started = true;
	}
	
	/// <summary>
	/// Unity runs OnEnable before Start, so the flag skips the first enable and leaves the initial
	/// subscription to Start.
	/// </summary>
	protected void OnEnable()
	{
		if (m_started)
			StateManager.Subscribe(m_fixedVar, this);
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		StateManager.Unsubscribe(m_fixedVar, this);
	}
	
	protected override IEnumerator OnCompleted()
	{
		Active = false;
		
		if (m_actionQueueOnCompleted)
		{
			if (m_actionQueueOnCompleted.RequiresCritical)
				m_actionQueueOnCompleted.MakeCritical();
			
			m_actionQueueOnCompleted.StartActionQueue();
		}
		
		yield break;
	}
}
