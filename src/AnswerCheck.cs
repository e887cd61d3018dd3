/*
 * Runs the two-step answer flow at the nearest sign. CheckAnswer shows the chosen button text on
 * the answer pad and wires that sign's answer overlay so that a click calls QuestionAnswered.
 * QuestionAnswered then swaps the sign's icons, replaces the pad text with the full answer, plays
 * the sentence, re-enables the nearest bus stop's colliders and icons, flags the nearest NPC and
 * stores a per-language progress key. Both steps find their targets by distance through
 * GameManager and share the canvas kept in tabelaCanvas, so CheckAnswer must run before
 * QuestionAnswered.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;
using System.Reflection;
using UnityEngine.VR;

public class AnswerCheck : SingletonMonoBehaviour<AnswerCheck>, IAnswersOnClick {

	/// <summary>
	/// Singletons cached in Start; every other method reads through gameManagerInstance, so none of
	/// them can run before Start.
	/// </summary>
	GameManager gameManagerInstance;
	QuestionCheck questionCheckInstance;

	/// <summary>
	/// Full answer text written to the pad once the question is answered; buttonAnswer is the text
	/// CheckAnswer shows first.
	/// </summary>
	public string answer;
	public string buttonAnswer;
	/// <summary>
	/// Copied once in Start from GameManager as a plain int, so later changes there are not seen;
	/// SetPlayerPrefs stores progress under this value plus one.
	/// </summary>
	public int questionIndex;
	/// <summary>
	/// Sprite given to the sign's play-audio child image after answering.
	/// </summary>
	public Sprite answeredImage;

	/// <summary>
	/// Replaced in Start by GameManager's own lists; each list is turned into an array for a
	/// nearest-object lookup.
	/// </summary>
	List<Transform> tabeliChildren = new List<Transform>();
	List<Transform> npcChildren = new List<Transform>();
	List<Transform> busStopsChildren = new List<Transform>();

	CanvasGroup myAnswerCanvasGroup;

	Text playerAnswer;
	/// <summary>
	/// Canvas of the nearest sign, set by CheckAnswer and reused by QuestionAnswered, which
	/// therefore acts on that same sign.
	/// </summary>
	Canvas tabelaCanvas;
	Transform closestNPC;
	Transform busObject;
	// Use this for initialization
	void Start() {

		gameManagerInstance = GameManager.Instance;
		questionCheckInstance = QuestionCheck.Instance;

		myAnswerCanvasGroup = gameManagerInstance.myAnswerCanvasGroup;
		playerAnswer = gameManagerInstance.playerAnswer;
		tabeliChildren = gameManagerInstance.tabeliChildren;
		npcChildren = gameManagerInstance.npcChildren;
		busStopsChildren = gameManagerInstance.busStopsChildren;
		questionIndex = gameManagerInstance.questionIndex;
		
	}

	public void CheckAnswer() {



		// The nearest sign is chosen at call time, so where the player stands decides which canvas
		// is driven.
		tabelaCanvas = gameManagerInstance.GetClosestObject(tabeliChildren.ToArray()).GetComponentInChildren<Canvas>();
		VR_AudioManager tabelaButtonsAnswer = gameManagerInstance.answeredButtonObj.GetComponent<VR_AudioManager>();

		VR_AudioManager summeryScreenAudioManager = gameManagerInstance.summeryScreenAnswers.GetComponent<VR_AudioManager>();

		// Fade me Answer canvas
		myAnswerCanvasGroup.alpha = 0f;
		// Alpha is forced to 0 just before this, so the 0.6 second fade always starts from fully
		// hidden.
		StartCoroutine(gameManagerInstance.FadeInCanvasGroup(myAnswerCanvasGroup, 0.6f));

		// Set me answer text
		playerAnswer.enabled = true;
		playerAnswer.text = buttonAnswer;

		#region Set me answer color to white a make it visible simultaneously
		// The pad's background image is the text's parent; both fade to full alpha over 0.5
		// seconds together.
		Image myImageToFadeIn = playerAnswer.transform.parent.GetComponent<Image>();
		myImageToFadeIn.CrossFadeAlpha(1f, 0.5f, false);
		playerAnswer.CrossFadeAlpha(1f, 0.5f, false);
		#endregion

		#region Components and Children of the Bus tabel
		// The sign canvas must keep its children in this order: 0 question mark, 1 answered icon,
		// 2 question background, 3 answer overlay. Reordering the hierarchy breaks these index
		// lookups.
		Transform tabelaQuestionMarkTransform = tabelaCanvas.transform.GetChild(0);
		Image questionMarkImg = tabelaQuestionMarkTransform.gameObject.GetComponent<Image>();


		Transform tabelaAnsweredQuestionTransform = tabelaCanvas.transform.GetChild(1);
		Image answeredQuestionImg = tabelaAnsweredQuestionTransform.gameObject.GetComponent<Image>();

		Transform tabelaBackgroundQuestionTransform = tabelaCanvas.transform.GetChild(2);
		Button tabelaBackgroundQuestionImg = tabelaBackgroundQuestionTransform.gameObject.GetComponent<Button>();


		Transform tabelaBackgroundAnswerTransform = tabelaCanvas.transform.GetChild(3);
		Button tabelaBackgroundAnswerImg = tabelaBackgroundAnswerTransform.gameObject.GetComponent<Button>();
		tabelaBackgroundAnswerTransform.gameObject.SetActive(true);

		// Clearing first keeps repeated CheckAnswer calls from stacking listeners; the lambda
		// captures this sign's two images, so the later click acts on them.
		tabelaBackgroundAnswerImg.onClick.RemoveAllListeners();
		tabelaBackgroundAnswerImg.onClick.AddListener(() =>
		QuestionAnswered(questionMarkImg, answeredQuestionImg)
);


		#endregion






	}
	/// <summary>
	/// Second step, run from the overlay click; it relies on tabelaCanvas still holding the sign
	/// set by CheckAnswer.
	/// </summary>
	public void QuestionAnswered(Image questionMarkImg, Image answeredQiestionImg) {

		GameObject closestNPCObj = gameManagerInstance.GetClosestObject(npcChildren.ToArray()).gameObject;



		//--------------------------------------
		//	Bus tabela components and children
		//--------------------------------------
		GameObject tabelaBackgroundAnswerOverlayObj = tabelaCanvas.transform.GetChild(3).gameObject;

		Image tabelaAnswerPlayAudioImg = tabelaCanvas.transform.GetChild(4).gameObject.GetComponent<Image>();

		GameObject tabelaImage = tabelaCanvas.transform.GetChild(5).gameObject;

		// The last two children are counted from the end, so extra children in the middle do not
		// shift them.
		Transform arrow = tabelaCanvas.transform.GetChild(tabelaCanvas.transform.childCount - 2);
		Transform objectToHighlight = tabelaCanvas.transform.GetChild(tabelaCanvas.transform.childCount - 1);
		//--------------------------------------




		// Check the corrent scale when the plus is does appear
		VR_AnswerCheckScale newPlus = answeredQiestionImg.gameObject.GetComponent<VR_AnswerCheckScale>();




		VR_AudioManager vr_manager = gameManagerInstance.answeredButtonObj.GetComponent<VR_AudioManager>();





		#region Tabela audio manager
		// The string lookup checks for an existing audio manager. If there is none, one is cloned
		// from answeredButtonObj so the summary entry can replay the answer.
		if (gameManagerInstance.summeryScreenAnswers.GetComponent("VR_AudioManager") == null) {
			CopyComponent(vr_manager, gameManagerInstance.summeryScreenAnswers);
		}
		VR_AudioManager audioManager = gameManagerInstance.summeryScreenAnswers.GetComponent<VR_AudioManager>();
		#endregion




		// Removing before adding leaves exactly one PlayButtonAnswer registration, even across
		// several answered questions.
		gameManagerInstance.summeryScreenAnswers.GetComponent<Button>().onClick.RemoveListener(audioManager.PlayButtonAnswer);
		gameManagerInstance.summeryScreenAnswers.GetComponent<Button>().onClick.AddListener(audioManager.PlayButtonAnswer);






		#region Disable and Enable components on Tabela after the question is answered
		// Hides the question mark and shows the answered icon; CheckScale then runs on that icon's
		// component.
		questionMarkImg.enabled = false;
		answeredQiestionImg.enabled = true;
		newPlus.CheckScale();

		//Tabela Play Voice Hint
		Image tabelaAnswer = tabelaAnswerPlayAudioImg.transform.GetChild(0).GetComponent<Image>();
		// The hint image is disabled, and its sprite is set to answeredImage.
		tabelaAnswer.enabled = false;
		tabelaAnswer.sprite = answeredImage;


		// The pad now shows the full answer in place of the button text set in CheckAnswer.
		playerAnswer.text = answer;



		vr_manager = gameManagerInstance.answeredButtonObj.GetComponent<VR_AudioManager>();
		
		vr_manager.PlayWholeSentence();


		EnableCurrentTrigger();

		#endregion





		#region Set localy storaged bool variables

		// Set on the nearest NPC that the question has been asked and answered - used for later in minigames
		if (closestNPCObj.GetComponent<LanguageMode_IsQuestionAnswered>() != null) {
			// Only NPCs that carry the flag component are marked; others are skipped.
			closestNPCObj.GetComponent<LanguageMode_IsQuestionAnswered>().isQuestionAnswered = true;
		}
		#endregion



		SetPlayerPrefs();
		// Empties GameManager's list of answer buttons once progress is saved.
		gameManagerInstance.getAnswerButtonForSounds.Clear();

	}

	/// <summary>
	/// Gives playSentance a copied audio manager if it has none, then registers
	/// audioManager.PlayWholeSentence on its button exactly once by removing before adding.
	/// </summary>
	void PlaySentence(GameObject playSentance , VR_AudioManager vr_manager, VR_AudioManager audioManager ) {


		if (playSentance.gameObject.GetComponent("VR_AudioManager") == null) {
			CopyComponent(vr_manager, playSentance.gameObject);

		}

		playSentance.GetComponent<Button>().onClick.RemoveListener(audioManager.PlayWholeSentence);
		playSentance.GetComponent<Button>().onClick.AddListener(audioManager.PlayWholeSentence);

	}
	

	/// <summary>
	/// Reverse of the fade-in in CheckAnswer: background and text go to alpha 0 over 0.5 seconds,
	/// and the Text component stays enabled.
	/// </summary>
	public void FadeAnswersPad() {
		Image myImageToFade = playerAnswer.transform.parent.GetComponent<Image>();
		myImageToFade.CrossFadeAlpha(0f, 0.5f, false);
		playerAnswer.CrossFadeAlpha(0f, 0.5f, false);
	}

	/// <summary>
	/// Marks a level as reached for the current language. Example: questionIndex 2 in Spanish sets
	/// VR_LangModeLevel3es to 1, the key PW2_LevelSelectScript checks to unlock that level. Values
	/// already at 1 or above are left alone, and other languages write nothing.
	/// </summary>
	public void SetPlayerPrefs() {

		VR_LanguageSelect tempChangeLanguage = gameManagerInstance.changeLanguage.GetComponent<VR_LanguageSelect>();

		int levelIndex = questionIndex + 1;

		switch (tempChangeLanguage.VR_CurrentLanguage) {
			case VR_LanguageSelect.VR_Language.English:
				if (PlayerPrefs.GetInt("VR_LangModeLevel" + levelIndex.ToString() + "us") < 1) {
					PlayerPrefs.SetInt("VR_LangModeLevel"+ levelIndex.ToString() + "us", 1);

					Debug.Log("English PLAYER PREFS SET");
				}
				
				break;
			case VR_LanguageSelect.VR_Language.Spanish:
				if (PlayerPrefs.GetInt("VR_LangModeLevel" + levelIndex.ToString() + "es") < 1) {
					PlayerPrefs.SetInt("VR_LangModeLevel" + levelIndex.ToString() + "es", 1);

					Debug.Log("Spanish PLAYER PREFS SET");

				}
				

				break;
			case VR_LanguageSelect.VR_Language.Chinese:
				if (PlayerPrefs.GetInt("VR_LangModeLevel" + levelIndex.ToString() + "zh") < 1) {
					PlayerPrefs.SetInt("VR_LangModeLevel" + levelIndex.ToString() + "zh", 1);

					Debug.Log("Chinese PLAYER PREFS SET");
				}
				
				break;

		}
	}


	/// <summary>
	/// Adds a component of the original's runtime type to destination and copies the public fields
	/// returned by Type.GetFields. Reference fields end up pointing at the same objects, and
	/// properties and private fields are not copied.
	/// </summary>
	T CopyComponent<T>(T original, GameObject destination) where T : Component {
		System.Type type = original.GetType();
		Component copy = destination.AddComponent(type);
		// Copied fields can be restricted with BindingFlags
		System.Reflection.FieldInfo[] fields = type.GetFields();
		foreach (System.Reflection.FieldInfo field in fields) {
			field.SetValue(copy, field.GetValue(original));
		}
		return copy as T;
	}



	public void EnableCurrentTrigger() {

		// GetComponentInChildren<Transform> returns the stop's own transform, since Unity checks
		// the object itself first.
		busObject = gameManagerInstance.GetClosestObject(busStopsChildren.ToArray()).GetComponentInChildren<Transform>();

		// These lookups skip inactive children; every collider and sprite renderer found under the
		// stop is switched on.
		BoxCollider[] busBoxCollider = busObject.GetComponentsInChildren<BoxCollider>();
		SpriteRenderer[] busIcon = busObject.GetComponentsInChildren<SpriteRenderer>();


		foreach (var col in busBoxCollider) {
			col.enabled = true;
		}
		foreach (var icon in busIcon) {
			icon.enabled = true;
		}
	}

	/// <summary>
	/// Runs GameManager's fade-out coroutine on this component over one second.
	/// </summary>
	public void CallFadeOut(CanvasGroup canvasToFade) {
		StartCoroutine(gameManagerInstance.FadeOutCanvasGroup(canvasToFade, 1.0f));
	}
}
