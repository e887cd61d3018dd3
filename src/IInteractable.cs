using UnityEngine.EventSystems;

/// <summary>
/// A building or NPC the character walks to and then interacts with.
/// </summary>
public interface IInteractable : IEventSystemHandler
{
    void Interact();
}
