using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Something the player uses by clicking it, such as a seat or a chest. The click goes through the
/// InputManager to the player; the object then stays busy for interactionTime seconds and ignores
/// other uses meanwhile.
/// </summary>
public class InteractibleObject : MonoBehaviour, IPointerClickHandler
{
    public float interactionTime = 2f;

    private float busyUntil = -1f;

    public bool IsBusy
    {
        get { return Time.time < busyUntil; }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        InputManager.Instance.OnInteractibleClicked(eventData);
    }

    public void OnInteract(GameObject user)
    {
        if (IsBusy)
            return;

        busyUntil = Time.time + interactionTime;
        Debug.Log(name + " is used by " + user.name + " for " + interactionTime + "s");
    }
}
