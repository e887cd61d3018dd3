using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// UI objects the scene builders share: a rect at a place with a size, and a text label on one.
    /// </summary>
    public static class SceneParts
    {
        internal static RectTransform Rect(string name, Transform parent, Vector2 position, Vector2 size)
        {
            var rect = new GameObject(name, typeof(RectTransform)).GetComponent<RectTransform>();
            if (parent != null)
                rect.SetParent(parent, false);
            rect.anchoredPosition = position;
            rect.sizeDelta = size;
            return rect;
        }

        internal static Text Label(string name, Transform parent, Vector2 position, string text = "")
        {
            var label = Rect(name, parent, position, new Vector2(300f, 40f)).gameObject.AddComponent<Text>();
            label.text = text;
            return label;
        }
    }
}
