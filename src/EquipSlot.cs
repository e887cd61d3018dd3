using UnityEngine;

/// <summary>
/// One place on the character where an item is worn. Equipping shows the item's model, the part of
/// the character's hierarchy named by the item's title, and hides the model of the item it
/// replaces.
/// </summary>
public class EquipSlot : MonoBehaviour
{
    [SerializeField]
    private EQUIP_SLOT slotType;

    private EquipableItem item;
    private Transform model;

    public EQUIP_SLOT SlotType
    {
        get { return slotType; }
    }

    public bool Equip(EquipableItem newItem, TransformCatalog catalog)
    {
        if (newItem == null || newItem.equipSlot != slotType)
            return false;

        Transform newModel;
        if (!catalog.TryGetValue(newItem.title, out newModel))
        {
            Utils.DebugLogWarning(gameObject, "No model named " + newItem.title + " for item: " + newItem);
            return false;
        }

        Unequip();

        item = newItem;
        model = newModel;
        model.gameObject.SetActive(true);
        return true;
    }

    public EquipableItem Unequip()
    {
        var old = item;

        if (model != null)
            model.gameObject.SetActive(false);

        item = null;
        model = null;
        return old;
    }

    public EquipableItem GetItem()
    {
        return item;
    }
}
