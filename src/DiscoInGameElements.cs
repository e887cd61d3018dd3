using UnityEngine;
using UnityEngine.UI;

public class DiscoInGameElements : MonoBehaviour {

	DiscoEnableDisable enableDisable;

	// Use this for initialization
	void Start () {
	}

	void Awake () {
		enableDisable = GetComponent<DiscoEnableDisable>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}	

	/// <summary>
	/// Hides the in-game UI through DiscoEnableDisable on the same object.
	/// </summary>
	public void Hide () {
		enableDisable.Disable();
	}
}
