using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// PW2's port of Lanvano.ExplorationGame.ChangeLanguage, on the main camera: holds the flag that
/// PW2_GameManager shows for the current language, and each time the level select opens it locks
/// every level, then unlocks those the language mode has unlocked for the current language.
/// </summary>
public class PW2_ChangeLanguage : MonoBehaviour {

	public Image choosedFlag;
	public Sprite usFlag, esFlag, zhFlag;

	bool checkFlagState;

	void Update() {
		PW2_GameManager gameManager = PW2_GameManager.Instance;

		if (gameManager.levelSelectMenu.activeSelf && !checkFlagState) {
			PW2_LevelSelectScript levelSelectScript = PW2_LevelSelectScript.Instance;
			levelSelectScript.GetComponent<PW2_LockLevel>().LockLevels();

			switch (gameManager.changeLanguage.GetComponent<VR_LanguageSelect>().VR_CurrentLanguage) {
				case VR_LanguageSelect.VR_Language.English:
					levelSelectScript.CheckLockedLevelUS();
					break;
				case VR_LanguageSelect.VR_Language.Spanish:
					levelSelectScript.CheckLockedLevelES();
					break;
				case VR_LanguageSelect.VR_Language.Chinese:
					levelSelectScript.CheckLockedLevelZH();
					break;
			}
		}

		checkFlagState = gameManager.levelSelectMenu.activeSelf;
	}
}
