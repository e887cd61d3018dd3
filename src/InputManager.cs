using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The game's input names: axes by lower-case name ("horizontal", "vertical") read from the
/// engine's axes, and clicks on InteractibleObjects handed to every active CharacterNavigatorEx.
/// </summary>
public class InputManager : SingletonMonoBehaviour<InputManager>
{
    private static readonly Dictionary<string, string> axisNames = new Dictionary<string, string>
    {
        { "horizontal", "Horizontal" },
        { "vertical", "Vertical" },
    };

    public float GetAxis(string name)
    {
        string axis;
        return Input.GetAxis(axisNames.TryGetValue(name, out axis) ? axis : name);
    }

    /// <summary>
    /// Called by an InteractibleObject that was clicked.
    /// </summary>
    public void OnInteractibleClicked(PointerEventData eventData)
    {
        foreach (var navigator in FindObjectsOfType<CharacterNavigatorEx>())
        {
            if (navigator.isActiveAndEnabled)
                navigator.OnPointerClickObserved(eventData);
        }
    }
}
