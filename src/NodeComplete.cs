using UnityEngine;
using System;

/// <summary>
/// Registers itself with the StateManager, which will then call the OnStateChange
/// function when the state changes, and shows the node complete badge once all checks pass.
/// </summary>
public class NodeComplete : MonoBehaviour, IStateListener 
{
	public StateVariableChecker[] m_checks = new StateVariableChecker[0]; // StateVariableCheckers in an array!
	
	public void OnStateChange()
	{
		// State changes animate the badge; the first check in Start shows or hides it without
		// animating.
		CheckStatus(true);
	}

	protected void Start()
	{
		foreach(StateVariableChecker svc in m_checks)
			StateManager.Subscribe(svc.Relevant(),this);
		// Nodes whose m_titleInitOnly is set skip the initial check, so the badge keeps its state
		// until a subscribed variable changes.
		if(!GetComponent<Node>().m_titleInitOnly) 
			CheckStatus(false);
	}
	protected void Reset()
	{
		m_checks = new StateVariableChecker[0];
	}
	
	protected void OnDisable()
	{
		foreach(StateVariableChecker svc in m_checks)
			StateManager.Unsubscribe(svc.Relevant(),this);
	}
	
	protected void CheckStatus(bool animate)
	{
		// With no checks the node can never count as complete.
		if(m_checks.Length == 0)
			NodeCompleteBadge.Hide();
		
		else if( Array.TrueForAll( m_checks, (StateVariableChecker svc) => {return svc.Check();} ) )
		{
			if(animate)
				NodeCompleteBadge.Animate();
			else
				NodeCompleteBadge.Show();
		}
		else
			NodeCompleteBadge.Hide();
	}
}
