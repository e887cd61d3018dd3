using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The IInteractable of a building or an NPC: what happens once the character has walked up to it.
/// </summary>
public class InteractionTarget : MonoBehaviour, IInteractable
{
    public UnityEvent onInteract;

    public void Interact()
    {
        Debug.Log(name + " interacts");
        onInteract.Invoke();
    }
}
