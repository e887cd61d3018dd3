/*
 * An empty component that declares no fields and adds no behavior.
 */
using UnityEngine;

public class DiscoPlaySound : MonoBehaviour {
	
}
