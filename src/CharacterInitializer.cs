/*
 * Reads saved colors and serialized equipment from PlayerPrefs on Start and applies them through
 * the CharacterColorer and EquipmentManager on this object. Missing color keys fall back to the
 * default male tint, converted to hex.
 */
using UnityEngine;

/// <summary>
/// Initialize the character with the appropriate Gender and Coloring.
/// </summary>
public class CharacterInitializer : Photon.MonoBehaviour
{
    EquipmentManager equipmentManager;
    CharacterColorer colorer;

    private void Start()
    {
        equipmentManager = GetComponent<EquipmentManager>();
        colorer = GetComponent<CharacterColorer>();

        LoadCharacterData();
    }

    private void LoadCharacterData()
    {
        string currentGender = PlayerPrefs.GetString("Gender", "Male");
        string mainColor = PlayerPrefs.GetString("MainColor", Utils.ColorToHex(TintColor.DefaultMaleTint.mainColor));
        string secColor = PlayerPrefs.GetString("SecColor", Utils.ColorToHex(TintColor.DefaultMaleTint.secondaryColor));

        // When no equipment was saved, an empty string is passed to DeserializeEquipment.
        string serializedEquipment = PlayerPrefs.GetString("Equipment", string.Empty);

        // Color is skipped when no CharacterColorer is attached.
        if (colorer != null)
        {
            colorer.SetColor(Utils.HexToColor(mainColor), Utils.HexToColor(secColor));
        }

        equipmentManager.SetEquipment(Serializer.DeserializeEquipment(serializedEquipment));
    }
}
