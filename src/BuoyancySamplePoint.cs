using UnityEngine;

/// <summary>
/// A point of a floating body, in the body's local space, standing for a column of water
/// reaching halfDepth above and below it.
/// </summary>
[System.Serializable]
public class BuoyancySamplePoint
{
	public Vector3 position = Vector3.zero;
	public float halfDepth = 0.5f;
}
