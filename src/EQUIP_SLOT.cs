/// <summary>
/// The six places on the character that an EquipableItem can occupy.
/// </summary>
public enum EQUIP_SLOT
{
    Head,
    Body,
    Legs,
    Feet,
    Hands,
    Back
}
