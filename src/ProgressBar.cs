using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The star progress bar: a filled image from empty (0) to full (1).
/// </summary>
public class ProgressBar : MonoBehaviour {

	public Image fillImage;

	public void ResetBar () {
		fillImage.fillAmount = 0;
	}

	public void Fill (float amount) {
		fillImage.fillAmount = Mathf.Clamp01(amount);
	}
}
