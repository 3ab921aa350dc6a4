/*
 * Accepts only the configured trigram item and adds it to the wheel through the master. Its Update
 * makes it clickable only while that item is selected in the inventory.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrigramAccepter : ItemUser
{
	public TrigramMaster m_master;
	
	public InventoryItem m_trigram;
	
	/// <summary>
	/// Any other item returns WrongItem and the master is not touched.
	/// </summary>
	public override ItemUsage TryUsing(InventoryItem item)
	{
		if (item == m_trigram)
		{
			m_master.AddTrigram();
			return ItemUsage.Accepted;
		}
		return ItemUsage.WrongItem;
	}
	public override List<InventoryItem> DesiredItems()
	{
		var items = new List<InventoryItem>();
		items.Add(m_trigram);
		return items;
	}
	
	/// <summary>
	/// Checks the selection every frame, switching the layer to Default while the trigram item is
	/// selected and to IgnoreRaycast otherwise.
	/// </summary>
	protected void Update()
	{
		if (InventoryDisplay.CurrentlySelectedItem == m_trigram)
		{
			Layer.SetLayerRecursive(gameObject, Layer.Default);
		}
		else
		{
            Layer.SetLayerRecursive(gameObject, Layer.IgnoreRaycast);
		}
	}
}
