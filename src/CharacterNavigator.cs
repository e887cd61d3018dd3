/*
 * Turns pointer clicks into navigation. Clicks over UI are ignored and clicks on the player do
 * nothing. Clicks on buildings or NPCs send the NavMeshAgent to the hit point and remember the
 * target. Other clicks pass the point and double-press flag to CharacterAgent. In each Update
 * while Interacting, it waits until the path is ready and within stopping distance, then clears
 * the path and calls Interact on the target's IInteractable handlers.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Handles the character locomotion and destination set based on tapping input.
/// </summary>
[RequireComponent(typeof(CharacterAgent))]
[RequireComponent(typeof(NavMeshAgent))]
public class CharacterNavigator : MonoBehaviour
{
    public CHARACTER_STATE CurrentState { get { return currentState; } }

    private NavMeshAgent agent;
    private CharacterAgent cAgent;

    private static ExecuteEvents.EventFunction<IInteractable> eventFunction = (x, y) => x.Interact();
    private static Dictionary<string, int> tagIndices = new Dictionary<string, int>() { 
        { Tags.player, 0 }, { Tags.building, 1 }, { Tags.npc, 2 } };

    private CHARACTER_STATE currentState;
    private GameObject interactionTarget;

    private void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        cAgent = GetComponent<CharacterAgent>();
    }

    void Start()
    {
    }

    void Update()
    {
        ProcessState();
    }

    public void OnPointerDownObserved(PointerData eventData)
    {

    }

    public void OnPointerUpObserved(PointerData eventData)
    {

    }

    public void OnPointerClickObserved(PointerData eventData)
    {
        if(TouchInputModuleEx.IsPointerOverUIObject())
        {
            return;
        }

        ProcessData(eventData);
    }

    private bool IsStopping()
    {
        // pathPending must be false first, since remainingDistance may not yet reflect a newly
        // requested path.
        return !agent.pathPending && agent.remainingDistance <= agent.stoppingDistance;
    }

    private void ProcessState()
    {
        switch (currentState)
        {
            case CHARACTER_STATE.Interacting:
                if (IsStopping())
                {
                    // State changes before the null check, so a target that has been destroyed
                    // still ends the interaction.
                    currentState = CHARACTER_STATE.OscarMike;

                    // On a UnityEngine.Object, Equals(null) is also true for a destroyed object.
                    if(interactionTarget.Equals(null))
                    {
                        break;
                    }

                    agent.ResetPath();
                    // ExecuteEvents.Execute calls the lambda on every IInteractable component of
                    // the target GameObject.
                    ExecuteEvents.Execute<IInteractable>(interactionTarget, null, (x, y) => x.Interact());
                }
                break;
        }
    }

    private void ProcessData(PointerData eventData)
    {
        switch(eventData.pointerCurrent.tag)
        {
            case Tags.player:
                break;
            case Tags.building:
            case Tags.npc:
                currentState = CHARACTER_STATE.Interacting;
                interactionTarget = eventData.pointerCurrent;
                // Goes straight to the NavMeshAgent, whereas other taps go through CharacterAgent
                // with the double-press flag.
                agent.SetDestination(eventData.raycastResult.position);
                break;
            default:
                currentState = CHARACTER_STATE.OscarMike;
                cAgent.SetDestination(eventData.raycastResult.position, eventData.doublePress);
                break;
        }
    }

    void OnDestroy()
    {

    }
}
