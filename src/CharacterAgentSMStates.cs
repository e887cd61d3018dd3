/*
 * State classes for the CharacterAgentSM machine, each overriding per-update behaviour and reading
 * or writing fields on the machine it is given. The grounded states share a base update that runs
 * the ground check, applies rotation and clears vertical velocity before their own friction and
 * velocity rules. Falling adds extra downward force each update. Climbing turns the character
 * toward the ledge point over a short time when it is entered facing too far away.
 */
using System;

public abstract class GroundedState : FSMState<CharacterAgentSM>
{
    public GroundedState() { }
    public GroundedState(FSMTransition<CharacterAgentSM>[] trans) : base(trans) { }


    public override void OnStateUpdate(CharacterAgentSM csm)
    {
        csm.GroundCheck();
        csm.CalculateAndApplyRotation();
        // Cleared after the ground check and rotation, so a grounded state keeps no vertical
        // velocity from earlier steps.
        csm.velocity.y = 0.0f;
    }
}

public class IdleState : GroundedState
{
    public IdleState() { }
    public IdleState(FSMTransition<CharacterAgentSM>[] trans) : base(trans) { }

    public override void OnStateUpdate(CharacterAgentSM csm)
    {
        base.OnStateUpdate(csm);
        // Runs after the shared grounded update, so the whole velocity ends up zero and the
        // high-friction material keeps the idle body from sliding.
        csm.velocity = UnityEngine.Vector3.zero;
        csm.PCollider.sharedMaterial = csm.highFrictionMat;
    }
}

public class RunningState : GroundedState
{
    public RunningState() { }
    public RunningState(FSMTransition<CharacterAgentSM>[] trans) : base(trans) { }

    public override void OnStateUpdate(CharacterAgentSM csm)
    {
        base.OnStateUpdate(csm);

        float slopeAngle;
        bool slopeForward;
        csm.JumpSlopeCheck(out slopeAngle, out slopeForward);
        // A slope angle below -70, for example -75, stops the character and uses high friction.
        // Any other angle, such as -30 or 10, uses zero friction so contact does not slow running.
        if (slopeAngle < -70.0f)
        {
            csm.velocity = UnityEngine.Vector3.zero;
            csm.PCollider.sharedMaterial = csm.highFrictionMat;
        } else
        {
            csm.PCollider.sharedMaterial = csm.zeroFrictionMat;
        }
    }
}

public class FallingState : FSMState<CharacterAgentSM>
{
    public FallingState() { }
    public FallingState(FSMTransition<CharacterAgentSM>[] trans) : base(trans) { }

    public override void OnStateUpdate(CharacterAgentSM fsm)
    {
        // Doubled gravity minus gravity is one extra gravity: with gravity (0, -9.81, 0) the force
        // passed to ApplyForce is (0, -9.81, 0).
        fsm.ApplyForce((UnityEngine.Physics.gravity * 2.0f) - (UnityEngine.Physics.gravity));
        fsm.GroundCheck();
    }
}

public class ClimbingState : FSMState<CharacterAgentSM>
{
    const string machine_ClimbTag = "Climb";
    bool isFixingPosition;
    float timePassed;
    UnityEngine.Quaternion desiredRotation;

    public ClimbingState() { }
    public ClimbingState(FSMTransition<CharacterAgentSM>[] trans) : base(trans) { }

    public override void OnStateEnter(CharacterAgentSM fsm)
    {
        // Horizontal direction from the character to the ledge point; y is cleared before
        // normalizing so the turn only yaws.
        UnityEngine.Vector3 to = fsm.currentClimbData.ledgePoint - fsm.transform.position;
        to.y = 0.0f;
        to.Normalize();

        // A dot product below 0.90 means the facing is more than about 25.8 degrees (acos 0.9)
        // from the ledge direction; only then does a turn start.
        if (UnityEngine.Vector3.Dot(fsm.transform.forward, to) < 0.90f)
        {
            isFixingPosition = true;
            desiredRotation = UnityEngine.Quaternion.LookRotation(to);
        }

        timePassed = 0.0f;
    }

    public override void OnStateUpdate(CharacterAgentSM fsm)
    {
        base.OnStateUpdate(fsm);

        if (isFixingPosition)
        {
            if (timePassed > 1.0f)
            {
                isFixingPosition = false;
                return;
            }

            // The slerp starts from the current rotation each update, so the turn closes in faster
            // than the factor alone suggests.
            fsm.transform.rotation = UnityEngine.Quaternion.Slerp(fsm.transform.rotation, desiredRotation, timePassed);
            // With deltaTime 0.0167 each update adds about 0.05, so the factor passes 1 after
            // about 20 updates and the next update ends the turn.
            timePassed += UnityEngine.Time.deltaTime * 3.0f;
        }
    }
}
