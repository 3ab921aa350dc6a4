/*
 * Item target for the peg board. It accepts the left and right peg bases, records each in state,
 * and asks the master to re-check activation. Red pegs are accepted only after the left base is
 * placed, and blue pegs only after the right base. Accepted pegs are forwarded to the master
 * together with the last input position. Update also switches this object between raycast layers
 * according to the selected inventory item.
 */
using UnityEngine;
using System.Collections.Generic;

public class PegAndBaseAccepter : ItemUser {
	public PegAndBaseMaster m_master;
	public InventoryItem m_redPeg;
	public InventoryItem m_bluePeg;
	public InventoryItem m_baseLeft;
	public InventoryItem m_baseRight;
	public StateBool m_baseLeftVar;
	public StateBool m_baseRightVar;
	public AudioClip m_basePlaceSFX;

	public override ItemUsage TryUsing(InventoryItem item) {
		// (1) put down peg base
		if (item == m_baseLeft) {
			m_baseLeftVar.Value = true;
			AudioManager.PlaySFX(m_basePlaceSFX);
			m_master.CheckActive();
			return ItemUsage.Accepted;
		}
		if (item == m_baseRight) {
			m_baseRightVar.Value = true;
			AudioManager.PlaySFX(m_basePlaceSFX);
			m_master.CheckActive();
			return ItemUsage.Accepted;
		}
		else if (item == m_redPeg && m_baseLeftVar.Value || item == m_bluePeg && m_baseRightVar.Value) {
			m_master.PegAdded(item, HybridInput.LastInputPosition);
			return ItemUsage.Accepted;
		} else {
			return ItemUsage.WrongItem;
		}
	}
	
	public override List<InventoryItem> DesiredItems() {
		List<InventoryItem> list = new List<InventoryItem>();
		// Pegs are offered only after their matching base is placed; both bases are always
		// offered.
		if (m_baseRightVar.Value) list.Add(m_bluePeg);
		if (m_baseLeftVar.Value) list.Add(m_redPeg);
		list.Add(m_baseLeft);
		list.Add(m_baseRight);
		return list;
	}
	
	protected void Update() {
		// [HACK] hide peg base in head if peg is selected
		InventoryItem item = InventoryDisplay.CurrentlySelectedItem;
		// While any of the four relevant items is selected, the object sits on the Default layer
		// so raycasts can hit it. Otherwise it sits on IgnoreRaycast.
		if (item == m_redPeg || item == m_bluePeg || item == m_baseRight || item == m_baseLeft) {
			Layer.SetLayerRecursive(gameObject, Layer.Default);
		} else {
			Layer.SetLayerRecursive(gameObject, Layer.IgnoreRaycast);
		}
	}
}
