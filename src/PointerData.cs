using UnityEngine;

/// <summary>
/// One tap as TouchInputModuleEx hands it to its observers: the object under the pointer, the world
/// point that was hit and whether the tap followed the previous one closely enough to count as a
/// double tap.
/// </summary>
public class PointerData
{
    public struct RaycastData
    {
        public Vector3 position;
    }

    public GameObject pointerCurrent;
    public bool doublePress;
    public RaycastData raycastResult;
}
