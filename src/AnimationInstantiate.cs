/*
 * Spawns a prefab under a chosen parent when an animator state starts, and shows it only within a
 * window of the state's normalized time. SetTargetParent must be called before the state is
 * entered, or entry does nothing. OnStateEnter creates the instance hidden, OnStateUpdate toggles
 * it and OnStateExit destroys it.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

public class AnimationInstantiate : StateMachineBehaviour
{
    // The object to instantiate, useful for effects and character weapon ornaments.
    public GameObject objectToIntantiate;
    
    // Time to active and deactivate instantiated object.
    public float normalizedActivationTime;

    // Object offset position and rotation
    public Vector3 localOffset = Vector3.zero;
    public Vector3 localRotation = Vector3.zero;
    
    public float normalizedDeactivationTime = 1;

    // LEAVE EMPTY
    private Transform parent = null;
    private GameObject instantiatedObject = null;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Validate activation-deactivation
        float activationTime = normalizedActivationTime;
        // Swaps the times if they are set in reverse so the window is ordered: activation 0.8 and
        // deactivation 0.3 become 0.3 and 0.8, written back to the fields.
        normalizedActivationTime = Mathf.Min(activationTime, normalizedDeactivationTime);
        normalizedDeactivationTime = Mathf.Max(activationTime, normalizedDeactivationTime);
        
        // Validate existing action 
        if (objectToIntantiate == null || parent == null)
        {
            return;
        }
        
        // Check if already instantiated
        if (instantiatedObject != null)
        {
            return;
        }
        
        instantiatedObject = Instantiate(objectToIntantiate);
        
        instantiatedObject.transform.SetParent(parent, worldPositionStays: false);
        instantiatedObject.transform.localPosition = localOffset;
        instantiatedObject.transform.localRotation = Quaternion.Euler(localRotation);
        
        instantiatedObject.SetActive(false);
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // normalizedTime keeps growing past 1 on looping states, so once it reaches the
        // deactivation time the object stays hidden for the rest of the state.
        if (stateInfo.normalizedTime >= normalizedActivationTime
            && stateInfo.normalizedTime < normalizedDeactivationTime
            && instantiatedObject != null 
            && !instantiatedObject.activeSelf)
        {
            instantiatedObject.SetActive(true);
        }
        else if (stateInfo.normalizedTime >= normalizedDeactivationTime
                 && instantiatedObject != null
                 && instantiatedObject.activeSelf)
        {
            instantiatedObject.SetActive(false);
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (instantiatedObject != null)
        {
            // Once destroyed, Unity's equality treats the field as null, so a later OnStateEnter
            // creates a fresh instance.
            Destroy(instantiatedObject);
        }
    }

    public void SetTargetParent(Transform p)
    {
        this.parent = p;
    }
}
