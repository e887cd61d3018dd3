using System.Collections;
using System.Globalization;
using UnityEngine;

public static class Utils
{
    /// <summary>
    /// Orders RaycastHits by distance, nearest first.
    /// </summary>
    public class RayDistanceComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            return ((RaycastHit)x).distance.CompareTo(((RaycastHit)y).distance);
        }
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
            return null;

        var component = go.GetComponent<T>();
        if (component != null)
            return component;

        Transform t = go.transform.parent;
        while (t != null && component == null)
        {
            component = t.gameObject.GetComponent<T>();
            t = t.parent;
        }
        return component;
    }

    /// <summary>
    /// The angle from one vector to another around the axis, in radians, negative when clockwise.
    /// </summary>
    public static float AngleSigned(Vector3 from, Vector3 to, Vector3 axis)
    {
        return Mathf.Atan2(Vector3.Dot(axis, Vector3.Cross(from, to)), Vector3.Dot(from, to));
    }

    public static void DebugLog(GameObject go, string message)
    {
        Debug.Log(go.name + ": " + message, go);
    }

    public static void DebugLogWarning(GameObject go, string message)
    {
        Debug.LogWarning(go.name + ": " + message, go);
    }

    /// <summary>
    /// "RRGGBB" or "RRGGBBAA", with or without a leading '#'.
    /// </summary>
    public static Color HexToColor(string hex)
    {
        hex = hex.Trim().TrimStart('#');
        byte a = hex.Length >= 8 ? byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) : (byte)255;
        return new Color32(byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber),
                           byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber),
                           byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber), a);
    }

    public static string ColorToHex(Color color)
    {
        Color32 c = color;
        return c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2") + c.a.ToString("X2");
    }
}
