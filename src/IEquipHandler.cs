/// <summary>
/// Takes an item to wear; false when it could not be put on.
/// </summary>
public interface IEquipHandler
{
    bool Equip(EquipableItem item);
}
