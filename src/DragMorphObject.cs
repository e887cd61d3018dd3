using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// In order to drag and drop a standard uGUI when the scene is actually a 3D scene but the UIs are 2D,
/// we need to simulate the 2D UI prefabs as 3D GameObjects while dragging. 
/// Therefore, this class addresses such issue by drag a 2D Image while actually create a 3D GameObject
/// that will respond to the Drag & Drop event. After we done, since the created 3D GameObject
/// will no longer keep alone, it will then fire out several callback function
/// so that our drop area can check out if the instantiated 3D GameObject fulfil the conditions
/// we assign to the area.
/// 
/// This new version further allows users to drag u2D and a 3D GameObject.
/// </summary>
public class DragMorphObject : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IDragMorphObservable
{
	/// <summary>
	/// When set, the drag shows a copy of prefab2D under the canvas instead of an instance of
	/// prefab3D.
	/// </summary>
	public bool simulateIn2D;

	public bool disableBase;

	public GameObject prefab3D;
	public RectTransform prefab2D;

	public RectTransform draggingPlane;

	protected Transform draggingTransform;
	private Canvas canvas;
	private Image image;
	
	/// <summary>
	/// While false, every drag callback returns early; only EnableDrag and DisableDrag change it.
	/// </summary>
	private bool eligibleForDrag = true;

	void Start()
	{
		// A parent Canvas is needed whenever draggingPlane is unset or simulateIn2D is on.
		canvas = Utils.FindInParents<Canvas>(gameObject);
		image = GetComponent<Image>();

		// If we didn't set a dragging plane, we use the canvas plane
		if (draggingPlane == null)
		{
			draggingPlane = canvas.GetComponent<RectTransform>();
		}
	}

	// Holds all objects that are currently observing this class
	private List<IDragMorphObserver> observers = new List<IDragMorphObserver>();

	#region Dragging 

	#region Observer Related
	/// <summary>
	/// Subscribes the observer which the drop area class will make use of this function.
	/// to subscribe itself to this utility class.
	/// </summary>
	/// <param name="observer">Observer.</param>
	public void Subscribe(IDragMorphObserver observer)
	{
		// Null and duplicate observers are ignored, so each one is notified once per event.
		if (observer == null || observers.Contains(observer)) { return; }

		observers.Add(observer);
	}

	/// <summary>
	/// Called by the drop area class when this drop area fires out OnDisabled() callback.
	/// </summary>
	/// <param name="observer">Observer.</param>
	public void Unsubscribe(IDragMorphObserver observer)
	{
		if (observer == null || !observers.Contains(observer)) { return; }

		observers.Remove(observer);
	}
	#endregion

	public virtual void OnBeginDrag(PointerEventData eventData)
	{
		if (!eligibleForDrag) { return; }

		// We cant drag it if we simulate in 2D while we don't assign the prefab 2D
		if (simulateIn2D && prefab2D == null) { return; }

		// We cant drag it if we actually drag it in 3D scene while no 3D object assigned
		if (!simulateIn2D && prefab3D == null) { return; }

		// Simulate the started dragging object by spawning a copy of the prefab 2D and
		// make it become to the top hierarchy so that it would be rendered on the top of canvas.
		draggingTransform = Instantiate(simulateIn2D ? prefab2D.gameObject : prefab3D).transform;

		// Parented without keeping its world position so it takes canvas layout; the last sibling
		// renders on top. SetNativeSize needs an Image on prefab2D.
		if (simulateIn2D)
		{
			draggingTransform.SetParent(canvas.transform, false);
			draggingTransform.SetAsLastSibling();
			draggingTransform.GetComponent<Image>().SetNativeSize();
		}

		// If we want to disable the base image
		if (disableBase)
		{
			DisableGraphics();
		}

		// Positioned before the begin notification, so observers see the copy under the pointer.
		Process(eventData);

		NotifyObservers(observer => observer.OnDragMorphBegin(eventData));
	}
	
	public virtual void OnDrag(PointerEventData eventData)
	{
		// Ignored when OnBeginDrag returned early and created no copy.
		if (!eligibleForDrag || draggingTransform == null) { return; }

		Process(eventData);

		NotifyObservers(observer => observer.OnDragMorphUpdate(eventData));
	}
	
	public virtual void OnEndDrag(PointerEventData eventData)
	{
		if (!eligibleForDrag || draggingTransform == null) { return; }

		// draggingTransform is already null when observers receive OnDragMorphEnd.
		Destroy(draggingTransform.gameObject);
		draggingTransform = null;

        // Re-enables the base image even when disableBase is off; that case changes nothing.
        EnableGraphics();
        
        NotifyObservers(observer => observer.OnDragMorphEnd(eventData));
	}
	
	// This method can enable the drag morph object and make it active not only in unity's hierarchy panel but
	// also in uGUI level at the same time.
	public virtual void EnableDrag()
	{
		if (eligibleForDrag) { return; }

		// Paired with the IgnoreRaycast added in DisableDrag; the eligibleForDrag guards keep one
		// add per removal.
		Destroy(this.gameObject.GetComponent<IgnoreRaycast>());

		eligibleForDrag = true;
	}

	// This method can disable the drag morph object and make it inactive not only in unity's hierarchy panel but
	// also in uGUI level at the same time. So that this game object could not be clicked nor dragged.
	// Also, if the game object is being dragged now while setting disable all at once, we can manually destroy
	// the dragging instance.
	public virtual void DisableDrag()
	{
		if (!eligibleForDrag) { return; }
		
		gameObject.AddComponent<IgnoreRaycast>();
		
		eligibleForDrag = false;

		// Destroy the game object if we disable the feature by code
		if (draggingTransform != null)
		{
			// Observers get no end notification here, and the base image stays as it is.
			Destroy(draggingTransform.gameObject);
		}

		draggingTransform = null;
	}

	/// <summary>
	/// Runs regardless of eligibleForDrag and notifies no observer.
	/// </summary>
	public virtual void ForceStopDrag()
	{
		// Destroy the game object if we cancel the dragging process
		if (draggingTransform != null)
		{
			Destroy(draggingTransform.gameObject);
		}
		
		draggingTransform = null;

        EnableGraphics();
	}
	#endregion

	protected virtual void EnableGraphics()
	{
		if (image == null || image.enabled) { return; }
		
		image.enabled = true;
	}

	protected virtual void DisableGraphics()
	{
		if (image == null || !image.enabled) { return; }
		
		image.enabled = false;
	}

	#region Mathematics
	/* Output the world position from the current touch position.
	 */
	private void Process(PointerEventData eventData)
	{
		Vector3 worldPosition;
		// The copy moves only when the pointer ray hits the plane; otherwise it stays where it
		// was.
		if (RectTransformUtility.ScreenPointToWorldPointInRectangle(draggingPlane, eventData.position, eventData.pressEventCamera, out worldPosition))
		{
            draggingTransform.position = worldPosition;
		}
	}
	#endregion

	#region Notifying
	/*
	 * In order not lose observer's binding after visiting it and it's damaged, we need to check out
	 * before we act any actions.
	 */
	private void NotifyObservers(System.Action<IDragMorphObserver> action)
	{
		// Count is re-read on each pass because removals shrink the list.
		for (int i = 0; i < observers.Count; i++)
		{
			var observer = observers[i];

			// We don't send notification to the one who doesn't exist
			if (observer.Equals(null))
			{
				// A destroyed Unity object equals null; stepping i back keeps the next observer
				// from being skipped.
				observers.RemoveAt(i--);
				continue;
			}

			// Invoke the call back at the specific event
			action.Invoke(observer);
		}
	}
	#endregion
}
