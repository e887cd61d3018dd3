using UnityEngine;

/// <summary>
/// Sits on the object named "ChangeLanguage": the language the player chose for the language mode,
/// which also picks PW2's words and progress keys, and the answers file of each language. The
/// language is kept in PlayerPrefs, so every scene starts from the last choice (the scene's language at first).
/// </summary>
public class VR_LanguageSelect : MonoBehaviour {

	public enum VR_Language {
		English,
		Spanish,
		Chinese
	}

	public VR_Language VR_CurrentLanguage;

	public TextAsset englishAnswers;
	public TextAsset spanishAnswers;
	public TextAsset chineseAnswers;

	void Awake() {
		VR_CurrentLanguage = (VR_Language)System.Enum.Parse(typeof(VR_Language), PlayerPrefs.GetString("VR_CurrentLanguage", VR_CurrentLanguage.ToString()));
	}

	public void SetLanguage(VR_Language language) {
		VR_CurrentLanguage = language;
		PlayerPrefs.SetString("VR_CurrentLanguage", language.ToString());
	}
}
