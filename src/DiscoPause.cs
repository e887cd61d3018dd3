using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Empty behaviour.
/// </summary>
public class DiscoPause : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
