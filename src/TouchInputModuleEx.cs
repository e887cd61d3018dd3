using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Turns taps (the primary pointer pressed and released on the same object) into PointerData: the
/// solid object and world point under the pointer, found by a ray from the main camera, and whether
/// the tap came within doubleTapTime of the previous one. The data goes to every active
/// CharacterNavigator.
/// </summary>
public class TouchInputModuleEx : MonoBehaviour
{
    public float doubleTapTime = 0.3f;
    public float maxDistance = 1000f;
    public LayerMask raycastMask = -1;

    private PointerData pressed;
    private float lastTapTime = float.NegativeInfinity;

    /// <summary>
    /// True when the pointer is over a UI element that takes raycasts.
    /// </summary>
    public static bool IsPointerOverUIObject()
    {
        if (EventSystem.current == null)
            return false;

        var eventData = new PointerEventData(EventSystem.current);
        eventData.position = Input.mousePosition;
        var results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);
        return results.Count > 0;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            pressed = RaycastPointer();
            if (pressed != null)
                Notify(pressed, (n, d) => n.OnPointerDownObserved(d));
        }

        if (Input.GetMouseButtonUp(0))
        {
            var released = RaycastPointer();
            if (released == null)
                return;

            Notify(released, (n, d) => n.OnPointerUpObserved(d));

            if (pressed != null && pressed.pointerCurrent == released.pointerCurrent)
            {
                released.doublePress = Time.unscaledTime - lastTapTime <= doubleTapTime;
                lastTapTime = released.doublePress ? float.NegativeInfinity : Time.unscaledTime;
                Notify(released, (n, d) => n.OnPointerClickObserved(d));
            }
            pressed = null;
        }
    }

    private PointerData RaycastPointer()
    {
        Camera cam = Camera.main;
        RaycastHit hit;
        if (cam == null || !Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, maxDistance, raycastMask, QueryTriggerInteraction.Ignore))
            return null;

        var data = new PointerData();
        data.pointerCurrent = hit.collider.gameObject;
        data.raycastResult.position = hit.point;
        return data;
    }

    private static void Notify(PointerData data, System.Action<CharacterNavigator, PointerData> call)
    {
        foreach (var navigator in FindObjectsOfType<CharacterNavigator>())
        {
            if (navigator.isActiveAndEnabled)
                call(navigator, data);
        }
    }
}
