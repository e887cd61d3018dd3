using UnityEngine;

/// <summary>
/// Handles some locomotion interfacing, all animations in the character are parameterized here.
/// Implements the machine states for the overall creature.
/// </summary>
public class CharacterLocomotion
{
    // Damping times
    const float speedDampTime = 0.3f;        // Damping for speed - higher damping allows to absorb the jerkiness of pressing the button
    const float rotationDampTime = 0.25f;    // Damping for rotation

    /// <summary>
    /// Reciprocal of a top speed of 4, so speed 2 gives 0.5.
    /// </summary>
    const float maxSpeedValueInv = 1.0f / 4.0f;

    // Tags
    const string machine_IdleTag = "Idle";
    const string machine_ClimbTag = "Climb";

    // The character hierarchy object - in case we have another object controlling him
    Animator animator;

    // Hash Parameters
    int param_SpeedHash;
    int param_RotAngleHash;
    int param_RotDirection;
    int param_ObstacleHeightHash;
    int param_ObstacleWidthHash;

    // Hash States
    int state_WalkRunHash;
    int state_RunJumpOverHash;
    int state_EatingHash;

    public CharacterLocomotion(Animator anim)
    {
        animator = anim;

        param_SpeedHash = Animator.StringToHash("Speed");
        param_RotAngleHash = Animator.StringToHash("RotationAngle");
        param_RotDirection = Animator.StringToHash("Direction");
        param_ObstacleHeightHash = Animator.StringToHash("ObstacleHeight");
        param_ObstacleWidthHash = Animator.StringToHash("ObstacleWidth");

        state_WalkRunHash = Animator.StringToHash("Walk/Run");
        state_RunJumpOverHash = Animator.StringToHash("JumpOver");
        state_EatingHash = Animator.StringToHash("Eating");
    }

    public void Motion(float speed, float rotationAngle, bool toJump, CharacterAgentEx.ClimbData climbData)
    {
        AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
        bool canReset = info.IsTag(machine_ClimbTag);

        // Capped at 0.1: speed 0.2 gives 0.05 and speed 1 gives 0.1, so low speeds track the input
        // almost directly.
        float conditionalDampingTime = Mathf.Min(0.1f, speed * maxSpeedValueInv);   // We want the player to slowdown quickly on releasing touch, not if he wants to speed up.
        float prevSpeed = animator.GetFloat(param_SpeedHash);

        // Above 2.5, or whenever speed drops below the animator's current value, the full 0.3 s
        // damping is used instead.
        if (speed > 2.5 || (speed - prevSpeed) < 0.0f)
        {
            conditionalDampingTime = speedDampTime;
        }

        float rotationDirection = rotationAngle;
        // While in a Climb-tagged state the huge damp time keeps Direction effectively frozen;
        // elsewhere zero damping applies the value at once.
        float rotationDirectionDampTime = canReset ? 100000 : 0; // Hack to make sure the player sets exactly to 0 on exiting the climbing state.
        float rotationVelocity = rotationAngle;

        // Damped SetFloat moves the parameter toward the target each frame, so this must run every
        // frame with the frame's deltaTime.
        animator.SetFloat(param_SpeedHash, speed, conditionalDampingTime, Time.deltaTime);
        animator.SetFloat(param_RotDirection, rotationDirection, rotationDirectionDampTime, Time.deltaTime);
        animator.SetFloat(param_RotAngleHash, rotationVelocity, rotationDampTime, Time.deltaTime);

        // No need for damping - these are only read after they are set once from the motion selections
        animator.SetFloat(param_ObstacleWidthHash, climbData.width);
        animator.SetFloat(param_ObstacleHeightHash, climbData.height);
    }
}
