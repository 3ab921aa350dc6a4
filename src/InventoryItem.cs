using UnityEngine;

/// <summary>
/// An item the player can hold: its icon, the text key of its name, and the state variables that
/// decide how many of it the player holds.
/// </summary>
public class InventoryItem : ScriptableObject {
	public SpriteUV m_icon;
	public string m_name;
	public StateBool[] m_enablers;
	public StateBool[] m_disablers;
	public StateInt[] m_intEnablers;
	public StateInt[] m_intDisablers;

	/// <summary>
	/// True bool enablers plus int enablers' values, less true disablers and int disablers'
	/// values; never below 0.
	/// </summary>
	public int SupposedQuantity() {
		int quantity = 0;
		foreach(StateBool b in m_enablers) if(b.Value) quantity++;
		foreach(StateInt i in m_intEnablers) quantity += i.Value;
		foreach(StateBool b in m_disablers) if(b.Value) quantity--;
		foreach(StateInt i in m_intDisablers) quantity -= i.Value;
		return Mathf.Max(quantity, 0);
	}

	/// <summary>
	/// Units of this item a change of the variable brings: 1 for an enabler, and for null (a
	/// cancelled drop flying back to its slot); 0 otherwise.
	/// </summary>
	public int VarQuantityEffect(StateVariable stateVar) {
		if(stateVar == null) return 1;
		if(System.Array.Exists(m_enablers, b => b == stateVar) || System.Array.Exists(m_intEnablers, i => i == stateVar)) return 1;
		return 0;
	}
}
