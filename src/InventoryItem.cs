using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InventoryItem : ScriptableObject {
	public StateBool[] m_disablers;

	public StateBool[] m_enablers;

	public SpriteUV m_icon;

	public StateInt[] m_intDisablers;

	public StateInt[] m_intEnablers;

	public string m_name;

	public int SupposedQuantity() {
		return default(int);
	}

	public int VarQuantityEffect(StateVariable stateVar) {
		return default(int);
	}
}
