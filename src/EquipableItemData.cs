using UnityEngine;

/// <summary>
/// An equipable item as an asset: what a toggle in the equipment UI offers.
/// </summary>
public class EquipableItemData : ScriptableObject
{
    public int id;
    public string title;
    public EQUIP_SLOT equipSlot;
    public Sprite icon;

    public EquipableItem GetItem()
    {
        var item = new EquipableItem(id, title, equipSlot);
        item.icon = icon;
        return item;
    }
}
