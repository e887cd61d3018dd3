using UnityEngine;

/// <summary>
/// Idle state picker.
/// This script picks a random idle whenever you enter your idle state
/// </summary>
public class IdleStatePicker : StateMachineBehaviour {

    int param_RandomIdleIntHash;

    public int randomMax = 2;

    void OnEnable() {
        param_RandomIdleIntHash = Animator.StringToHash("RandomIdle");
    }
    
    public override void OnStateMachineEnter ( Animator animator , int stateMachinePathHash )
    {
        // The int overload of Random.Range excludes the upper bound, so RandomIdle is
        // 1..randomMax; with 2 it is 1 or 2.
        animator.SetInteger(param_RandomIdleIntHash, Random.Range(1, randomMax + 1));
    }
}
