/// <summary>
/// The item kinds; InventoryManager files items into one ItemTab per kind.
/// </summary>
public enum ITEM_TYPE
{
    Basic,
    Consumable,
    Equipable
}
