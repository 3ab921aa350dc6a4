/*
 * Sends inventory items dropped on this object to the sibling JigsawPuzzle and reports whether it
 * took them. It sets the object to ignore raycasts whenever no inventory item is selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class JigsawPuzzleItemCatcher : ItemUser
{
	public override ItemUsage TryUsing( InventoryItem item )
	{
		if( GetComponent<JigsawPuzzle>().ItemUsedOnPuzzle( item ) )
		{
			return( ItemUsage.Accepted );
		}
		else
		{
			return ItemUsage.WrongItem;
		}
	}
	
	public override List<InventoryItem> DesiredItems()
	{
		return GetComponent<JigsawPuzzle>().DesiredItems();
	}

	protected void Update()
	{
		if( InventoryDisplay.CurrentlySelectedItem == null )
			Layer.SetLayerRecursive(gameObject, Layer.IgnoreRaycast);
		else
			Layer.SetLayerRecursive(gameObject, Layer.Default);
	}
}
