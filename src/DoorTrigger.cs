/*
 * Swings a pair of doors open over 0.3 seconds when a collider not tagged as the player enters the
 * trigger. When such a collider leaves, both doors tween back to the rotations recorded in Start.
 */
using UnityEngine;

public class DoorTrigger : MonoBehaviour {

    public Transform door1;
    public Transform door2;

	private Quaternion doorStartRot1;
	private Quaternion doorStartRot2;

	void Start () {
		doorStartRot1 = door1.localRotation ;
		doorStartRot2 = door2.localRotation ;
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == Tags.player) return; // skip my self

        Quaternion doorEul1 = Quaternion.Euler(0, 90, 0);
		Quaternion doorEul2 = Quaternion.Euler(0, -90, 0);

        // Multiplying on the right turns each door about its own local Y from its start rotation,
        // door1 by -90 degrees and door2 by +90.
        Go.to(door1, 0.3f, new GoTweenConfig().localRotation(doorStartRot1 * doorEul2).setEaseType(GoEaseType.QuadIn));
		Go.to(door2, 0.3f, new GoTweenConfig().localRotation(doorStartRot2 * doorEul1).setEaseType(GoEaseType.QuadIn));
    }

    void OnTriggerExit(Collider other)
    {
		if (other.tag == Tags.player) return; // skip my self

		Go.to(door1, 0.3f, new GoTweenConfig().localRotation(doorStartRot1).setEaseType(GoEaseType.QuadIn));
		Go.to(door2, 0.3f, new GoTweenConfig().localRotation(doorStartRot2).setEaseType(GoEaseType.QuadIn));
    }
}
