using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's items, one ItemTab of stacks per item type, and the mode the inventory window
/// opens in. startingItems are put in on Awake, one item each (repeat an item to stack it).
/// </summary>
public class InventoryManager : SingletonMonoBehaviour<InventoryManager>
{
    public enum INVENTORY_STATE
    {
        InGame,
        Shop,
        Equip
    }

    public INVENTORY_STATE InventoryState = INVENTORY_STATE.InGame;
    public ItemDTO[] startingItems;

    private Dictionary<ITEM_TYPE, ItemTab> tabs = new Dictionary<ITEM_TYPE, ItemTab>();

    void Awake()
    {
        foreach (var item in startingItems)
            AddItem(item);
    }

    /// <summary>
    /// False when the item's stack is already full.
    /// </summary>
    public bool AddItem(ItemDTO item)
    {
        ItemTab tab;
        if (!tabs.TryGetValue(item.type, out tab))
        {
            tab = new ItemTab();
            tabs.Add(item.type, tab);
        }
        return tab.AddItem(item);
    }

    /// <summary>
    /// Null when no item of that type was ever added.
    /// </summary>
    public IEnumerable<ItemStack> GetItemsOfType(ITEM_TYPE type)
    {
        ItemTab tab;
        return tabs.TryGetValue(type, out tab) ? tab.GetStacks() : null;
    }
}
