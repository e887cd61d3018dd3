using UnityEngine.EventSystems;

/// <summary>
/// Receives the drag events of every DragMorphObject it subscribed to.
/// </summary>
public interface IDragMorphObserver
{
	void OnDragMorphBegin(PointerEventData eventData);
	void OnDragMorphUpdate(PointerEventData eventData);
	void OnDragMorphEnd(PointerEventData eventData);
}
