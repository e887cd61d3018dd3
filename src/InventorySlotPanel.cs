/*
 * Rebuilds the panel's slot children from a list of stacks. Each SetupSlots call destroys the
 * slots it made before, then instantiates and names one slot per stack, in list order.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds one InventorySlot from slotPrefab per item stack, under this panel.
/// </summary>
public class InventorySlotPanel : MonoBehaviour
{
    public InventorySlot slotPrefab;

    private List<InventorySlot> slots = new List<InventorySlot>();

    public void ClearSlots()
    {
        foreach (var slot in slots)
            Destroy(slot.gameObject);

        slots.Clear();
    }

    public void SetupSlots(List<ItemStack> stacks)
    {
        ClearSlots();

        for (int i = 0; i < stacks.Count; i++)
        {
            InventorySlot slot = Instantiate(slotPrefab);
            slot.name = "Slot" + i;
            // Passing false keeps the prefab's local layout values instead of keeping its world
            // position under the new parent.
            slot.transform.SetParent(transform, false);
            slot.Setup(stacks[i]);
            slots.Add(slot);
        }
    }
}
