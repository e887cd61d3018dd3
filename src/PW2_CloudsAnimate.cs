/*
 * Drifts two cloud RectTransforms toward a shared end point every frame, then sends each back to
 * its own start point on arrival so the motion loops.
 */
using UnityEngine;

public class PW2_CloudsAnimate : MonoBehaviour {
	
	public float cloudSpeed = 2.0f;
	public RectTransform cloud0;
	public RectTransform cloud1;
	public RectTransform endPosition;
	public RectTransform startPosition;
	public RectTransform startPosition2;

	// Update is called once per frame
	void Update () {

		cloud0.transform.position = Vector3.MoveTowards(cloud0.transform.position, endPosition.position, cloudSpeed * Time.deltaTime);
		cloud1.transform.position = Vector3.MoveTowards(cloud1.transform.position, endPosition.position, cloudSpeed * Time.deltaTime);


		// Exact equality holds because MoveTowards returns the target itself once within one step.
		if (cloud0.transform.position == endPosition.position)
			cloud0.transform.position = startPosition.position;

		if (cloud1.transform.position == endPosition.position)
			cloud1.transform.position = startPosition2.position;
	}
}
