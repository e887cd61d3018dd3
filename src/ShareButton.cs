/*
 * Turns a click on a UI button into a native Android share sheet built from the subject, body and
 * chooser texts set in the Inspector.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


[RequireComponent(typeof(Image))]
[RequireComponent(typeof(Button))]
public class ShareButton : MonoBehaviour, IPointerClickHandler {
    public Sprite iPhoneGraphic;
    public Sprite androidGraphic;

    public string subjectText;
    public string shareText;
    public string chooserText;

    private Image image;
    
	void Start () {
        image = GetComponent<Image>();
        // Start shows the Android sprite on every platform.
        image.sprite = androidGraphic;
	}

    public void OnPointerClick(PointerEventData eventData) {
        // The button's world position is turned into a screen point and passed to ShareText, where
        // overrides may use it.
        var screenPos = RectTransformUtility.WorldToScreenPoint(eventData.pressEventCamera, this.transform.position);
        ShareText(screenPos);
    }

    public virtual void ShareText(Vector2 btnScreenPos)
    {
            Prime31.EtceteraAndroid.shareWithNativeShareIntent(shareText, subjectText, chooserText, null);
    }
}
