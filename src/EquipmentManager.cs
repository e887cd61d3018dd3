using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts items on the character through its CharacterEquipment, keeps the "Equipment" preference up
/// to date and tells listeners which slots changed.
/// </summary>
public class EquipmentManager : MonoBehaviour, IEquipHandler
{
    public delegate void EquipmentChanged(params EQUIP_SLOT[] slots);

    public static event EquipmentChanged EquipmentChangedEvent;

    private CharacterEquipment equipment;

    void Awake()
    {
        equipment = GetComponent<CharacterEquipment>();
    }

    /// <summary>
    /// Replaces everything worn by the given items; null or empty leaves the character bare.
    /// </summary>
    public void SetEquipment(EquipableItem[] items)
    {
        var changed = new List<EQUIP_SLOT>();
        var removed = equipment.RemoveItemsInSlots((EQUIP_SLOT[])Enum.GetValues(typeof(EQUIP_SLOT)));
        if (removed != null)
        {
            foreach (var item in removed)
                changed.Add(item.equipSlot);
        }

        if (items != null)
        {
            foreach (var item in items)
            {
                if (equipment.Equip(item) && !changed.Contains(item.equipSlot))
                    changed.Add(item.equipSlot);
            }
        }

        if (changed.Count > 0)
            RaiseEquipmentChanged(changed.ToArray());
    }

    public bool Equip(EquipableItem item)
    {
        if (item == null || !equipment.Equip(item))
            return false;

        PlayerPrefs.SetString("Equipment", Serializer.SerializeEquipment(equipment.GetItems()));
        RaiseEquipmentChanged(item.equipSlot);
        return true;
    }

    private static void RaiseEquipmentChanged(params EQUIP_SLOT[] slots)
    {
        if (EquipmentChangedEvent != null)
            EquipmentChangedEvent(slots);
    }
}
