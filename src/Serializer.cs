using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The saved form of what the character wears: one "id,SLOT,title" entry per item, entries joined
/// by ';', e.g. "1,Head,Cap;4,Body,Jacket". An empty string is no equipment.
/// </summary>
public static class Serializer
{
    public static string SerializeEquipment(EquipableItem[] items)
    {
        if (items == null)
            return string.Empty;

        var sb = new StringBuilder();
        foreach (var item in items)
        {
            if (sb.Length > 0)
                sb.Append(';');
            sb.Append(item.id).Append(',').Append(item.equipSlot).Append(',').Append(item.title);
        }
        return sb.ToString();
    }

    public static EquipableItem[] DeserializeEquipment(string data)
    {
        var items = new List<EquipableItem>();
        if (string.IsNullOrEmpty(data))
            return items.ToArray();

        foreach (var entry in data.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] fields = entry.Split(new[] { ',' }, 3);
            items.Add(new EquipableItem(int.Parse(fields[0]), fields[2], (EQUIP_SLOT)Enum.Parse(typeof(EQUIP_SLOT), fields[1])));
        }
        return items.ToArray();
    }
}
