/*
 * A single cog slot that accepts one of three cog items while it is empty. Placing a cog marks
 * this slot as filled and sets that item's shared used-flag. Placing the new cog also records this
 * slot's id in a shared int. UpdateImage rebuilds the picture from those state values alone, so
 * Start can restore the correct look from saved state.
 */
using UnityEngine;
using System.Collections.Generic;

public class CogSpot : ItemUser {
	public int m_id;
	public InventoryItem m_oldCog1;
	public InventoryItem m_oldCog2;
	public InventoryItem m_newCog;
	public StateBool[] m_itemUsedVars;
	public StateBool m_cogPlacedHereVar;
	public StateInt m_specialCogSlotVar;
	public SpriteUV m_oldCogUV;
	public SpriteUV m_newCogUV;
	public AudioClip m_placementSound;

	public override ItemUsage TryUsing(InventoryItem item) {
		// A filled slot rejects every item, so a slot never holds more than one cog.
		if (m_cogPlacedHereVar.Value) return ItemUsage.WrongState;
		
		bool worked = false;
		if (item == m_oldCog1) {
			m_cogPlacedHereVar.Value = true;
			// The used-flag indices are fixed: m_oldCog1 uses 0, m_newCog uses 1 and m_oldCog2
			// uses 2.
			m_itemUsedVars[0].Value = true;
			worked = true;
		}
		if (item == m_oldCog2) {
			m_cogPlacedHereVar.Value = true;
			m_itemUsedVars[2].Value = true;
			worked = true;
		}
		if (item == m_newCog) {
			m_cogPlacedHereVar.Value = true;
			m_itemUsedVars[1].Value = true;
			// Only one slot id is stored, so the most recent new-cog placement decides which slot
			// shows it.
			m_specialCogSlotVar.Value = m_id;
			worked = true;
		}
		if (worked) {
			UpdateImage();
			AudioManager.PlaySFX(m_placementSound);
			return ItemUsage.Accepted;
		}

		return ItemUsage.WrongItem;
	}
	
	public override List<InventoryItem> DesiredItems() {
		List<InventoryItem> list = new List<InventoryItem>();
		list.Add(m_oldCog1);
		list.Add(m_oldCog2);
		list.Add(m_newCog);
		return list;
	}
	
	protected override void Start() {
		base.Start();
		UpdateImage();
	}
	
	protected void UpdateImage() {
		if (m_cogPlacedHereVar.Value) {
			// Example: if slot 2 received the new cog, the shared int holds 2. Slot 2 shows the
			// new-cog UV, and any other filled slot shows the old-cog UV.
			if (m_specialCogSlotVar.Value == m_id) {
				GetComponent<Sprite>().SetSpriteUV(m_newCogUV);
			} else {
				GetComponent<Sprite>().SetSpriteUV(m_oldCogUV);
			}
		} else {
			GetComponent<Sprite>().SetSpriteUV(null);
		}
	}
}
