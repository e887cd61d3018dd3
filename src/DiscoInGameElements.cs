using UnityEngine;
using UnityEngine.UI;

public class DiscoInGameElements : MonoBehaviour {

	EnableDisableMenus enableDisable;

	// Use this for initialization
	void Start () {
	}

	void Awake () {
		enableDisable = GetComponent<EnableDisableMenus>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}	

	/// <summary>
	/// Hides the in-game UI through EnableDisableMenus on the same object.
	/// </summary>
	public void Hide () {
		enableDisable.Disable();
	}
}
