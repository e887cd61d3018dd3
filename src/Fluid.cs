/*
 * Models a fluid with a flat surface: the level is the y of the renderer bounds center taken in
 * Start, whatever x and z are asked for.
 */
using UnityEngine;

public class Fluid : MonoBehaviour
{

public const float cleanWaterDensity = 1000f;
public const float oceanWaterDensity = 1027f;
public const float magmaDensity = 2700f;

public float density = cleanWaterDensity;

private Vector3 actualPosition = Vector3.zero;

void Start()
{
    actualPosition = GetComponent<Renderer>().bounds.center;
}

public float FluidLevelAtPosition(float x, float z)
{
    return actualPosition.y;
}
}
