using UnityEngine;

/// <summary>
/// A camera pose relative to a target: position and rotation in the target's local space.
/// </summary>
[System.Serializable]
public class CameraPoint
{
    public Vector3 localPosition;
    public Vector3 localEulerAngles;

    public Vector3 LocalPosition
    {
        get { return localPosition; }
    }

    public Quaternion LocalRotation
    {
        get { return Quaternion.Euler(localEulerAngles); }
    }
}
