/*
 * Controls the gameplay camera rig: a set of cameras with one enabled at a time, an optional
 * looping tween along a spline, and a look-at on each physics step. Once TurnOnSwitchCamera runs,
 * SwitchCamera re-arms itself and keeps swapping to a different random camera until
 * TurnOffSwitchCamera cancels it.
 */
using UnityEngine;

public class DiscoInGameCamera : MonoBehaviour {

	public Transform target;
	public Camera[] cameras;

	bool shouldRotateLeft = false;

	float waitTime = 0;
	int timeToSwitchCamera = 0;
	int choosenCamera = 0;

	// Use this for initialization
	void Start () {
		SetDefoultCamera ();
		choosenCamera = 1;
	}

	void OnEnable () 
	{

	}
	
	public void TurnOnSwitchCamera () 
	{
		Invoke ("SwitchCamera", 5f);
	}
	
	public void TurnOffSwitchCamera ()
	{
		CancelInvoke ("SwitchCamera");
	}
	
	void SwitchCamera () 
	{
		// Integer Range excludes its maximum, so the next switch comes after 5 to 12 whole
		// seconds.
		timeToSwitchCamera = UnityEngine.Random.Range(5, 13);
		Invoke ("SwitchCamera", timeToSwitchCamera);
		
		foreach (var camera in cameras)
			camera.enabled = false;
		
		cameras[GetRandomCamera()].enabled = true;
	}
	
	int GetRandomCamera ()
	{
		int randomIndex = UnityEngine.Random.Range(0, cameras.Length);
		
		// Redraws until the index differs from the active camera, so each switch changes the view.
		while (randomIndex == choosenCamera)
		{
			randomIndex = UnityEngine.Random.Range(0, cameras.Length);
		}
		
		choosenCamera = randomIndex;
		
		return randomIndex;
	}
	
	public void StartRotateCamera ()
	{
		GoSpline spline = new GoSpline("cameraRouteDiscoGame");
		var goTweenConfig = new GoTweenConfig()
			.positionPath( spline )
				.setIterations(-1);
        goTweenConfig.setUpdateType(GoUpdateType.FixedUpdate);
        goTweenConfig.loopType = GoLoopType.PingPong;
        goTweenConfig.easeType = GoEaseType.SineInOut;
        Go.to(transform, 20.5f, goTweenConfig);
	}
	
	public void StopRotatingCamera () 
	{
		Go.killAllTweensWithTarget (transform);
	}
	
	public void SetDefoultCamera ()
	{
		foreach (var camera in cameras)
			camera.enabled = false;
		
		cameras[1].enabled = true;
		choosenCamera = 1;
	}
	
	void FixedUpdate () {
		
		Vector3 relativePos = target.transform.position + transform.right;
		transform.LookAt(relativePos);
	}
}
