/*
 * Holds the character's equip slots and routes items to them by slot type, while each slot does
 * the actual attaching using a TransformCatalog built from this object's transform in Awake. Equip
 * relies on that catalog, so it should run after Awake. The remove and list operations scan the
 * slot array and return null rather than an empty collection when nothing is found.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterEquipment : MonoBehaviour
{
    public EquipSlot[] equipSlots3d;

    private TransformCatalog catalog;

    private void Awake()
    {
        catalog = new TransformCatalog(transform);
    }

    public bool Equip(EquipableItem item)
    {
        if (equipSlots3d == null)
        {

            Utils.DebugLogWarning(gameObject, "Unable to find suitable equip slot for item: " + item);
            return false;
        }

        for (int i = 0; i < equipSlots3d.Length; ++i)
        {
            var slot = equipSlots3d[i];

            // Only the first slot with a matching type is tried, and its result is returned even
            // when it fails, so later slots of the same type are never considered.
            if (slot.SlotType == item.equipSlot)
            {
                return slot.Equip(item, catalog);
            }
        }

        Utils.DebugLogWarning(gameObject, "Unable to find suitable equip slot: " + item);
        return false;
    }

    public List<EquipableItem> RemoveItemsInSlots(EQUIP_SLOT[] slots)
    {
        if (slots == null)
            return null;

        var res = new List<EquipableItem>(slots.Length);

        for (int i = 0; i < slots.Length; i++)
        {
            for (int j = 0; j < equipSlots3d.Length; j++)
            {
                var slot = equipSlots3d[j];

                // For each requested type, the first matching slot is unequipped and the inner
                // loop stops.
                if (slot.SlotType == slots[i])
                {
                    var unequipped = slot.Unequip();
                    // Empty slots give null and are left out of the result.
                    if (unequipped != null)
                        res.Add(unequipped);
                    break;
                }
            }
        }

        return res.Count == 0 ? null : res;
    }

    public EquipableItem[] GetItems()
    {
        var res = new List<EquipableItem>();

        for (int i = 0; i < equipSlots3d.Length; i++)
        {
            var slot = equipSlots3d[i];
            if (slot == null)
                continue;

            var item = slot.GetItem();
            if (item == null)
                continue;

            res.Add(item);
        }

        return res.Count == 0 ? null : res.ToArray();
    }

    void Reset()
    {
        // Unity calls Reset when the component is added or reset in the editor.
        // GetComponentsInChildren includes this object as well as its children.
        equipSlots3d = GetComponentsInChildren<EquipSlot>();
    }
}
