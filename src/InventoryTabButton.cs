using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tab toggle of one item type; shown only in the inventory modes that offer that type.
/// </summary>
[RequireComponent(typeof(Toggle))]
public class InventoryTabButton : MonoBehaviour
{
    public ITEM_TYPE type;

    public Toggle BtnToggle
    {
        get { return GetComponent<Toggle>(); }
    }

    public bool Setup(HashSet<ITEM_TYPE> shownTypes)
    {
        bool shown = shownTypes.Contains(type);
        gameObject.SetActive(shown);
        return shown;
    }
}
