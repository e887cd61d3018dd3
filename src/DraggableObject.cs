/*
 * Slides this object across a horizontal plane at its own height so it follows the pointer, both
 * on press and while dragging.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DraggableObject : MonoBehaviour, IDragHandler, IPointerDownHandler
{
    #region Mono Functions
    private void Start()
    {
    }

    private void Update()
    { 
    }
    #endregion

    #region Interface Functions
    public void OnDrag(PointerEventData eventData)
    {
        MoveObject(eventData.pressEventCamera, eventData.position);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        MoveObject(eventData.pressEventCamera, eventData.position);
    }
    #endregion

    private void MoveObject(Camera eventCamera, Vector3 pos)
    {
        // The point where the pointer's ray meets the ground plane at the object's height.
        var ray = eventCamera.ScreenPointToRay(pos);
        // With the ray starting at y 10, pointing down with direction y -0.5, and the object at y
        // 0, the distance is 20 along the ray, which lands at height 0.
        var newPos = ray.GetPoint((transform.position.y - ray.origin.y) / ray.direction.y);

        // Y is taken from the transform, so only x and z change.
        transform.position = new Vector3(newPos.x, transform.position.y, newPos.z);
    }
}
