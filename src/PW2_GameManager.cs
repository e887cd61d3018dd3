/*
 * Runs a five-round picture-word quiz: it loads a per-language answers JSON, asks for one target
 * word per round, fills four image slots with level sprites (one of them matching the word),
 * scores each tap, and then shows a summary screen with praise text, a shake, star particles, and
 * a saved best score. A level starts with CallGameFunctions, which calls LoadRandomWord
 * (ReadAnswers, ResultsAsStrings, LoadTextures, FillAnswers, DisplayAnswer) and then
 * GenerateImages. Each answer button runs CheckForCorrectionN, which queues
 * WaitSecondsGenerateLevel for rounds 1 to 4 or WaitSecondsAfter5Round after round 5. These steps
 * share pickedWord, pickedWords, usedImages, takenSprites, results, round and correctWords, so the
 * order of calls matters. Update checks every frame which panel is active and uses that to drive
 * the summary effects, the pads' visibility and Escape handling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class PW2_GameManager : SingletonMonoBehaviour<PW2_GameManager> 
{
	GameManager LangModeVR;
	public Text wordTextField, roundsText, correctWordsText, currentLevelText, congratulatoryWord;
	public Button highlightedButton0, highlightedButton1, highlightedButton2, highlightedButton3;
	public Image correctionImage0, correctionImage1, correctionImage2, correctionImage3;
	public RectTransform gameImage0, gameImage1, gameImage2, gameImage3;
	public GameObject mainMenu, levelSelectMenu, theGame, summeryScreen, mainCamera;
	public RectTransform background, backgroundDefaultPos; // background
	public GameObject languagePanel;
	public RectTransform languageHolder;
	RectTransform gamePadsRectTransform;
	public GameObject gamePads;
	public Button continueSummmeryButton, levelSelectButton, levelMenuBackButton ,languageButtonOnOff;
	public GameObject muteButton;
	public Image muteButtonImage;
	public Sprite muteButtonON;
	public Sprite muteButtonOFF;
	public Sprite hintNormalSprite;
	public Animator _animatorPads;
	public Animator _animatorLanguage;

	//XML Variables
	public XElement generateWord;
	public XDocument rootWords;
	public TextAsset englishXMLFile; // reference the document

	public TextAsset chineseXMLFile; // reference the document
	public TextAsset germanXMLFile ; // reference the document
	public TextAsset spanishXMLFile ; // reference the document
	public TextAsset frenchXMLFile ; // reference the document
	public TextAsset russianXMLFile ; // reference the document

	// reference the image component
	public Image[] img;
	
	//The different WordToSprite classes hold the sprites with it's corresponding names
	public WordToSprite[] takenSprites;
	/// <summary>
	/// One entry per sprite loaded for the level. Entry i gets its name from results[i] and its
	/// clip from sounds[i], so all three sources must list items in the same order. Only
	/// Replaylevel and ClearPickedWords empty it.
	/// </summary>
	public List<WordToSprite> usedImages = new List<WordToSprite>();
	
	/// <summary>
	/// Level number starting at 1. Answer keys and textures use currentLevel-1 as an index, while
	/// sound folders use the number itself. ResetSettings sets it to 0.
	/// </summary>
	public int currentLevel;
	int replayLevel;
	int worldIndex;
	int levelIndex;
	public int worlds = 1, levels = 10;
	
	public bool isLevelComplete = false;
	/// <summary>
	/// Set to 1 when a level starts and raised after each answer. Round 5 ends the level.
	/// </summary>
	public int round;
	public int countWords;
	/// <summary>
	/// Ranges from 0 to 5. It chooses the praise text, the shake length, the number of star bursts
	/// and the value saved as the best score.
	/// </summary>
	public int correctWords = 0;
	/// <summary>
	/// WaitToPlayGamePadAnimation waits 0.5 s less than this, so with the default of 0.5 the pads
	/// animation is triggered with no delay.
	/// </summary>
	public float timeBetweenRounds = 0.5f;
	
	public Sprite correctSprite, wrongSprite;
	
	public GameObject correctParticleSystem;
	public GameObject summeryScreenStarsParticleSystem;
	public float particleDestroyTime = 1.3f;
	public float summeryStarsParticleDestroyTime = 1f;
	public GameObject unlockTabelaHintPrefab;
	GameObject cloneHint;
	Image hintImage;
	public ParticleSystem shineParticle;
	
	public ParticleSystem summeryStarPartSystem; // sotres the stars particle system
	GameObject newParticles;
	
	public float particleAfterTime;
	public bool playParticle = false;

	public Image fadeScreen; // A refercence to the halack fade screen
	
	public RectTransform summeryStar0; // reffer to the summery star
	public RectTransform summeryStar1; // reffer to the summery star
	public RectTransform summeryStar2; // reffer to the summery star
	public RectTransform summeryStar3; // reffer to the summery star
	
	public GameObject star1Effect; // black and orange star prefab
	public GameObject star2Effect; // black and orange star prefab
	public GameObject star3Effect; // black and orange star prefab
	
	public RectTransform particlePos;
	Vector3 star1Scale;
	Vector3 star2Scale;
	Vector3 star3Scale;
	Vector3 starScaleReset = new Vector3(0,0,0);
	public float starScaleFactor = 1;
	public float summeryStarSpeed = 2;
	public bool canScale = false;

	public RectTransform summeryScreenRect;
	public RectTransform summeryScreenRectDefaultPos;
	
	//Shake
	public bool canShake = true;
	/// <summary>
	/// Seconds of shake left. ShakeCamera sets it and AnimateSummeryScreen counts it down while it
	/// is zero or more.
	/// </summary>
	float shakeTimer; 
	float shakeAmount;
	//Summery screen Button
	public Button summeryScreenButtonReplay;
	public Button summeryScreenButtonBack;

	//Sound files
	public AudioClip[] sounds; 
	public AudioClip correctSound;
	public AudioClip wrongSound;
	public AudioClip starEffectSound;
	/// <summary>
	/// PlaySummerySounds plays the star sound only while this is true and then clears it, so the
	/// sound plays once each time the flag is set.
	/// </summary>
	public bool hasPlayedSoundEffect = false;
	public bool soundToggle = true;
	public AudioSource audioSource;
	/// <summary>
	/// Target word of the current round. It is compared with takenSprites[i].itemName by string
	/// equality.
	/// </summary>
	public string pickedWord;
	private int pickedwordsLenght;

	//Json data holder
	Dictionary<string, Dictionary<string, Dictionary<string, string>>> answersData = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
	
	/// <summary>
	/// Top-level JSON keys in the order Json.NET reads them. It is indexed by currentLevel-1 to
	/// choose the level object.
	/// </summary>
	List<string> answersHolder = new List<string>();
	List<string> answersNumber = new List<string>();
	/// <summary>
	/// Leaf strings of the chosen level. FillAnswers names usedImages[i] from results[i].
	/// </summary>
	private List<JToken> results = new List<JToken>();
	/// <summary>
	/// Copy of results. Its Count limits the random index in PickWord.
	/// </summary>
	public List<JToken> randomPW2Word = new List<JToken>();
	/// <summary>
	/// Level words not yet asked, as strings. WaitSecondsGenerateLevel removes each asked word so
	/// GetAnswer does not repeat it.
	/// </summary>
	public List<string> pickedWords = new List<string>();
	private JObject parser;
	
	public GameObject changeLanguage; //Carries the GameManagers lang selection code
	
	public static string us = "English", zh = "Chinese", de = "German", es = "Spanish", fr = "French", rus = "Russian";
	
	public TextAsset answersJson;
	PW2_LoadTextures textureLoader;

	/// <summary>
	/// LanguageSelect must set answersJson before LoadAnswers reads it. The star scales are stored
	/// here, before ResetStarScale can set them to zero.
	/// </summary>
	void Start()
	{
		textureLoader = new PW2_LoadTextures();
		changeLanguage = GameObject.Find("ChangeLanguage");
		LanguageSelect();	
		star1Scale = summeryStar1.transform.localScale;
		star2Scale = summeryStar2.transform.localScale;
		star3Scale = summeryStar3.transform.localScale;
		gamePadsRectTransform = gamePads.transform as RectTransform;
		audioSource = GetComponent<AudioSource>();
		correctWords = 0;
		LoadAnswers();
	}

	/// <summary>
	/// Picks the answers JSON and the flag sprite for English, Spanish or Chinese. Any other
	/// language leaves both unchanged.
	/// </summary>
	public void LanguageSelect()
	{
		VR_LanguageSelect vR_LangaugeSelect = changeLanguage.GetComponent<VR_LanguageSelect>();
		PW2_ChangeLanguage _PW2_ChangeLanguage = mainCamera.GetComponent<PW2_ChangeLanguage>();

		switch (vR_LangaugeSelect.VR_CurrentLanguage)
		{	
			case VR_LanguageSelect.VR_Language.English:
			Debug.Log("English language seelected");
			answersJson = vR_LangaugeSelect.englishAnswers;
			_PW2_ChangeLanguage.choosedFlag.sprite = _PW2_ChangeLanguage.usFlag;
			break;
 
		    case VR_LanguageSelect.VR_Language.Spanish:
			Debug.Log("Spanish language seelected");
			answersJson = vR_LangaugeSelect.spanishAnswers;
			_PW2_ChangeLanguage.choosedFlag.sprite = _PW2_ChangeLanguage.esFlag;
		
			break;
		    case VR_LanguageSelect.VR_Language.Chinese:
			Debug.Log("Chinese language seelected");
			answersJson = vR_LangaugeSelect.chineseAnswers;
			_PW2_ChangeLanguage.choosedFlag.sprite = _PW2_ChangeLanguage.zhFlag;
			break;	
		}
	}
	/// <summary>
	/// Expects three levels of nested objects with string leaves. If there is no file, the method
	/// logs and leaves answersData unchanged, which is empty on the first call.
	/// </summary>
	public void LoadAnswers()
	{
		if (answersJson == null)
		{
		Debug.Log("Json file does not exist!");
		return;	
		}
		
		answersData = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, Dictionary<string, string>>>>(answersJson.text);
	}
	
	/// <summary>
	/// answerNumber is currentLevel-1. This must run before PickWord, because it sets parser and
	/// answersHolder.
	/// </summary>
	public void ReadAnswers(int answerNumber)
	{
		foreach (KeyValuePair<string, Dictionary<string, Dictionary<string, string>>> answer in answersData)
		{
			answersHolder.Add(answer.Key);
		}
		parser = JObject.Parse(answersJson.text);
		// The chain goes from the level object to its group objects, then to their properties,
		// then to the leaf values, so results is a flat list in document order. For example,
		// {"L1":{"a":{"x":"cat","y":"dog"}}} with index 0 gives [cat, dog].
		results = parser[answersHolder[answerNumber]].Children().Values().Children().Values().ToList();
		
		randomPW2Word.Clear();
		foreach (var result in results)
		{
			randomPW2Word.Add(result);
		}
	}

	/// <summary>
	/// Picks a random leaf property within the first randomPW2Word.Count entries and returns its
	/// value as text.
	/// </summary>
	private string PickWord(int answerNumber)
	{
		JToken word = parser[answersHolder[answerNumber]].Children().Values().Children().ElementAt(Random.Range(0, randomPW2Word.Count)).First;
		return "" + word;
	}
	
	void DisplayAnswer() //Displays the answer
	{
		wordTextField.text = "" + GetAnswer();
	}
	
	/// <summary>
	/// Appends each word to pickedWords rather than replacing the list. Replaylevel, ResetSettings
	/// and ClearPickedWords empty it between levels.
	/// </summary>
	private List<string> ResultsAsStrings()
	{
		foreach (var item in randomPW2Word)
		{
			pickedWords.Add(item.ToString());
		}
		return pickedWords;
	}
	private int WordsCount()
	{
		pickedwordsLenght = pickedWords.Count;
		Debug.Log (pickedwordsLenght);
		return pickedwordsLenght;
	}
	/// <summary>
	/// Random.Range with ints excludes the upper bound, so every index is valid. Four words are
	/// removed before round 5 picks, so a level needs at least five words; with an empty list the
	/// indexer throws.
	/// </summary>
	private string GetAnswer()
	{
		pickedWord = pickedWords[Random.Range(0,pickedWords.Count)];
		return pickedWord;
	}
	
	/// <summary>
	/// The loader gets the 0-based level index. usedImages must be empty on entry, because entry i
	/// is read back by position straight after Add.
	/// </summary>
	public void LoadTextures()
	{
		textureLoader.LoadSprites(currentLevel-1);
		for (int i = 0; i < textureLoader.sprites.Length; i++)
		{
			usedImages.Add(new WordToSprite());
			usedImages[i].sprite = textureLoader.sprites[i];
		}
	}
		
	/// <summary>
	/// Names sprites by position, so sprite i and word i must describe the same item. If results is
	/// shorter than usedImages, the indexer throws.
	/// </summary>
	private void FillAnswers() //Fills answers to the taken sprites
	{
		for (int i = 0; i < usedImages.Count; i++)
		{
			usedImages[i].itemName = results[i].ToString();	
		}
	}

	void Update ()
	{
		if (summeryScreen.activeSelf)
		{
			// Runs every frame while the summary is shown, so the praise text and the enabled
			// buttons are set again on each frame.
			SummeryScreenTextDisplay();

			// As the sibling quiz does: 3, 4 and 5 correct shake for 0.45, 0.75 and 1.5 s, once per
			// summary; the effects are started every frame and act while their flags allow.
			if (canShake && correctWords >= 3)
			{
				ShakeCamera(0.02f, correctWords == 3 ? 0.45f : correctWords == 4 ? 0.75f : 1.5f);
			}
			canShake = false;
			AnimateSummeryScreen();
			// A new coroutine starts each frame. The first one clears playParticle at once through
			// CorrectParticle(false), so later ones skip every branch while the first keeps going
			// through its waits to stars 2 and 3.
			StartCoroutine(PlaySummeryParticles());
			StartCoroutine(PlaySummerySounds());
		}
		if (levelSelectMenu.activeSelf)
		{
			// Sets both the stored and the live star scales to zero on every frame while level
			// select is open.
			ResetStarScale();
			canScale = false;
			
			// LanguageAnimationOff disables the language button, and this re-enables it 0.1 s
			// later. Another coroutine starts on each frame until that happens.
			if (!languageButtonOnOff.enabled)
			{
				StartCoroutine(WaitLanguageAnimationEnd());
			}
		}

		if (theGame.activeSelf)
		{
			ResetStarScale();
			gamePads.SetActive(true);
			summeryScreenButtonReplay.enabled = false;
			summeryScreenButtonBack.enabled = false;
			canScale = false;
			star1Effect.SetActive(false);
			star2Effect.SetActive(false);
			star3Effect.SetActive(false);
			
		}
		if(!theGame.activeSelf)
			{
				gamePads.SetActive(false);
			}
		// Escape goes back one level from whichever panel is active, and quits from the main menu.
		if (mainMenu.activeSelf && Input.GetKeyDown (KeyCode.Escape) ) 
		{
			Application.Quit();
		}
		
		if (levelSelectMenu.activeSelf && Input.GetKeyDown (KeyCode.Escape) ) 
		{
			fadeScreen.GetComponent<Image>().enabled = false;
			
			levelMenuBackButton.onClick.Invoke();
		}
		
		// In the game, Escape works only while levelSelectButton is enabled.
		// GameButtonSetActiveFalse disables it between an answer and the next round.
		if (theGame.activeSelf && Input.GetKeyDown (KeyCode.Escape) && levelSelectButton.enabled) 
		{
			levelSelectButton.onClick.Invoke();
			KillShineParticle();
			
		}
		
		if (summeryScreen.activeSelf && Input.GetKeyDown (KeyCode.Escape) && continueSummmeryButton.enabled)
		{
			continueSummmeryButton.onClick.Invoke();
			
		}
		
		if (!gamePads.activeSelf)
		{
			// Hidden pads are moved off-screen to a local position of (-2500, -441).
			gamePadsRectTransform.localPosition = new Vector2(-2500, -441);
		}
		
		
	}
	
	IEnumerator BackToLevelSelect()
	{
		yield return new WaitForSeconds(1);
	}
	  /// <summary>
	  /// Maps the score to praise: 3 gives "Nice try!", 4 gives "Very good!", 5 gives "Excellent!".
	  /// </summary>
	  void SummeryScreenTextDisplay()
	{
		// Scores of 0 to 2 have no praise, so the field is cleared.
		if (correctWords < 3)
		{
		congratulatoryWord.text = "";
		}
		if (correctWords == 3) 
		{
		congratulatoryWord.text = "Nice try!";	
		}
		if (correctWords == 4)
		{
		congratulatoryWord.text = "Very good!";
		}
		if (correctWords == 5)
		{
		congratulatoryWord.text = "Excellent!";
		}
		
		summeryScreenButtonReplay.enabled = true;
		summeryScreenButtonBack.enabled = true;
		
	}
	
	/// <summary>
	/// Each frame while shakeTimer is zero or more, the panel is offset by a random point within a
	/// circle of radius shakeAmount. For example, ShakeCamera(0.02, 0.75) at 60 fps gives about 45
	/// offsets.
	/// </summary>
	void AnimateSummeryScreen()
	{
		if (shakeTimer >= 0 && summeryScreen.activeSelf)
		{
			Vector2 shakePos = Random.insideUnitCircle * shakeAmount;
			// Offsets are added to the current position, so they build up and the panel does not
			// return to where it started. The background takes the panel's x and y plus only the y
			// offset.
			summeryScreenRect.transform.position = new Vector3(summeryScreenRect.transform.position.x + shakePos.x, summeryScreenRect.transform.position.y + shakePos.y, summeryScreen.transform.position.z);
			background.transform.position = new Vector3 (summeryScreen.transform.position.x, summeryScreen.transform.position.y +  shakePos.y, summeryScreen.transform.position.z);
			shakeTimer -= Time.deltaTime; 
		}
		
		if (correctWords == 3) 
		{
		congratulatoryWord.text = "Nice try!";
		
		}
		if (correctWords == 4)
		{
		congratulatoryWord.text = "Very good!";
			
		}

		if (correctWords == 5)
		{
		congratulatoryWord.text = "Excellent!";
			
		}
		
		if (correctWords <= 3)
		{
		summeryScreenButtonReplay.enabled = true;
		summeryScreenButtonBack.enabled = true;
		}
		
	}

	/// <summary>
	/// Gives one burst per star: 3 correct lights star 1, 4 correct lights stars 1 and 2, and 5
	/// correct lights all three, spaced by particleAfterTime.
	/// </summary>
	IEnumerator PlaySummeryParticles()
	{
		if (correctWords == 3 && playParticle)
		{
			CorrectParticle(summeryScreenStarsParticleSystem, summeryStar1, summeryStarsParticleDestroyTime, false);
		}
		
		if (correctWords == 4 && playParticle)
		{
			CorrectParticle(summeryScreenStarsParticleSystem, summeryStar1,summeryStarsParticleDestroyTime,false);
			
			yield return new WaitForSeconds(particleAfterTime);
			CorrectParticle(summeryScreenStarsParticleSystem, summeryStar2,summeryStarsParticleDestroyTime, false);
		}
		
		if (correctWords == 5 && playParticle)
		{
			CorrectParticle(summeryScreenStarsParticleSystem, summeryStar1,summeryStarsParticleDestroyTime,false);
			
			yield return new WaitForSeconds(particleAfterTime);
			CorrectParticle(summeryScreenStarsParticleSystem, summeryStar2,summeryStarsParticleDestroyTime, false);
		
			yield return new WaitForSeconds(particleAfterTime);
			CorrectParticle(summeryScreenStarsParticleSystem, summeryStar3,summeryStarsParticleDestroyTime, false);
		}
	}
	
	/// <summary>
	/// The order is required. ReadAnswers fills parser and results, ResultsAsStrings fills
	/// pickedWords, LoadTextures fills usedImages, FillAnswers names them, and DisplayAnswer sets
	/// pickedWord, which GenerateImages then needs.
	/// </summary>
	public void LoadRandomWord()
	{
		ReadAnswers(currentLevel-1);
		ResultsAsStrings();
		LoadTextures ();
		FillAnswers();
		DisplayAnswer();
	}

	
	public void GenerateImages () // generates unrepeted images and fills the internal structure that connects the name to the dpecific sprite
	{
		int rnd = Random.Range (0, usedImages.Count); // rand between 0 and count of items in the unred list
		// This slot is the one forced to show pickedWord below.
		int correctImage = Random.Range (0, img.Length); // rand between 0 and count of image slots
		
		takenSprites = new WordToSprite [img.Length]; // Internal structure to keep the data together
		
		//This loop generates unrepeated images and fills the internal structure that connects 
		//the name to the dpecific sprite
		for (int i = 0; i < img.Length; i++) 
		{
			// Entries are compared by reference. usedImages must hold at least img.Length entries,
			// or no unused entry exists and this loop does not end.
			while (ArrayItemContain (takenSprites, usedImages [rnd])) {
				rnd = Random.Range (0, usedImages.Count);
			}
			takenSprites [i] = usedImages [rnd];
			//Fill images with image component
			//Assign sprite according to the internal structure
			img [i].sprite = usedImages [rnd].sprite; 
		}

		//exception - item count is smaller than answer button count
		while (pickedWord != takenSprites [correctImage].itemName) 
		{
			rnd = Random.Range (0, usedImages.Count);
			takenSprites [correctImage] = usedImages [rnd];
			img [correctImage].sprite = usedImages [rnd].sprite;
		}
		//exception - taken sprites are the same in two buttons
		if (takenSprites[0].itemName == takenSprites[1].itemName)
		{
			rnd = Random.Range (0, usedImages.Count);
			while (ArrayItemContain (takenSprites, usedImages [rnd])) {
				rnd = Random.Range (0, usedImages.Count);
			}
			takenSprites [0] = usedImages [rnd];
			img[0].sprite = usedImages[rnd].sprite;
		}
		
		if (takenSprites[0].itemName == takenSprites[2].itemName) 
		{
			rnd = Random.Range (0, usedImages.Count);
			while (ArrayItemContain (takenSprites, usedImages [rnd])) {
				rnd = Random.Range (0, usedImages.Count);
			}
			takenSprites [0] = usedImages [rnd];
			img[0].sprite = usedImages[rnd].sprite;
		}
		if (takenSprites[0].itemName == takenSprites[3].itemName) 
		{
			rnd = Random.Range (0, usedImages.Count);
			while (ArrayItemContain (takenSprites, usedImages [rnd])) {
				rnd = Random.Range (0, usedImages.Count);
			}
			takenSprites [0] = usedImages [rnd];
			img[0].sprite = usedImages[rnd].sprite;
		}
		if (takenSprites[1].itemName == takenSprites[2].itemName) 
		{
			rnd = Random.Range (0, usedImages.Count);
			while (ArrayItemContain (takenSprites, usedImages [rnd])) {
				rnd = Random.Range (0, usedImages.Count);
			}
			takenSprites [1] = usedImages [rnd];
			img[1].sprite = usedImages[rnd].sprite;
		}
		if (takenSprites[1].itemName == takenSprites[3].itemName) 
		{
			rnd = Random.Range (0, usedImages.Count);
			while (ArrayItemContain (takenSprites, usedImages [rnd])) {
				rnd = Random.Range (0, usedImages.Count);
			}
			takenSprites [1] = usedImages [rnd];
			img[1].sprite = usedImages[rnd].sprite;
		}
		if (takenSprites[2].itemName == takenSprites[3].itemName) 
		{
			rnd = Random.Range (0, usedImages.Count);
			while (ArrayItemContain (takenSprites, usedImages [rnd])) {
				rnd = Random.Range (0, usedImages.Count);
			}
			takenSprites [2] = usedImages [rnd];
			img[2].sprite = usedImages[rnd].sprite;
		}

	}
	/// <summary>
	/// Uses reference equality, so two different entries with the same itemName count as different.
	/// Null slots never match a non-null entry.
	/// </summary>
	private bool ArrayItemContain(WordToSprite[] words, WordToSprite other)
	{
		for (int i = 0; i < words.Length; i++) {
			if (words[i] == other)
				return true;
		}
		return false;
	}

	/// <summary>
	/// After the wait, moves the panel and the background one step of 1 unit per second times
	/// deltaTime toward their default positions.
	/// </summary>
	IEnumerator SummeryScreenEffects(float waitDuration)
	{
		yield return new WaitForSeconds (waitDuration);
		summeryScreenButtonReplay.enabled = true;
		summeryScreenButtonBack.enabled = true;
		summeryScreenRect.transform.position =  Vector3.MoveTowards(summeryScreenRect.transform.position, summeryScreenRectDefaultPos.transform.position, 1 * Time.deltaTime);
		background.transform.position = Vector3.MoveTowards (background.transform.position, backgroundDefaultPos.transform.position, 1 * Time.deltaTime);
	}
	
	/// <summary>
	/// After the delay, this advances the round, removes the answered word, shows a new word and
	/// new images, re-enables the buttons and clears the correct/wrong marks.
	/// </summary>
	IEnumerator WaitSecondsGenerateLevel()
	{
		yield return new WaitForSeconds (timeBetweenRounds);
		round++;
		
		// List.Remove deletes only the first match, so a word listed twice in the JSON can be
		// asked again.
		pickedWords.Remove(pickedWord);
		
		PickWord(currentLevel - 1);
		DisplayAnswer();
		GenerateImages();	
		
		GameButtonSetActiveTrue();
		ButtonScaleNormal();
		CorrectImagesSetActiveFalse();
		
		canShake = true;

		highlightedButton0.image.color = Color.white;
		highlightedButton1.image.color = Color.white;
		highlightedButton2.image.color = Color.white;
		highlightedButton3.image.color = Color.white;

		if (theGame.activeSelf)
		{
		_animatorPads.SetTrigger("playPads");
		}
	}
	/// <summary>
	/// Ends the level: it hides the game, shows the summary, saves the best score, and sets
	/// playParticle and canShake so the summary effects run once.
	/// </summary>
	IEnumerator WaitSecondsAfter5Round()
	{
		yield return new WaitForSeconds (timeBetweenRounds);
		
		ButtonScaleNormal();
		GameButtonSetActiveTrue();
		CorrectImagesSetActiveFalse();
	
		theGame.gameObject.SetActive(false);
		muteButton.gameObject.SetActive(false);
		
		summeryScreen.GetComponent<EnableDisableMenus>().Enable();
		
		isLevelComplete = true;
		
		VR_LanguageSelect vR_LangaugeSelect = changeLanguage.GetComponent<VR_LanguageSelect>();
		
		switch (vR_LangaugeSelect.VR_CurrentLanguage)
		{	
			case VR_LanguageSelect.VR_Language.English:
			
				// The key joins the 0-based level with a language suffix; level 3 in English gives
				// "level2correctWordsUS". GetInt returns 0 for a missing key, so any score above 0
				// is saved the first time.
				if (PlayerPrefs.GetInt("level" + (currentLevel-1).ToString() + "correctWordsUS") < correctWords)
				{
					PlayerPrefs.SetInt("level" + (currentLevel-1).ToString()+ "correctWordsUS", correctWords);
					Debug.Log("setting level correct words");
				}		
			break;

		    case VR_LanguageSelect.VR_Language.Spanish:
		
		
				if (PlayerPrefs.GetInt("level" + (currentLevel-1).ToString() + "correctWordsES") < correctWords)
				{
					PlayerPrefs.SetInt("level" + (currentLevel-1).ToString()+ "correctWordsES", correctWords);
					Debug.Log("setting level correct words");
				}
			break;
						
		    case VR_LanguageSelect.VR_Language.Chinese:
				

				if (PlayerPrefs.GetInt("level" + (currentLevel-1).ToString() + "correctWordsZH") < correctWords)
				{
					PlayerPrefs.SetInt("level" + (currentLevel-1).ToString()+ "correctWordsZH", correctWords);
					Debug.Log("setting level correct words");
				}	
			break;	
		}
		countWords = 0;
		playParticle = true;
		canShake = true;
	}

	/// <summary>
	/// Starts a level from round 1. Clips are loaded after LoadRandomWord because they are assigned
	/// to usedImages by index. Only English, Spanish and Chinese load sounds.
	/// </summary>
	public void CallGameFunctions()
	{
		countWords = 0;
		correctWords = 0;
		round = 1;
		correctWordsText.text = "";
		LoadRandomWord();
		GenerateImages();
		canShake = true;

		highlightedButton0.image.color = Color.white;
		highlightedButton1.image.color = Color.white;
		highlightedButton2.image.color = Color.white;
		highlightedButton3.image.color = Color.white;
		
		VR_LanguageSelect vR_LangaugeSelect = changeLanguage.GetComponent<VR_LanguageSelect>();
		
		switch (vR_LangaugeSelect.VR_CurrentLanguage)
		{	
			case VR_LanguageSelect.VR_Language.English:
					Debug.Log("english sounds loaded");
					LoadEnglishSounds(currentLevel.ToString());
			break;
		
				
				
		    case VR_LanguageSelect.VR_Language.Spanish:
			Debug.Log("spanish sounds loaded");
			
			LoadSpanishSounds(currentLevel.ToString());
			
			break;
			
				
		    case VR_LanguageSelect.VR_Language.Chinese:
			Debug.Log("chinese sounds loaded");
			LoadChineseSounds(currentLevel.ToString());
			break;	
		}	
	}

	/// <summary>
	/// Marks every slot whose name matches pickedWord, so after a wrong tap the right answer is
	/// also shown.
	/// </summary>
	void HighlitedCorrectWord()
	{
		if(pickedWord != null)
		{
			if (pickedWord == takenSprites[0].itemName)
				{
					correctionImage0.GetComponent<Image>().enabled = true;
					correctionImage0.sprite = correctSprite;
				}
			if (pickedWord == takenSprites[1].itemName)
				{
					correctionImage1.GetComponent<Image>().enabled = true;
					correctionImage1.sprite = correctSprite;
				}
			if (pickedWord == takenSprites[2].itemName)
				{
					correctionImage2.GetComponent<Image>().enabled = true;
					correctionImage2.sprite = correctSprite;
				}
			if (pickedWord == takenSprites[3].itemName)
				{
					correctionImage3.GetComponent<Image>().enabled = true;
					correctionImage3.sprite = correctSprite;
				}
		}
	}

	/// <summary>
	/// Spawns the prefab at the rect's world position and destroys it after the given time. It sets
	/// playParticle to particleOn, which PlaySummeryParticles uses as a one-time gate. newParticles
	/// keeps only the latest instance, and that is the one KillShineParticle hides.
	/// </summary>
	void CorrectParticle(GameObject particleSystem, RectTransform positionToSpawn, float particlesDestroyTime, bool particleOn)
	{
		newParticles = Instantiate(particleSystem, positionToSpawn.position, Quaternion.identity);
		Destroy (newParticles, particlesDestroyTime);
		playParticle = particleOn;
	}
	
	IEnumerator WaitToPlayGamePadAnimation()
	{
		yield return new WaitForSeconds (timeBetweenRounds-0.5f);
		if (theGame.activeSelf)
		{
		_animatorPads.SetTrigger("playPads");
		}
	}
	
	public void LanguageAnimationOff()
	{
		languageButtonOnOff.enabled = false;
	}
	
	IEnumerator WaitLanguageAnimationEnd()
	{
		yield return new WaitForSeconds (0.1f);
		languageButtonOnOff.enabled = true;
	}

	/// <summary>
	/// Gives feedback only (mark, sound and particles). Scoring and moving to the next round happen
	/// in CheckForCorrection0.
	/// </summary>
	public void GameButtonTrueOrFalse0()
	{
		if (pickedWord == takenSprites[0].itemName)
		{ 
			correctionImage0.GetComponent<Image>().enabled = true;
			correctionImage0.sprite = correctSprite;
			audioSource.PlayOneShot(correctSound);
			CorrectParticle(correctParticleSystem, gameImage0, particleDestroyTime, true);
		}
		else if(pickedWord != takenSprites[0].itemName)
		{
			correctionImage0.GetComponent<Image>().enabled = true;
			correctionImage0.sprite = wrongSprite;
			audioSource.PlayOneShot(wrongSound);
		}
	StartCoroutine(WaitToPlayGamePadAnimation());
	}
	
	public void GameButtonTrueOrFalse1()
	{
		if(pickedWord == takenSprites[1].itemName)
		{
			correctionImage1.GetComponent<Image>().enabled = true; 
			correctionImage1.sprite = correctSprite;
			audioSource.PlayOneShot(correctSound);
			CorrectParticle(correctParticleSystem, gameImage1, particleDestroyTime, true);
		}
		else if (pickedWord != takenSprites[1].itemName)
		{
			correctionImage1.GetComponent<Image>().enabled = true;
			correctionImage1.sprite = wrongSprite;
			audioSource.PlayOneShot(wrongSound);
		}
	StartCoroutine(WaitToPlayGamePadAnimation());
	}
	
	public void GameButtonTrueOrFalse2()
	{
		if(pickedWord == takenSprites[2].itemName)
		{
			correctionImage2.GetComponent<Image>().enabled = true;
			correctionImage2.sprite = correctSprite;
			audioSource.PlayOneShot(correctSound);
			CorrectParticle(correctParticleSystem, gameImage2,particleDestroyTime, true);
		}
		else if(pickedWord != takenSprites[2].itemName)
		{
			correctionImage2.GetComponent<Image>().enabled = true;
			correctionImage2.sprite = wrongSprite;
			audioSource.PlayOneShot(wrongSound);
		}
	StartCoroutine(WaitToPlayGamePadAnimation());
	}

	public void GameButtonTrueOrFalse3()
	{
		if (pickedWord == takenSprites[3].itemName)
		{
			correctionImage3.GetComponent<Image>().enabled = true;
			correctionImage3.sprite = correctSprite;
			audioSource.PlayOneShot(correctSound);
			CorrectParticle(correctParticleSystem, gameImage3, particleDestroyTime, true);
		}
		else if(pickedWord != takenSprites[3].itemName)
		{
			correctionImage3.GetComponent<Image>().enabled = true;
			correctionImage3.sprite = wrongSprite;
			audioSource.PlayOneShot(wrongSound);
			
		}
	StartCoroutine(WaitToPlayGamePadAnimation());
	}

	/// <summary>
	/// In rounds 1 to 4, adds a point and queues the next round. In round 5, adds a point and
	/// queues the summary. Any other round value, such as 0 after ResetSettings, does nothing.
	/// </summary>
	void RoundCheckAndCorrect()
	{
		if (round <= 4)
		{
			correctWords++;
			StartCoroutine (WaitSecondsGenerateLevel());
		}
		else if (round == 5) 
		{
			correctWords++;
			StartCoroutine (WaitSecondsAfter5Round());
		}
	}

	void RoundCheckAndINCorrect()
	{
		if (round <= 4)
		{
			StartCoroutine (WaitSecondsGenerateLevel());
		}
		else if (round == 5) 
		{
			StartCoroutine (WaitSecondsAfter5Round());

		}
	}

	/// <summary>
	/// The answer and level-select buttons stay disabled until the coroutine of the next round
	/// enables them again, so the same round cannot be scored twice.
	/// </summary>
	public void CheckForCorrection0()
	{
		HighlitedCorrectWord();
			if(pickedWord == takenSprites [0].itemName)
			{
				RoundCheckAndCorrect();
			}
			else
			{
				RoundCheckAndINCorrect();
			}
		GameButtonSetActiveFalse();
	}
	
	public void CheckForCorrection1()
	{
		HighlitedCorrectWord();
			if(pickedWord == takenSprites [1].itemName)
			{
				RoundCheckAndCorrect();
			}
			else
			{
				RoundCheckAndINCorrect();
			}
		GameButtonSetActiveFalse();
	}
	public void CheckForCorrection2()
	{
		HighlitedCorrectWord();
			if(pickedWord == takenSprites [2].itemName)
			{
				RoundCheckAndCorrect();
			}
			else
			{
				RoundCheckAndINCorrect();
			}
		GameButtonSetActiveFalse();
	}
	public void CheckForCorrection3()
	{
		HighlitedCorrectWord();
			if(pickedWord == takenSprites [3].itemName)
			{
				RoundCheckAndCorrect();
			}
			else
			{
				RoundCheckAndINCorrect();
			}
		GameButtonSetActiveFalse();
	}

	/// <summary>
	/// Loads every clip under a path such as "Sounds/English/VR_AnswersEnglish/2" for level 2.
	/// Clips are matched to usedImages by index, so more clips than entries makes the indexer
	/// throw.
	/// </summary>
	void LoadEnglishSounds(string path)
	{
		sounds = Resources.LoadAll("Sounds/English/VR_AnswersEnglish/" + path, typeof(AudioClip)).Cast<AudioClip>().ToArray();
		for (int i = 0; i < sounds.Length; i++)
		{
			usedImages[i].sound = sounds[i];
		}
	}
	
	void LoadChineseSounds(string path)
	{
		sounds = Resources.LoadAll("Sounds/Chinese/VR_AnswersChinese/" + path, typeof(AudioClip)).Cast<AudioClip>().ToArray();
		for (int i = 0; i < sounds.Length; i++)
		{
			usedImages[i].sound = sounds[i];
		}
	}
	
		public void LoadSpanishSounds(string path)
	{
		sounds = Resources.LoadAll("Sounds/Spanish/VR_AnswersSpanish/" + path, typeof(AudioClip)).Cast<AudioClip>().ToArray();
		for (int i = 0; i < sounds.Length; i++)
		{
			usedImages[i].sound = sounds[i];
		}
	}
	
	/// <summary>
	/// Plays the clip of the entry named pickedWord, but only if the source is not already playing.
	/// </summary>
	public void SoundCheckAndPlay()
	{
		for (int i = 0; i < usedImages.Count; i++) 
		{
		if (pickedWord == usedImages[i].itemName && !audioSource.isPlaying)
			{
				audioSource.clip = usedImages[i].sound;
				audioSource.Play();  
			}
		}
	}

	/// <summary>
	/// Setting the volume to 0 on this shared source also silences the PlayOneShot effects.
	/// </summary>
	public void ToggleSound()
	{	
		soundToggle = !soundToggle;
		
		if(soundToggle == true)
		{
			audioSource.volume = 1;
			muteButtonImage.overrideSprite = muteButtonON;
		}
		else
		{
			audioSource.volume = 0;
			muteButtonImage.overrideSprite = muteButtonOFF;
			audioSource.Stop();
		}
		
	}
	/// <summary>
	/// Compares with the stored star1Scale, which ResetStarScale sets to zero together with the
	/// live scale, so the test holds after a reset.
	/// </summary>
	IEnumerator PlaySummerySounds()
	{
		if (summeryStar1.transform.localScale == star1Scale && hasPlayedSoundEffect )
		{
			hasPlayedSoundEffect = false;
			audioSource.PlayOneShot(starEffectSound);
			yield return new WaitForSeconds(0.4f);
		}
	}

	public void Selectlevel(int worldLevel)
	{
		currentLevel = worldLevel;
	}

	/// <summary>
	/// Keeps currentLevel and empties the word and image lists, so LoadRandomWord rebuilds them
	/// from the start.
	/// </summary>
	public void Replaylevel()
	{
		replayLevel = currentLevel;
		pickedWords.Clear();
		usedImages.Clear();
	}

	public void ResetSettings()
	{
		replayLevel = 0;
		currentLevel = 0;
		countWords = 0;
		round = 0;
		correctWords = 0;
		isLevelComplete = false;
		muteButton.SetActive(true);
		
		pickedWords.Clear();
	}

	public void ClearPickedWords()
	{
		pickedWords.Clear();
		usedImages.Clear();
		currentLevel = 0;
	}
	IEnumerator WaitAndResetSettings()
	{
		yield return new WaitForSeconds(1.0f);
		ResetSettings();
	}

	/// <summary>
	/// Also sets the stored scales to zero, so the star1Scale taken in Start is overwritten.
	/// </summary>
	public void ResetStarScale()
	{
		star1Scale = Vector3.zero;
		star2Scale = Vector3.zero;
		star3Scale = Vector3.zero;
		summeryStar1.localScale = Vector3.zero;
		summeryStar2.localScale = Vector3.zero;
		summeryStar3.localScale = Vector3.zero;
	} 
	
	public void CallDelayedResetSettings()
	{
		StartCoroutine(WaitAndResetSettings());
	}

	/// <summary>
	/// Enlarges the tapped button to 1.13. ButtonScaleNormal sets it back to 1 in the next round.
	/// </summary>
	public void ButtonScaleUp(Button TheButton)
	{
		TheButton.image.rectTransform.localScale = new Vector2 (1.13f, 1.13f);
	}
	
	void ButtonScaleNormal()
	{
		highlightedButton0.image.rectTransform.localScale =  new Vector2 (1, 1);
		highlightedButton1.image.rectTransform.localScale = new Vector2 (1, 1);
		highlightedButton2.image.rectTransform.localScale = new Vector2 (1, 1);
		highlightedButton3.image.rectTransform.localScale = new Vector2 (1,1);
	}
	
	void CorrectImagesSetActiveFalse()
	{
		correctionImage0.GetComponent<Image>().enabled = false;
		correctionImage1.GetComponent<Image>().enabled = false;
		correctionImage2.GetComponent<Image>().enabled = false;
		correctionImage3.GetComponent<Image>().enabled = false;
	}

	void GameButtonSetActiveFalse()
	{
		highlightedButton0.enabled = false;
		highlightedButton1.enabled = false;
		highlightedButton2.enabled = false;
		highlightedButton3.enabled = false;
		levelSelectButton.enabled = false;
	}
	
	void GameButtonSetActiveTrue()
	{
		highlightedButton0.enabled = true;
		highlightedButton1.enabled = true;
		highlightedButton2.enabled = true;
		highlightedButton3.enabled = true;
		levelSelectButton.enabled = true;
	}
	
	public void ExitOnBackButton()
	{
		if (Input.GetKeyDown (KeyCode.Escape) ) 
		{
			Application.Quit();
		}
	}
	
	public void LanguagePanelAnimation()
	{
		_animatorLanguage.SetTrigger("LanguagePanel");
	}
	
	/// <summary>
	/// Shows one hint at a time. Unity's overloaded == makes a destroyed object equal null, so a
	/// new hint can appear after the 3 s Destroy. The fade starts at 2 s and lasts 1 s, so the hint
	/// is transparent just as it is removed.
	/// </summary>
	public void AddUnlockTabelaHint(Transform objectParent)
	{
		
		float disappearTime = 3;
		
	if (cloneHint == null)
		{
		
		cloneHint = Instantiate(unlockTabelaHintPrefab);
		Text hintText = cloneHint.GetComponentInChildren<Text>();	
		hintText.text = "Unlock by completing more signboards on this language.";
		Image imageButton = objectParent.GetComponent<Image>();
		Button button = objectParent.gameObject.GetComponent<Button>();
		button.image.sprite = button.spriteState.pressedSprite;
		cloneHint.transform.SetParent(objectParent, false);
		Image imageHint = cloneHint.GetComponent<Image>();
		Text textHint = cloneHint.GetComponentInChildren<Text>();
		
		StartCoroutine (FadeHint(imageHint, textHint, 1));
		StartCoroutine (HintNormalSprite(imageButton , disappearTime));
		
		Destroy(cloneHint, disappearTime);
		}
		
	}

	public IEnumerator FadeHint(Image image, Text text, float disappearTime)
	{
		yield return new WaitForSeconds(2);
		image.CrossFadeAlpha(0,disappearTime,false);
		text.CrossFadeAlpha(0,disappearTime,false);
	}
	
	public IEnumerator HintNormalSprite(Image image, float disappearTime)
	{
		yield return new WaitForSeconds(disappearTime);
		image.sprite = hintNormalSprite;
	}

	public void KillShineParticle()
	{
		if (newParticles != null)
		{
			newParticles.SetActive(false);
		}
	}

	/// <summary>
	/// Sets the amplitude and duration that AnimateSummeryScreen uses. That method moves the
	/// summary panel and the background.
	/// </summary>
	public void ShakeCamera(float shakePower, float shakeDuration)
	{
		shakeAmount = shakePower;
		shakeTimer = shakeDuration;

	}
	
	public void GamePadsAnimatorDisable()
	{
		gamePads.GetComponent<Animator>().enabled = false;
	}
	
	public void GamePadsAnimatorEnable()
	{
		gamePads.GetComponent<Animator>().enabled = true;
	}
	
	public void LoadVRLanguageModeStart()	
	{
		Application.LoadLevel("VR_LanguageMode");
	}
	/// <summary>
	/// Updates the counters as text such as "3/5" while the game or the summary is shown.
	/// </summary>
	public void OnGUI()
	{
		if (theGame.activeSelf) 
		{
			roundsText.text = round + "/5";
		}
		if (summeryScreen.activeSelf) 
		{
			correctWordsText.text = correctWords + "/5" ;
			currentLevelText.text = "Level: " + (currentLevel).ToString();
		}
	}
	
	/// <summary>
	/// One answer item: its name comes from the JSON, and its sprite and clip are assigned by
	/// index.
	/// </summary>
	[System.Serializable]
	public class WordToSprite //return value for the TakenSprites structure
	{
		public string itemName; //Sprite Name
		public Sprite sprite;  //Sprite Itself
		public AudioClip sound;
	}
	
}
