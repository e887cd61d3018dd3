/*
 * Declares an empty component with no behaviour of its own.
 */
using Lanvano.SteeringBehaviours;
using UnityEngine;

public class Locomotion : MonoBehaviour
{
}
