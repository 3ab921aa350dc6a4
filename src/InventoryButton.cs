/*
 * Forwards presses and hovering on one inventory slot to InventoryDisplay by slot number. Presses
 * are dropped while GameGUIManager is not interactive, but hovering is reported every frame.
 */
using UnityEngine;

public class InventoryButton : GameGUIItem
{
    public int m_slotNumber;
    public int SlotNumber { get { return m_slotNumber; } }

    public void OnInputDown()
    {
        if (GameGUIManager.Interactive)
        {
            InventoryDisplay.MouseDownOnSlot(m_slotNumber);
        }
    }

    protected override void Update()
    {
        base.Update();

        if (HybridInput.LastHovered == gameObject)
        {
            InventoryDisplay.MouseOverSlot(m_slotNumber);
        }
    }
}

public class InventoryDisplayItem
{
    public InventoryItem item;
    public int quantity;
}
