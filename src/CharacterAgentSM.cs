/*
 * Drives a character from a move direction by sharing one velocity field among the Move step, an
 * idle/running/falling state machine and the animator's root motion. Move reads the rigidbody
 * velocity into that field and takes a climb snapshot from the child trigger. It then lets the
 * state machine edit the field and writes it back before feeding the animation layer.
 * OnAnimatorMove later replaces the horizontal part with root-motion speed. The transitions read
 * onGround, which only GroundCheck sets here.
 */
using System;
using UnityEngine;

public class CharacterAgentSM : MonoBehaviour {

    #region ----------<DECLARATIONS>
    public PhysicMaterial zeroFrictionMat;       //Use when not attempting to move
    public PhysicMaterial highFrictionMat;       //Use when moving

    Collider collider;
    Rigidbody rigidbody;
    [HideInInspector]
    public float angleDeviation = 0f;
    [HideInInspector]
    public CharacterAgentEx.ClimbData currentClimbData;
    [HideInInspector]
    public Vector3 velocity = Vector3.zero;

    Animator animator;
    CharacterLocomotion locomotion;
    CharacterClimbTrigger climbTrigger;

    public float playerHeight = 1.2f;
    public float playerRadius = 0.2f;
    public float jumpPower = 3f;
    public float maxSpeed = 10f;
    public float groundStickPower = 5f;
    /// <summary>
    /// -1 sets every bit, so ground and slope probes hit all layers until narrowed.
    /// </summary>
    public LayerMask groundCheckMask = -1;

    private bool onGround = true;
    private Vector3 moveDirection;

    FSM<CharacterAgentSM> stateMachine;
    IdleState idleState;
    RunningState runningState;
    FallingState fallingState;
    ClimbingState climbingState;

    bool climb = false;
    float moveInput;

    static Utils.RayDistanceComparer rayComparer = new Utils.RayDistanceComparer();
    #endregion

    #region ----------<PROPERTIES>
    public Collider PCollider {
        get {
            return collider;
        }
    }
    public Rigidbody Rigidbody {
        get {
            return rigidbody;
        }
    }
    public float MoveInput {
        get {
            return moveInput;
        }
    }
    #endregion

    #region ----------<UNITY_CALLBACKS>
    void Awake() {
        //objcet component references
        rigidbody = GetComponent<Rigidbody>();
        collider = GetComponent<Collider>();
        animator = GetComponent<Animator>();
        locomotion = new CharacterLocomotion(animator);
        climbTrigger = (CharacterClimbTrigger)GetComponentInChildren(typeof(CharacterClimbTrigger));
        // The trigger needs the player transform and size before any OnTriggerEnter runs, so they
        // are pushed here in Awake.
        climbTrigger.player = transform;
        climbTrigger.playerHeight = playerHeight;
        climbTrigger.playerRadius = playerRadius;

        //State machine
        idleState = new IdleState();
        runningState = new RunningState();
        fallingState = new FallingState();

        FSMTransition<CharacterAgentSM>
            i2f = new FSMTransition<CharacterAgentSM>(fallingState, new FSMCondition(() => { return !onGround; })),        //Idle or running to Falling
            i2r = new FSMTransition<CharacterAgentSM>(runningState, new FSMCondition(() => { return (velocity.sqrMagnitude > 0f || moveInput > 0f) && onGround == true; })),         //Idle or falling to running
            r2i = new FSMTransition<CharacterAgentSM>(idleState, new FSMCondition(() => { return velocity.sqrMagnitude <= 0f && moveInput <= 0f && onGround == true; })),          //Running to idle
            f2i = new FSMTransition<CharacterAgentSM>(idleState, new FSMCondition(() => { return moveInput <= 0f && onGround == true; }));        //Falling to idle

        // Idle and running share the leave-ground transition, and idle and falling share the
        // move-on-ground transition.
        idleState.SetTransitions(new FSMTransition<CharacterAgentSM>[] { i2r, i2f });
        runningState.SetTransitions(new FSMTransition<CharacterAgentSM>[] { r2i, i2f });
        fallingState.SetTransitions(new FSMTransition<CharacterAgentSM>[] { i2r, f2i });

        stateMachine = new FSM<CharacterAgentSM>(this, idleState);
        stateMachine.OnStateMachineEnter();
    }
    #endregion

    #region ----------<CUSTOM_CALLBACKS>
    public void Move(Vector3 moveDir, bool jump) {
        // Only longer inputs are shrunk, so a stick at half tilt stays half: length 0.5 with
        // maxSpeed 10 gives moveInput 5.
        if(moveDir.magnitude > 1f) moveDir.Normalize();
        moveDirection = moveDir;
        moveInput = moveDir.magnitude * maxSpeed;
        // Reset each call so locomotion gets zero turning unless a state calls
        // CalculateAndApplyRotation during the update below.
        angleDeviation = 0f;

        velocity = rigidbody.velocity;
        // Querying clears the trigger's stored data, so each ledge found is handed out once.
        currentClimbData = climbTrigger.QueryClimbData();

        stateMachine.OnStateMachineUpdate();

        rigidbody.velocity = velocity;
        locomotion.Motion(moveInput, angleDeviation * Mathf.Rad2Deg, false, currentClimbData);
    }
    void OnAnimatorMove() {
        // Skips the divide when time is paused, keeping the last velocity instead of infinities.
        if (Time.deltaTime != 0) { 
            velocity = (animator.deltaPosition / Time.deltaTime);
            // Root motion sets only horizontal speed, while the physics vertical speed keeps
            // gravity and jumps intact.
            velocity.y = rigidbody.velocity.y;
            rigidbody.velocity = velocity;
        }            
        transform.rotation = animator.rootRotation;
    }
    #endregion

    #region ----------<CUSTOM_FUNCTIONS>
    public FSM<CharacterAgentSM> GetStateMachine() {
        return stateMachine;
    }
    public void CalculateAndApplyRotation() {
        angleDeviation = Utils.AngleSigned(transform.forward, moveDirection, transform.up);
        // Turns at four times the remaining error per second, so a 90 degree error starts at 360
        // degrees per second and eases off as it closes.
        transform.Rotate(0f, 4f * angleDeviation * Mathf.Rad2Deg * Time.deltaTime, 0f);
    }
    public void TriggerSitting(InteractibleObject target) {

    }
    public void GroundCheck() {
        // The ray starts half a unit above the feet and reaches half a unit below, so ground
        // within that band counts.
        Ray ray = new Ray(transform.position + Vector3.up * 0.5f, -Vector3.up);
        RaycastHit[] groundHits = Physics.RaycastAll(ray, 1f, groundCheckMask);
        System.Array.Sort(groundHits, rayComparer);

        rigidbody.useGravity = true;
        onGround = false;
        for (int i = 0; i < groundHits.Length; i++) {
            RaycastHit rayCastHit = groundHits[i];
            if (rayCastHit.collider.isTrigger) continue;        //Skip
            // Snapping pulls toward the hit by at most groundStickPower times deltaTime, 0.1 units
            // at 5 and a 0.02 step, and only while not rising, so a jump is not pulled back down.
            if(velocity.y <= 0f) { 
                rigidbody.position = Vector3.MoveTowards(rigidbody.position, rayCastHit.point, groundStickPower * Time.deltaTime);
            }
            onGround = true;
            rigidbody.useGravity = false;
            break;
        }
    }
    void ClimbStateCheck() {
        float width = currentClimbData.width, height = currentClimbData.height;
        // A height of exactly 0.7 fits neither case, so climb stays false there.
        bool widthClimb = height > 0f && height < 0.7f && width > 0f && width < 1.5f,
            heightClimb = height > 0.7f && height < 2f;
        climb = widthClimb || heightClimb;
    }
    public void JumpSlopeCheck(out float slope, out bool jump) {
        slope = 0f;
        jump = false;
        RaycastHit slopeHit;
        Vector3 playerCenter = playerHeight * 0.5f * Vector3.up,
            forwardVector = transform.forward * playerRadius * 2f, 
            shiftedCenterStart = transform.position + transform.up * playerCenter.y + forwardVector, shiftedCenterEnd = transform.position + forwardVector;
        // The ray starts two radii ahead at half height and aims at the same point at the feet,
        // probing the ground just in front.
        Ray ray = new Ray(shiftedCenterStart, shiftedCenterEnd - shiftedCenterStart);
        if (Physics.Raycast(ray, out slopeHit, Mathf.Infinity, groundCheckMask)) {
            if((transform.position.y - slopeHit.point.y) > playerHeight) {
                jump = true;
            }
            else {
                // The dot product times 90 is not an angle: level ground gives 0, and a normal
                // tilted 30 degrees back toward the character gives about -45.
                slope = Vector3.Dot(transform.forward, slopeHit.normal) * 90f;
            }
        }
    }
    public void ApplyForce(Vector3 force) {
        rigidbody.AddForce(force);
    }
    #endregion
}
