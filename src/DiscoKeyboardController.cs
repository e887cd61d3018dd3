/*
 * Lets the arrow keys drive the three on-screen lane buttons: left for red, down for yellow and
 * right for green. A key down sends a press and a key up sends a release.
 */
using UnityEngine;

public class DiscoKeyboardController : MonoBehaviour {

	DiscoButtonPressed fromRed;
	DiscoButtonPressed fromYellow;
	DiscoButtonPressed fromGreen;

	public GameObject redButton;
	public GameObject yellowButton;
	public GameObject greenButton;

	// Use this for initialization
	void Start () {
		fromRed = redButton.GetComponent<DiscoButtonPressed>();
		fromYellow = yellowButton.GetComponent<DiscoButtonPressed>();
		fromGreen = greenButton.GetComponent<DiscoButtonPressed>();
	}
	
	// Update is called once per frame
	void Update () {
	
		// Because of the else-if, a key pressed and released in the same frame sends only the
		// press.
		if (Input.GetKeyDown(KeyCode.LeftArrow))
		{
			fromRed.BtnPressed();
		}
		else if (Input.GetKeyUp(KeyCode.LeftArrow))
		{
			fromRed.BtnReleased();
		}
		
		if (Input.GetKeyDown(KeyCode.DownArrow))
		{
			fromYellow.BtnPressed();
		}
		else if (Input.GetKeyUp(KeyCode.DownArrow))
		{
			fromYellow.BtnReleased();
		}
		
		if (Input.GetKeyDown(KeyCode.RightArrow))
		{
			fromGreen.BtnPressed();
		}
		else if (Input.GetKeyUp(KeyCode.RightArrow))
		{
			fromGreen.BtnReleased();
		}
	}
}
