/*
 * Hides the grid entries of levels 1 through levels while the level-select menu is active, and
 * shows lock images in their place. PW2_LevelSelectScript later re-enables the unlocked ones.
 */
using UnityEngine;
using UnityEngine.UI;

public class PW2_LockLevel : MonoBehaviour {

	int lvlIndex;

	/// <summary>
	/// Static counts shared with the loops and scene-name matching in PW2_LevelSelectScript.
	/// </summary>
	public static int worlds = 1;
	public static int levels = 10;

	public GameObject levelSelectMenu;
	public GameObject changeLanguage;
	void Awake() {
		changeLanguage = GameObject.Find("ChangeLanguage");
	}
	public void LockLevels() {

		
			if (levelSelectMenu.activeInHierarchy) {
				for (int i = 1; i <= levels; i++) {
					DisableMenuItems(i);
				}

			}
		
	}

	/// <summary>
	/// Keeps the level number in lvlIndex for LockChildren. Each of the three handled languages
	/// ends in LockChildren for this index; any other language leaves the entry as it is.
	/// </summary>
	void DisableMenuItems(int index) {

		lvlIndex = index;

		VR_LanguageSelect tempChangeLanguage = changeLanguage.GetComponent<VR_LanguageSelect>();

		bool isEnglishKeyValid = PlayerPrefs.HasKey("VR_LangModeLevel" + lvlIndex.ToString() + "us");
		bool isSpanishKeyValid = PlayerPrefs.HasKey("VR_LangModeLevel" + lvlIndex.ToString() + "es");
		bool isChineseKeyValid = PlayerPrefs.HasKey("VR_LangModeLevel" + lvlIndex.ToString() + "zh");

		switch (tempChangeLanguage.VR_CurrentLanguage) {
			case VR_LanguageSelect.VR_Language.English:
				isEnglishKeyValid = true;
				if (isEnglishKeyValid) {
					LockChildren();
				}

				break;
			case VR_LanguageSelect.VR_Language.Spanish:
				isSpanishKeyValid = true;
				if (isSpanishKeyValid) {
					LockChildren();
				}
				break;
			case VR_LanguageSelect.VR_Language.Chinese:
				isChineseKeyValid = true;
				if (isChineseKeyValid) {
					LockChildren();
				}
				break;
		}



	}

	/// <summary>
	/// Uses GameObject.Find, so all seven named objects must exist and be active for these lookups
	/// to succeed.
	/// </summary>
	void LockChildren() {

		GameObject.Find("upperPart" + lvlIndex.ToString()).GetComponent<Image>().enabled = false;
		GameObject.Find("Star" + lvlIndex.ToString()).GetComponent<Image>().enabled = false;
		GameObject.Find("TotalStars" + lvlIndex.ToString()).GetComponent<Text>().enabled = false;
		GameObject.Find("StarsNeeded" + lvlIndex.ToString()).GetComponent<Text>().enabled = false;
		GameObject.Find("LockImage" + lvlIndex.ToString()).GetComponent<Image>().enabled = true;
		GameObject.Find("LockedLevel" + lvlIndex.ToString()).GetComponent<Image>().enabled = true;
		GameObject.Find("Separator" + lvlIndex.ToString()).GetComponent<Text>().enabled = false;
	}
}
