/*
 * Each physics step casts eight rays of length minObstacleDistance from this object and registers
 * any hit object tagged Tags.fade_colider, with its FadingObstacle, in two index-aligned lists.
 * Registered obstacles are updated with this object's position every step until their update
 * returns false, which drops them, so an object stays listed after the rays stop hitting it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstacleFader : MonoBehaviour {
	[Range(0.1f, 5f)]

    public float minObstacleDistance = 2f;

	private List<GameObject> nearObjects;
	private List<FadingObstacle> nearObstacles;
	private List<Ray> rays;

	void Start(){
		nearObjects = new List<GameObject> ();
		nearObstacles = new List<FadingObstacle> ();
		rays = new List<Ray> ();
	}

	void FixedUpdate(){
		if (rays == null){
			return;
		}

		rays.Clear();

		Ray forwardRay = new Ray (transform.position, transform.forward);
		Ray backwardRay = new Ray (transform.position, -transform.forward);
		Ray leftRay = new Ray (transform.position, -transform.right);
		Ray rightRay = new Ray (transform.position, transform.right);
		Ray downRay = new Ray (transform.position, -transform.up);
		Ray upRay = new Ray (transform.position, transform.up);
		// Ray normalizes the diagonal directions, so they reach the same distance as the others.
		Ray forwardRightRay = new Ray (transform.position, transform.right + transform.forward);
		Ray forwardLeftRay = new Ray (transform.position, -transform.right + transform.forward);

		rays.Add (forwardRay);
		rays.Add (backwardRay);
		rays.Add (leftRay);
		rays.Add (rightRay);
		rays.Add (downRay);
		rays.Add (upRay);
		rays.Add (forwardRightRay);
		rays.Add (forwardLeftRay);

		RaycastHit rayHit;

		foreach(Ray ray in rays){
			if (Physics.Raycast (ray, out rayHit, minObstacleDistance)) {
				// Contains keeps each object listed once, which keeps the two lists paired.
				if (rayHit.collider.gameObject.tag == Tags.fade_colider && !nearObjects.Contains(rayHit.collider.gameObject)){
					nearObjects.Add(rayHit.collider.gameObject);
					nearObstacles.Add(rayHit.collider.gameObject.GetComponent<FadingObstacle> ());
				}
			}
		}

		UpdateFadingObstacles ();
	}

	void UpdateFadingObstacles(){
		// Removal waits for a second pass so indexes don't shift mid-loop.
		List<GameObject> pendingRemoval = new List<GameObject> ();
		List<FadingObstacle> fadeToRemoval = new List<FadingObstacle> ();

		for (int i = 0; i < nearObjects.Count; i++) {
			if(!nearObstacles[i].UpdateFadingObstacle(transform.position)){
				pendingRemoval.Add(nearObjects[i]);
				fadeToRemoval.Add(nearObstacles[i]);
			}
		}

		for (int i = 0; i < pendingRemoval.Count; i++) {
			nearObjects.Remove(pendingRemoval[i]);
			nearObstacles.Remove(fadeToRemoval[i]);
		}
	}

	void OnDrawGizmos(){
	}
}
