/*
 * Move drives each step: it turns toward the input, updates onGround, checks for a drop or slope
 * ahead, sets friction and jump or fall velocity, then passes speed, angle and the child climb
 * trigger's ledge data to CharacterLocomotion. While grounded, OnAnimatorMove replaces the
 * horizontal velocity with root motion and keeps the vertical part.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Rigidbody character whose grounded velocity comes from the animator's root motion. Ray checks
/// find the ground, the slope ahead and a drop ahead to jump off.
/// </summary>
[RequireComponent(typeof(Animator))]
public class CharacterAgentEx : MonoBehaviour 
{
    public PhysicMaterial zeroFrictionMat;
    public PhysicMaterial highFrictionMat;
    public LayerMask groundCheckMask;
    public float playerHeight = 1.2f;
    public float playerRadius = 0.2f;
    public float jumpPower = 3;
    public float maxSpeed = 10;
    public float groundStickPower = 5;

    CharacterLocomotion locomotion;
    Rigidbody rigidbody;
    Collider collider;
    Animator animator;
    CharacterClimbTrigger climbTrigger;
    Vector3 velocity;
    float moveSpeed;
    bool onGround = true;
    /// <summary>
    /// Seconds a jump must wait after the last airborne frame, since GroundCheck stamps
    /// timeLastJump on each one.
    /// </summary>
    float jumpDelay = 0.5f;
    float timeLastJump = 0;

    System.Collections.IComparer rayComparer;

    void Awake()
    {
        rigidbody = GetComponent<Rigidbody>();
        collider = GetComponent<Collider>();
        animator = GetComponent<Animator>();

        locomotion = new CharacterLocomotion(animator);
        rayComparer = new Utils.RayDistanceComparer();

        // A CharacterClimbTrigger must exist on this object or a child, or the next line throws.
        climbTrigger = (CharacterClimbTrigger)GetComponentInChildren(typeof(CharacterClimbTrigger));
        climbTrigger.player = transform;
        climbTrigger.playerHeight = playerHeight;
        climbTrigger.playerRadius = playerRadius;
    }

    public void Move(Vector3 moveDir, bool jump)
    {
        // Only lengths above 1 are capped, so partial analog input still gives a slower moveSpeed.
        if (moveDir.magnitude > 1)
            moveDir = moveDir.normalized;
        
        velocity = rigidbody.velocity;

        float angle = AngleSigned(transform.forward, moveDir, transform.up);
        // angle is in radians: π/2 at a 0.02 s frame turns 4 × 1.571 × 180 × 0.02 ≈ 22.6 degrees.
        transform.Rotate(0, 4 * angle * 180 * Time.deltaTime, 0);

        moveSpeed = moveDir.magnitude * maxSpeed;

        GroundCheck();

        float slope;
        bool jumpSlope;
        // Must follow GroundCheck, since it reads onGround.
        JumpSlopeCheck(out jumpSlope, out slope);
        jump = jump || jumpSlope;

        ClimbData climbData = climbTrigger.QueryClimbData();

        if (onGround)
        {
            // for some reason the player slides even though our friction looks to be infinite
            // so add more coefficient if they are on a slope
            if(slope < -70f)
            {
                collider.sharedMaterial = highFrictionMat;
            }
            else
            {
                collider.sharedMaterial = zeroFrictionMat;
            }

            velocity.y = 0;

            if (moveSpeed == 0)
            {
                velocity.x = 0;
                velocity.z = 0;
                collider.sharedMaterial = highFrictionMat;
            }

            if (jump && Time.time > timeLastJump + jumpDelay)
            {
                onGround = false;
                velocity.y = jumpPower;
            }
        }
        else
        {
            // Adds twice gravity, so with the Rigidbody's own gravity enabled, falls accelerate at
            // three times gravity.
            rigidbody.AddForce(Physics.gravity * (3 - 1)); 
        }

        // Locomotion expects degrees, and the jump flag only ever sets velocity here.
        locomotion.Motion(moveSpeed, angle * Mathf.Rad2Deg, false, climbData);

        rigidbody.velocity = velocity;
    }

    void JumpSlopeCheck(out bool jump, out float slope)
    {
        slope = 0;
        jump = false;

        if (!onGround)
        {
            return;
        }

        float halfHeight = playerHeight * 0.5f;
        float diameter = this.playerRadius * 2;

        Vector3 forwardDelta = transform.forward * diameter;
        Vector3 origin = transform.position + transform.up * halfHeight + forwardDelta;
        Vector3 destination = transform.position + forwardDelta;

        // The ray starts half a height up and one diameter ahead, and points straight down along
        // -transform.up with no length limit.
        Ray ray = new Ray(origin, destination - origin);

        RaycastHit rayHit;

        if (Physics.Raycast(ray, out rayHit, Mathf.Infinity, groundCheckMask))
        {
            // A hit more than playerHeight below the feet is a drop: with height 1.2, ground 1.5
            // lower sets jump.
            if ((transform.position.y - rayHit.point.y) > playerHeight)
            {
                jump = true;
            }
            else
            {
                // Gives 0 on flat ground and ±90 when the normal lies along forward, and is
                // negative when the surface faces back toward the character.
                slope = Vector3.Dot(transform.forward, rayHit.normal) * 90f;
            }
        }
    }

    void GroundCheck()
    {
        // Starts 0.5 above the feet and reaches 1 down, so ground up to 0.5 below counts.
        Ray ray = new Ray(transform.position + Vector3.up * 0.5f, -Vector3.up);
        RaycastHit[] hits = Physics.RaycastAll(ray, 1f, groundCheckMask);

        System.Array.Sort(hits, rayComparer);


        // Skipped while rising fast, so a fresh jump isn't snapped back: with jumpPower 3 the
        // check runs only below 1.5, and otherwise onGround keeps its value.
        if (velocity.y < jumpPower * 0.5f)
        {
            onGround = false;
            rigidbody.useGravity = true;

            for (int i = 0; i < hits.Length; i++)
            {
                RaycastHit hit = hits[i];

                if (hit.collider.isTrigger)
                    continue;

                // Only when not rising, the body is pulled toward the first non-trigger hit in
                // sorted order at groundStickPower units per second.
                if (velocity.y <= 0)
                {
                    rigidbody.position = Vector3.MoveTowards(rigidbody.position, hit.point, Time.deltaTime * groundStickPower);
                }
                
                onGround = true;
                rigidbody.useGravity = false;

                break;
            }
        }

        if (!onGround)
            timeLastJump = Time.time;
    }

    void OnAnimatorMove()
    {
        if (onGround && Time.deltaTime > 0)
        {
            // Horizontal motion comes from root motion, while vertical stays with physics.
            velocity = (animator.deltaPosition) / Time.deltaTime;
            velocity.y = rigidbody.velocity.y;
            rigidbody.velocity = velocity;
        }
        
        rigidbody.rotation = animator.rootRotation;
    }

    static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
    {
        float sign = Vector3.Dot(n, Vector3.Cross(v1, v2));
        float angle = Vector3.Dot(v1, v2);
        return Mathf.Atan2(sign, angle);
    }

    /// <summary>
    /// Ledge data read from the climb trigger and passed to locomotion; CharacterAgent sends a
    /// default instance with all fields zero.
    /// </summary>
    public struct ClimbData
    {
        public Vector3 ledgePoint;
        public float height;
        public float width;

        public ClimbData(ClimbData other)
        {
            ledgePoint = other.ledgePoint;
            height = other.height;
            width = other.width;
        }

        public void Nullify()
        {
            ledgePoint = Vector3.zero;
            height = 0;
            width = 0;
        }

        public override string ToString()
        {
            return string.Format("[ClimbData: LedgePoint: {0}; Height: {1}; Width: {2}]", ledgePoint, height, width);
        }
    }
}
