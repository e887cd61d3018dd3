/*
 * Fills the level-select grid. Start writes each level's required star count and records which
 * world scene is loaded. The per-language CheckLockedLevel methods reveal every level whose
 * VR_LangModeLevel key equals 1, then show the stored star totals for the current language. Grid
 * objects are found by name with the level index appended, so scene names must follow that
 * pattern.
 */
using UnityEngine;
using UnityEngine.UI;

public class PW2_LevelSelectScript : SingletonMonoBehaviour<PW2_LevelSelectScript> {

	private int worldIndex;
	private int levelIndex;
	private int level;
	private int levelPlayerPref;

	[HideInInspector] public int getStarsUS;
	[HideInInspector] public int getStarsZH;
	[HideInInspector] public int getStarsDE;
	[HideInInspector] public int getStarsES;
	[HideInInspector] public int getStarsFR;
	[HideInInspector] public int getStarsRUS;
	int countStarsNeededUS;
	int countStarsNeededZH;
	int countStarsNeededDE;
	int countStarsNeededES;
	int countStarsNeededFR;
	int countStarsNeededRUS;
	public int totalStars;
	/// <summary>
	/// Ten entries; Start writes each into neededStarsText at the same index, so that array needs
	/// at least as many elements.
	/// </summary>
	public int[] neededStars = new int[] { 5, 5, 5, 5, 5, 5, 5, 5, 5, 5 };
	public bool callFunctionsOnce;
	public Text[] totalStarsText;
	public Text[] neededStarsText;
	public Text[] separatorText;

	public GameObject levelSelectMenu;

	PW2_LockLevel lockLevel;
	PW2_GameManager pw2GameManagerInstance;

	// Use this for initialization 
	void Start() {

		pw2GameManagerInstance = PW2_GameManager.Instance;

		for (int i = 0; i < neededStars.Length; i++) {
			neededStarsText[i].text = neededStars[i].ToString();
		}

		lockLevel = this.gameObject.GetComponent<PW2_LockLevel>();

		// Scene names are matched from ExplorationMode2World1 up to PW2_LockLevel.worlds; with no
		// match, worldIndex stays 0 and callFunctionsOnce is not set.
		for (int i = 1; i <= PW2_LockLevel.worlds; i++) {
			if (Application.loadedLevelName == "ExplorationMode2World" + i) {
				worldIndex = i;
				callFunctionsOnce = true;
			}
		}

	}

	/// <summary>
	/// Erases every saved PlayerPrefs key, including the progress and star keys read here.
	/// </summary>
	public void DebugMode() {
		PlayerPrefs.DeleteAll();
	}
	/// <summary>
	/// Reads level j's correct-word count for the current language, for example
	/// level3correctWordsES, into totalStarsText[j]; a missing key shows 0.
	/// </summary>
	void DisplayStars() {

		VR_LanguageSelect tempChangeLanguage = pw2GameManagerInstance.changeLanguage.GetComponent<VR_LanguageSelect>();

		for (int j = 0; j < PW2_LockLevel.levels; j++) {

			switch (tempChangeLanguage.VR_CurrentLanguage) {

				case VR_LanguageSelect.VR_Language.English:
					totalStarsText[j].text = PlayerPrefs.GetInt("level" + j + "correctWordsUS").ToString();
					Debug.Log("English stars : " + PlayerPrefs.GetInt("level" + j + "correctWordsUS").ToString());
					break;
				case VR_LanguageSelect.VR_Language.Spanish:
					totalStarsText[j].text = PlayerPrefs.GetInt("level" + j + "correctWordsES").ToString();
					Debug.Log("Spanish stars : " + PlayerPrefs.GetInt("level" + j + "correctWordsES").ToString());
					break;
				case VR_LanguageSelect.VR_Language.Chinese:
					totalStarsText[j].text = PlayerPrefs.GetInt("level" + j + "correctWordsZH").ToString();
					Debug.Log("Chinese stars : " + PlayerPrefs.GetInt("level" + j + "correctWordsZH").ToString());
					break;

			}




		}
	}
	/// <summary>
	/// Walks indices 0 through PW2_LockLevel.levels inclusive, matching the keys written by
	/// AnswerCheck.SetPlayerPrefs; nothing is revealed while levelSelectMenu is inactive.
	/// </summary>
	public void CheckLockedLevelUS() {
		for (int i = 0; i <= PW2_LockLevel.levels; i++) {
			level = i + 1;

			if (PlayerPrefs.GetInt("VR_LangModeLevel" + i.ToString() + "us") == 1 && levelSelectMenu.activeSelf) {
				EnableDisableMenuItems(i);

			}

		}

		//Display stars on grid
		DisplayStars();
	}
	public void CheckLockedLevelES() {
		for (int i = 0; i <= PW2_LockLevel.levels; i++) {
			level = i + 1;

			if (PlayerPrefs.GetInt("VR_LangModeLevel" + i.ToString() + "es") == 1 && levelSelectMenu.activeSelf) {
				EnableDisableMenuItems(i);

			}

		}

		//Display stars on grid
		DisplayStars();
	}
	public void CheckLockedLevelZH() {
		for (int i = 0; i <= PW2_LockLevel.levels; i++) {
			level = i + 1;

			if (PlayerPrefs.GetInt("VR_LangModeLevel" + i.ToString() + "zh") == 1 && levelSelectMenu.activeSelf) {
				EnableDisableMenuItems(i);

			}

		}

		//Display stars on grid
		DisplayStars();
	}
	/// <summary>
	/// Undoes the lock for one level: hides LockImage and its first child's image, then enables
	/// every Image and Text under upperPart. GameObject.Find only sees active objects, so both must
	/// be active.
	/// </summary>
	void EnableDisableMenuItems(int index) {

		GameObject upperPart = GameObject.Find("upperPart" + index.ToString());
		Image[] images = upperPart.GetComponentsInChildren<Image>();
		Text[] texts = upperPart.GetComponentsInChildren<Text>();

		GameObject lockImageObj = GameObject.Find("LockImage" + index.ToString());
		lockImageObj.GetComponent<Image>().enabled = false;
		lockImageObj.transform.GetChild(0).gameObject.GetComponent<Image>().enabled = false;


		foreach (var i in images) {
			i.enabled = true;
		}

		foreach (var t in texts) {
			t.enabled = true;
		}

	}


}
