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
        // Uses the current camera-to-object distance as depth, so the point keeps the object's
        // range.
        var newPos = eventCamera.ScreenToWorldPoint(new Vector3(pos.x, pos.y, Vector3.Distance(eventCamera.transform.position, transform.position)));

        // The world Y from the screen goes into Z while the object's own Y is kept: newPos (3, 2,
        // 7) gives (3, y, 2).
        transform.position = new Vector3(newPos.x, transform.position.y, newPos.y);
    }
}
