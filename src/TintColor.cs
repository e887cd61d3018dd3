/*
 * Serializable color preset pairing a name with a main and a secondary color. Static properties
 * build the default male, female and magenta presets.
 */
using UnityEngine;
using System;

[Serializable]
public struct TintColor
{
    public string name;
    public Color mainColor;
    public Color secondaryColor;

    public TintColor(string name, Color main, Color secondary)
    {
        this.name = name;
        this.mainColor = main;
        this.secondaryColor = secondary;
    }

    /// <summary>
    /// Each getter builds a new value on every call. CharacterInitializer uses this preset's colors
    /// as its PlayerPrefs fallbacks.
    /// </summary>
    public static TintColor DefaultMaleTint
    {
        get
        {
            return new TintColor(
            "DefaultMale_Blue",
            new Color(0.33f, 0.695f, 1.0f),
            new Color(0.035f, 0.16f, 0.25f));
        }
    }

    public static TintColor DefaultFemaleTint
    {
        get
        {
            return new TintColor(
            "DefaultFemale_Yellow",
            new Color(0.99f, 0.53f, 0.33f),
            new Color(0.169f, 0.25f, 0.035f));
        }
    }

    public static TintColor Magenta
    {
        get
        {
            return new TintColor(
                "Magenta", 
                Color.magenta, 
                Color.magenta);
        }
    }
}
