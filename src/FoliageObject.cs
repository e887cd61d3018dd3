/*
 * Caches this object's renderer on Awake and disables itself with a warning when there is none;
 * GetRenderer then returns null.
 */
using UnityEngine;

public class FoliageObject : MonoBehaviour 
{
	private Renderer renderer = null;
	
	public bool isBending = true;

	void Awake()
	{
		renderer = GetComponent<Renderer>();
		if (renderer == null)
		{
			Debug.LogWarning("GameObject marked as FOLIAGE does not have a mesh renderer component attached!");
			enabled = false;
			return;
		}
	}
	
	public Renderer GetRenderer() { return renderer; }
}
