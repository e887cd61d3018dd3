/*
 * On entering its state machine, sets the animator's RandomIdle integer to 6 when the controller's
 * multiplier is at least 2, and otherwise to a random value below randomMax other than 6.
 */
using UnityEngine;

public class RandomAnimationPicker : StateMachineBehaviour
{
    private DiscoGameController controller;
    private int param_RandomIndexIntHash;

    public int randomMax = 10;

    void OnEnable()
    {
        controller = SingletonMonoBehaviour<DiscoGameController>.Instance;
        param_RandomIndexIntHash = Animator.StringToHash("RandomIdle");
    }

    override public void OnStateMachineEnter(Animator anim, int stateMachinePathHash)
    {
        if(controller.multiplier >= 2)
        {
            anim.SetInteger(param_RandomIndexIntHash, 6);
        }
        else
        {
            anim.SetInteger(param_RandomIndexIntHash, DontPickThatAnimation());
        }
    }

    public int DontPickThatAnimation()
    {
        int randomIndex = Random.Range(0, randomMax);
        // With the default randomMax of 10, this leaves nine equally likely values: 0 to 5 and 7
        // to 9.
        while(randomIndex == 6)
        {
            randomIndex = Random.Range(0, randomMax);
        }

        return randomIndex;
    }

}
