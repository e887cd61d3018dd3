using UnityEngine;

public class RandomAnimation : StateMachineBehaviour
{
    private int param_RandomIndexHash;
    
    public int randomMax = 2;

    public string parameterName = "RandomIndex";
        

    private void OnEnable()
    {
        // Hash taken once on enable; changing parameterName later has no effect until the
        // behaviour is re-enabled.
        param_RandomIndexHash = Animator.StringToHash(parameterName);
    }

    public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
        //we're not using Animator.Play as that executes randomization in the middle of the transition
        //result is that next state starts at a different normalized time than expected by the rest of the system
        animator.SetInteger(param_RandomIndexHash, UnityEngine.Random.Range(0, randomMax + 1));
    }
}
