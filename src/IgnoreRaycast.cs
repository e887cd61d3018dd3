using UnityEngine;

/// <summary>
/// Makes the object's graphics invisible to UI raycasts, so it can be neither clicked nor dragged.
/// </summary>
public class IgnoreRaycast : MonoBehaviour, ICanvasRaycastFilter
{
	public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
	{
		return false;
	}
}
