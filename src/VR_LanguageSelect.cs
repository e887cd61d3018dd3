using UnityEngine;

/// <summary>
/// Sits on the object named "ChangeLanguage": the language the player chose for the language mode,
/// which also picks PW2's words and progress keys, and the answers file of each language.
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
}
