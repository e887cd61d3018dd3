using UnityEngine;

/// <summary>
/// An item as the inventory holds it: id and title, the tab it belongs to and its icon.
/// </summary>
[System.Serializable]
public class ItemDTO : BaseDTO
{
    public ITEM_TYPE type;
    public Sprite icon;

    public ItemDTO()
    { }

    public ItemDTO(int argId, string argTitle, ITEM_TYPE argType, Sprite argIcon) : base(argId, argTitle)
    {
        type = argType;
        icon = argIcon;
    }

    public Sprite Icon
    {
        get { return icon; }
    }

    public override string ToString()
    {
        return base.ToString() + ", Type: " + type;
    }
}
