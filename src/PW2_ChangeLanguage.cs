using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// PW2's port of Lanvano.ExplorationGame.ChangeLanguage, on the main camera: holds the flag that
/// PW2_GameManager shows for the current language, and each time the level select opens it locks
/// every level, then unlocks those the language mode has unlocked for the current language. The
/// language panel's flags call LanguageEnglish/Spanish/Chinese, which choose the language.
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

	public void LanguageEnglish() {
		ChooseLanguage(VR_LanguageSelect.VR_Language.English);
	}

	public void LanguageSpanish() {
		ChooseLanguage(VR_LanguageSelect.VR_Language.Spanish);
	}

	public void LanguageChinese() {
		ChooseLanguage(VR_LanguageSelect.VR_Language.Chinese);
	}

	/// <summary>
	/// Keeps the language, shows its flag and loads its words; the next Update locks and unlocks the
	/// level menu for it.
	/// </summary>
	void ChooseLanguage(VR_LanguageSelect.VR_Language language) {
		PW2_GameManager gameManager = PW2_GameManager.Instance;
		gameManager.changeLanguage.GetComponent<VR_LanguageSelect>().SetLanguage(language);
		gameManager.LanguageSelect();
		gameManager.LoadAnswers();
		checkFlagState = false;
	}
}
