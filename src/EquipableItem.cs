/// <summary>
/// An item worn in one slot. Its title names the model, a part of the character's hierarchy that is
/// shown while the item is worn.
/// </summary>
[System.Serializable]
public class EquipableItem : ItemDTO
{
    public EQUIP_SLOT equipSlot;

    public EquipableItem()
    {
        type = ITEM_TYPE.Equipable;
    }

    public EquipableItem(int argId, string argTitle, EQUIP_SLOT argSlot) : base(argId, argTitle, ITEM_TYPE.Equipable, null)
    {
        equipSlot = argSlot;
    }

    public override string ToString()
    {
        return base.ToString() + ", Slot: " + equipSlot;
    }
}
