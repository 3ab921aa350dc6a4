using UnityEngine;

[System.Serializable]
public class ItemParadePair
{
	public InventoryItem	item;									// Inventory item to bring in.
	public SpriteUV			largeSprite;							// Large sprite for intro animation.
	public StateBool		m_stateVariable;						// Variable to set to true when collected.
	public bool				m_takeToScroll;							// Check if it should take to scroll instead.
}

[AddComponentMenu("Inventory/Item Parade Item")]
public class ItemParadeItem : MonoBehaviour
{
	public InventoryItem	m_item;									// Inventory item to bring in.
	public Sprite			m_sprite;								// Large sprite for intro animation.
	public StateBool		m_stateVariable;						// Variable to set to true.
	public bool				m_takeToScroll;							// Check if it should take to scroll.
	
	/// <summary>
	/// Makes Collect idempotent: later calls do nothing.
	/// </summary>
	protected bool			m_collected;
	
	public void Collect()
	{
		if (!m_collected)
		{
			m_collected = true;
			SpriteUV spriteUV = m_sprite.GetSpriteUV();
			SpriteMaterial spriteMaterial = m_sprite.SpriteMaterial;
			
			m_stateVariable.Value = true;
			
			// An inventory item takes priority over m_takeToScroll. Pairs with neither go to the
			// journal.
			if (m_item != null)
			{
				InventoryDisplay.AnimateItemAcquisition(m_item, m_sprite.transform, 
					spriteUV, spriteMaterial,
					m_stateVariable);
			}
			else if (m_takeToScroll)
			{
				ScrollButton.CollectScrollItem(m_sprite.transform, spriteUV,
					spriteMaterial);
			}
			else
			{
				BookButton.CollectJournalItem(m_sprite.transform, spriteUV, spriteMaterial);
			}
			
			ItemParade.PickedUpItem();
			
			// Only the renderer is hidden; the object itself stays in the scene.
			renderer.enabled = false;
		}
	}
}
