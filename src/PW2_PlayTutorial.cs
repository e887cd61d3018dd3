/*
 * Controls the second tutorial overlay. Awake makes its image, first child image and text visible,
 * and Tutorial2Launch either spotlights target2 through a rectangular cutout or hides the overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class PW2_PlayTutorial : MonoBehaviour {

	public Image tutorial2;
	public Transform target2;

	void Awake() {

		tutorial2.enabled = true;

		tutorial2.transform.GetChild(0).GetComponentInChildren<Image>().enabled = true;

		tutorial2.gameObject.GetComponentInChildren<Text>().enabled = true;
	}

	public void Tutorial2Launch() {
		// Tests only the English key for level 2; if that key exists, the overlay is deactivated
		// instead.
		if(!PlayerPrefs.HasKey("VR_LangModeLevel" + 2.ToString() + "us")) {

			UICutoutImage cutout = this.gameObject.GetComponent<UICutoutImage>();
			cutout.target = target2.transform;
			cutout.cutoutShape = UICutoutImage.CutoutShape.Rectangular;
			cutout.Show();
				
			// The material values are set after the cutout is shown.
			tutorial2.material.SetFloat("_FracX", 0.92f);
			tutorial2.material.SetFloat("_FracY", 0.81f);
		}
		else 
			tutorial2.gameObject.SetActive(false);
	}
}
