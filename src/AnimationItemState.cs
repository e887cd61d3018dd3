/*
 * Switches its items on and off as an animator state plays, either on state entry and exit or at
 * set points of the state's normalized time. ActiveDeactive fills items by name at startup.
 */
using UnityEngine;

public class AnimationItemState : StateMachineBehaviour
{
    public string name;

    [Range(0f,1f)]
    public float activateStartTime;

    [Range(0f, 1f)]
    public float deactivateExitTime;

    public bool activateOnStart = true;

    public bool deactivateOnExit = true;

    public GameObject[] items;

    /// <summary>
    /// Whether items were last switched on, so the timed checks call SetActive only on a change.
    /// </summary>
    bool active = false;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(activateOnStart)
            Active(true);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (deactivateOnExit)
            Active(false);
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!activateOnStart)
        {
            if (active == false)
            {
                // normalizedTime passes 1 on looping states and keeps rising, so with bounds 0.2
                // and 0.6 and deactivateOnExit off, items switch on once between those points and
                // stay off afterwards.
                if (stateInfo.normalizedTime >= activateStartTime && (deactivateOnExit || stateInfo.normalizedTime <= deactivateExitTime))
                {
                    Active(true);
                }
            }
        }       

        // With deactivateOnExit off, items switch off once past deactivateExitTime and stay off.
        if (!deactivateOnExit && active == true)
        {
            if (stateInfo.normalizedTime > deactivateExitTime)
            {
                Active(false);
            }
        }
    }

    void Active(bool active)
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].SetActive(active);
        }

        this.active = active;
    }
}
