using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Checks, when a solid collider on collisionMask enters this trigger, whether there is a ledge
/// ahead and stores its point, height and width until QueryClimbData reads it.
/// </summary>
public class CharacterClimbTrigger : MonoBehaviour {
    private enum JUMPTEST_PHASE {
        None,
        CheckUp,
        CheckForward,
        FixForward,
        MoveBack
    }

    /// <summary>
    /// Step size for the capsule and sphere loops; smaller steps give finer results but more
    /// physics queries.
    /// </summary>
    private const float stepUp = 0.018f;
    private const float stepBack = 0.018f;

    public LayerMask collisionMask;

    [HideInInspector]
    public Transform player;
    [HideInInspector]
    public float playerHeight, playerRadius;
    IComparer rayDistanceComparer;

    Vector3 start, end;
    JUMPTEST_PHASE testPhase = JUMPTEST_PHASE.None;
    Vector3 testJumpLocation;

    float maxClimbHeightMultiplier = 3f;

    private CharacterAgentEx.ClimbData climbData = new CharacterAgentEx.ClimbData();

    void Start() {
        rayDistanceComparer = new Utils.RayDistanceComparer();
    }  
    void OnTriggerEnter(Collider other) {
        if (other.isTrigger) return;    //preferred to disable collider instead if possible, otherwise another check for jumpable layers need be inserted here, or some if other has jumpable tag..
        // Layer test: leaves unless the other object's layer bit is set in collisionMask.
        if ((collisionMask.value & (1 << other.gameObject.layer)) <= 0) return;   //Check if jumpable at all (maybe change to tags, but less memory efficient)

        //Distance checking
        start = player.position + Vector3.up * (playerHeight - playerRadius);       //Topmost part of the capsulemesh
        float sphereDia = playerRadius * 2, playerCastDistance = playerHeight * 2f, maxClimbingHeight = playerHeight * maxClimbHeightMultiplier;

        Vector3 raycastHitPosition = transform.position;
        // One unit below the feet marks "no free spot found"; checked after the upward search.
        raycastHitPosition.y = player.position.y - 1;

        //Check for head clearance after moving upwards (Interact here so it never encapuslates the others etc)
        testPhase = JUMPTEST_PHASE.CheckUp;
        RaycastHit[] up = Physics.SphereCastAll(start, playerRadius, Vector3.up, maxClimbingHeight, collisionMask);
        System.Array.Sort(up, rayDistanceComparer);
        for(int i = 0; i < up.Length; i++) {
            if (up[i].collider.isTrigger) continue;     //skip trigger only collisions
            // Any solid hit nearer than twice the player height means no room above to climb.
            if (up[i].distance < playerCastDistance) {
                Utils.DebugLog(gameObject, "Ceiling is too low!");
                return; //No space to climb
            }
        }
        //Check for possibility to climb ahead by capsulecast, this checks if player fits for it to even be possible required climbing
        testPhase = JUMPTEST_PHASE.CheckForward;
        start = transform.position - Vector3.up * sphereDia;        //Bottommost half of player
        end = transform.position + Vector3.up * (playerHeight - sphereDia);
        Vector3 step = transform.up * stepUp;
        // Raises the capsule until it fits, at most maxClimbingHeight above the player.
        while (start.y - player.position.y <= maxClimbingHeight) {
            if (Physics.CheckCapsule(start, end, playerRadius, collisionMask)) {
                start += step;
                end += step;
            }
            else {
                raycastHitPosition.y = start.y;
                break;
            }
        }

        // Still below the feet means the capsule never fit within the limit, or fit without rising.
        if (raycastHitPosition.y <= player.position.y) {
            Utils.DebugLog(gameObject, "Climb not necessary!");
            return;     //No height jump necessary
        }

        //Fixing forward with vertical raycast from start (start.y - end.y) // 2
        testPhase = JUMPTEST_PHASE.FixForward;
        Ray forward = new Ray(start + new Vector3(0, (end.y - start.y) * 0.5f, 0), Vector3.down);
        RaycastHit forwardFixHit;
        // forwardFixHit stays default, with no collider, when this misses.
        if (Physics.SphereCast(forward, playerRadius, out forwardFixHit, maxClimbingHeight, collisionMask)) {
            raycastHitPosition = forwardFixHit.point;
        }

        testJumpLocation = raycastHitPosition;

        //Move backward to find a ledge point
        testPhase = JUMPTEST_PHASE.MoveBack;
        // Width is the obstacle's bounds projected on the facing direction: size 2 x 1 x 4 facing
        // +z gives width 4.
        if(raycastHitPosition.y - player.position.y <= playerHeight * 0.5f && forwardFixHit.collider != null) {
            Vector3 size = forwardFixHit.collider.bounds.size;
            Vector3 dir = transform.forward;
            size.x *= dir.x;
            size.y *= dir.y;
            size.z *= dir.z;
            climbData.width = Mathf.Sqrt(size.x * size.x + size.y * size.y + size.z * size.z);
        }

        Vector3 reverseStep = -transform.forward * stepBack;
        // Steps back until the sphere is clear of the obstacle edge.
        while (Physics.CheckSphere(raycastHitPosition, playerRadius, collisionMask)) {
            raycastHitPosition += reverseStep;
        }
        raycastHitPosition += transform.forward * playerRadius;       //Add one capsules offset to not overlap wall

        testJumpLocation = raycastHitPosition;

        climbData.ledgePoint = raycastHitPosition;
        // Height is measured from the player's feet to the ledge point.
        climbData.height = raycastHitPosition.y - player.position.y;
    }
    public CharacterAgentEx.ClimbData QueryClimbData() {
        // Returns a copy and clears the stored data, so each detected ledge is seen once.
        CharacterAgentEx.ClimbData data = new CharacterAgentEx.ClimbData(climbData);
        climbData.Nullify();
        return data;
    }

    void OnDrawGizmos() {
        #region ----------<DEBUGGING-STUFF>
        switch (testPhase) {
            case JUMPTEST_PHASE.CheckForward:
                Gizmos.color = Color.blue;
                Gizmos.DrawSphere(start, 0.05f);
                Gizmos.DrawSphere(end, 0.05f);
                break;
            case JUMPTEST_PHASE.CheckUp:
                Gizmos.color = Color.yellow;
                Gizmos.DrawSphere(start, playerRadius);
                break;
            case JUMPTEST_PHASE.FixForward:
                Gizmos.color = Color.cyan;
                Gizmos.DrawSphere(testJumpLocation, 0.05f);
                break;
            case JUMPTEST_PHASE.MoveBack:
                Gizmos.color = Color.magenta;
                Gizmos.DrawSphere(testJumpLocation, 0.05f);
                break;
        }
        #endregion ----------</DEBUGGING-STUFF>
    }
}
