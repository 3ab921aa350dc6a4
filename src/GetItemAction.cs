/*
 * Gives the player an item and sets m_stateVar true before any animation runs. It then plays one
 * of three acquire animations, built from the sprite's transform, UV and material.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("")]
public class GetItemAction : Action
{
	public Sprite m_sprite;
	public InventoryItem m_item;
	public bool m_scrollAcquire;
	public StateBool m_stateVar;

	public override string ActionName
	{
		get {return "Get Item";}
	}

	public override bool RequiresCritical
	{
		get {return true;}
	}

	protected override IEnumerator _StartAction()
	{
		var uv = m_sprite.GetSpriteUV();
		var mat = m_sprite.SpriteMaterial;
		m_stateVar.Value = true;
		// An inventory item takes priority. Otherwise m_scrollAcquire picks the scroll animation,
		// which then opens the scroll, and any other case goes to the journal.
		if(m_item)
		{// I.E. If there is an InventoryItem.
			yield return InventoryDisplay.AnimateItemAcquisition(m_item, m_sprite.transform, uv, mat, m_stateVar);
		}
		else if(m_scrollAcquire)
		{
			yield return ScrollButton.CollectScrollItem(m_sprite.transform, uv, mat);
			Scroll.Open = true;
		}
		else
		{
			yield return BookButton.CollectJournalItem(m_sprite.transform, uv, mat);
		}
	}

	public override void Skip()
	{
		m_stateVar.Value = true; // For completeness' sake.
	}
}
