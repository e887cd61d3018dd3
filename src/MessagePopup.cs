/*
 * Wraps a popup's text and button, exposing the message and click event.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessagePopup : MonoBehaviour {
	public Text text;
	public Button button;
	public Button.ButtonClickedEvent OnClickEvent {
		get {
			return button.onClick;
		}
	}

	public string Message{
		get{
			return text.text;
		}
		set {
			text.text = value;
		}
	}

}
