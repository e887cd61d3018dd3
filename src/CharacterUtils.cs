/*
 * Lookup tables mapping race and gender indices to display names and short codes.
 */
using UnityEngine;

public static class CharacterUtils
{
    public static string[] raceToName = { "Albetix", "Human" };
    public static string[] genderToName = { "Male", "Female" };

    public static string[] genderTerm = { "M", "F" };
    public static string[] raceTerm = { "Wa", "Hu" };
}
