/*
 * A peg that occupies at most one PegSlot and keeps that slot's Occupant pointing back at it.
 * Pressing the peg frees its slot. Dropping it snaps it to the closest free slot of its type that
 * the master finds, and then asks the master to check for completion.
 */
using UnityEngine;

public class Peg : MonoBehaviour {
	public PegType m_type;
	public Sprite m_glowSprite;
	public SpriteUV m_glowUV;
	public float m_glowFadeTime;
	
	public PegAndBaseMaster Master { get; set; }
	
	protected PegSlot m_currentSlot;

	public void SlotTo(PegSlot slot, bool loudly) {
		// The old slot is cleared before the new one is assigned, so passing null leaves the peg
		// unslotted with no slot claiming it.
		if (m_currentSlot) {
			m_currentSlot.Occupant = null;
		}
		m_currentSlot = slot;
		if (slot) {
			if (slot.Occupant) {
				Debug.LogWarning("PegSlot is already occupied, probably just broke something");
			}
			slot.Occupant = this;
			transform.position = slot.transform.position;
			
			if (loudly) {
				slot.PlayTone();
				Glow();
			}
		}
	}

	public void OnDragEnded() {
		// The search point is offset by (-40, 40) from the last input position before the closest
		// slot is looked up.
		SlotTo(Master.ClosestAvailableSlot(HybridInput.LastInputPosition + new Vector2(-40, 40), m_type), true);
		Master.CheckComplete();
	}
	
	public void Glow() {
		m_glowSprite.SetSpriteUV(m_glowUV);
		m_glowSprite.FadeToSpriteUV(null, m_glowFadeTime);
	}

    protected void OnInputDown() {
		SlotTo(null, false);
	}
}
