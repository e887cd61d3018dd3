/*
 * Runs a five-round picture quiz for one level: each round shows a word from the selected
 * language's XML with four pictures, and counts the player's correct picks. Selectlevel sets
 * currentLevel and CallGameFunctions serves the first round. Each pick goes through a
 * CheckForCorrection method, which scores it and schedules either the next round or, after round
 * five, the summary screen. Update polls every frame which menu object is active, and from that
 * drives the summary animations, resets star scales, shows or hides the pads and routes the Escape
 * key. The summary shows stars from correctWords, stores unlocks and best stars in PlayerPrefs,
 * and reshuffles each level's word order for the next play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml.Linq;
using System.Linq;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Lanvano.ExplorationGame
{
   public class GameManager : MonoBehaviour
   {
      // game text fields
      public Text wordTextField;

      public Text roundsText;
      public Text correctWordsText;
      public Text currentLevelText;

      // the 4 in game buttons
      public Button highlightedButton0;

      public Button highlightedButton1;
      public Button highlightedButton2;
      public Button highlightedButton3;

      // images use to highlight correct word
      public Image correctionImage0;

      public Image correctionImage1;
      public Image correctionImage2;
      public Image correctionImage3;

      // the 4 images gameobjects used for aniamtion in the game
      public RectTransform gameImage0;

      public RectTransform gameImage1;
      public RectTransform gameImage2;
      public RectTransform gameImage3;

      // game menus
      public GameObject mainMenu;

      public GameObject levelSelectMenu;
      public GameObject theGame;
      public GameObject summeryScreen;

      // game background, used for animations
      public RectTransform background;

      public RectTransform backgroundDefaultPos;

      // language panel
      public GameObject languagePanel;

      public RectTransform languageHolder;

      // game pads
      private RectTransform gamePadsRectTransform;

      public GameObject gamePads;

      // animation buttons
      public Button continueSummmeryButton;

      public Button levelSelectButton;
      public Button levelMenuBackButton;
      public Button languageButtonOnOff;

      // game sounds and xml buttons
      public GameObject muteButton;

      public Image muteButtonImage;
      public Sprite muteButtonON;
      public Sprite muteButtonOFF;

      // animators
      public Animator _animatorPads;

      public Animator _animatorLanguage;

      // xml 
      public int worlds = 1; // can set in the inspector
      public int levels = 10; // can set in the inspecotr

      /// <summary>
      /// Links an item name to its picture and spoken clip. itemName is compared with the name
      /// attribute of the word's Item child, and that comparison decides whether a picture is right
      /// or wrong. Serializable lets the inspector edit arrays of it.
      /// </summary>
      [System.Serializable]
      public class WordToSprite
      {
         public string itemName;
         public Sprite sprite;
         public AudioClip sound;
      }

      /// <summary>
      /// The Items element for the current round. Its Value is the text shown in wordTextField, and
      /// the name attribute of its Item child is the key every answer comparison in this class
      /// uses.
      /// </summary>
      public XElement generateWord;
      /// <summary>
      /// Replaced on every LoadRandomWord call by a fresh parse of the selected language's file.
      /// </summary>
      public XDocument rootWords;

      public TextAsset englishXMLFile;
      public TextAsset chineseXMLFile;
      public TextAsset germanXMLFile;
      public TextAsset spanishXMLFile;
      public TextAsset frenchXMLFile;
      public TextAsset russianXMLFile;

      /// <summary>
      /// The four picture slots of a round; slot i shows takenSprites[i]. GenerateImages checks
      /// slots 0 to 3 pairwise, so it expects exactly four.
      /// </summary>
      public Image[] img;
      /// <summary>
      /// Pool of candidate entries. It must hold at least img.Length distinct entries and include
      /// one named like the current word, or GenerateImages keeps drawing forever.
      /// </summary>
      public WordToSprite[] usedImages;
      /// <summary>
      /// Parallel to img: the entry behind each slot, rebuilt on every GenerateImages call and read
      /// by slot number in the check and feedback methods.
      /// </summary>
      public WordToSprite[] takenSprites;

      /// <summary>
      /// Each level's five Items indices, level N using 5(N-1) to 5(N-1)+4. WordShuffler permutes
      /// them in place and LoadRandomWord reads them at position countWords, so a level asks each
      /// of its five words once, in a random order.
      /// </summary>
      private int[] randomWords1 = {0, 1, 2, 3, 4}; // fruits
      private int[] randomWords2 = {5, 6, 7, 8, 9}; // sports
      private int[] randomWords3 = {10, 11, 12, 13, 14}; // animals
      private int[] randomWords4 = {15, 16, 17, 18, 19}; // colours
      private int[] randomWords5 = {20, 21, 22, 23, 24}; // countries
      private int[] randomWords6 = {25, 26, 27, 28, 29}; // transportation
      private int[] randomWords7 = {30, 31, 32, 33, 34}; // nouns
      private int[] randomWords8 = {35, 36, 37, 38, 39}; // verbs
      private int[] randomWords9 = {40, 41, 42, 43, 44}; // function words
      private int[] randomWords10 = {45, 46, 47, 48, 49}; // misc

      // Start level
      public int currentLevel;

      private int replayLevel;

      // used for unlockin levels
      private int worldIndex;
      private int levelIndex;
      /// <summary>
      /// Set when a level's fifth round ends and cleared by ResetSettings.
      /// </summary>
      public bool isLevelComplete;

      // round countter
      public int round;

      // words per round counter
      public int countWords;

      // keep track of correct words
      public int correctWords;

      // animation for correcting words
      public Sprite correctSprite;

      public Sprite wrongSprite;

      // after correction animation
      public GameObject correctParticleSystem;

      // summery screen particle system
      public GameObject summeryScreenStarsParticleSystem;
      public ParticleSystem shineParticle;

      /// <summary>
      /// Its startLifetime plus 0.75 seconds is how long the summary waits before
      /// SummeryScreenEffects enables the buttons and brings the panel back.
      /// </summary>
      public ParticleSystem summeryStarPartSystem;

      /// <summary>
      /// Only the latest spawn from CorrectParticle is kept here, so KillShineParticle can hide
      /// just that one.
      /// </summary>
      private GameObject newParticles;
      /// <summary>
      /// Delay before the next round or the summary. WaitToPlayGamePadAnimation waits this minus
      /// 0.5, so the default of 0.5 gives it a zero wait.
      /// </summary>
      public float timeBetweenRounds = 0.5f;
      public float particleDestroyTime = 1.3f;
      public float summeryStarsParticleDestroyTime = 1f;
      /// <summary>
      /// Gap between successive star bursts in PlaySummeryParticles.
      /// </summary>
      public float particleAfterTime;
      /// <summary>
      /// One-shot latch for the summary star bursts. WaitSecondsAfter5Round sets it, and so does a
      /// correct pick through CorrectParticle. The first burst from PlaySummeryParticles clears it,
      /// so the copies started every frame spawn the bursts only once.
      /// </summary>
      public bool playParticle = false;

      // screen ending fader
      public Image fadeScreen;

      // summery screen stars
      public RectTransform summeryStar0;

      public RectTransform summeryStar1;
      public RectTransform summeryStar2;
      public RectTransform summeryStar3;

      // summery star particle effect
      public GameObject star1Effect;
      public GameObject star2Effect;
      public GameObject star3Effect;

      // particle position
      public RectTransform particlePos;

      // summery star scaling
      public float starScaleFactor = 1f;

      /// <summary>
      /// Target scales for the summary star Lerps. Start captures the scene values,
      /// AnimateSummeryStars sets them to starScaleFactor on each axis, and ResetStarScale zeroes
      /// them.
      /// </summary>
      private Vector3 star1Scale;
      private Vector3 star2Scale;
      private Vector3 star3Scale;

      private Vector3 starScaleReset = new Vector3(0f, 0f, 0f);
      /// <summary>
      /// Lerp rate. Each frame a star closes deltaTime times this of its remaining gap, e.g. (1/60)
      /// × 2 ≈ 3.3% at 60 fps.
      /// </summary>
      public float summeryStarSpeed = 2f;
      /// <summary>
      /// Gate for AnimateSummeryStars. Update sets it true while the summary is visible and false
      /// in the game and in level select.
      /// </summary>
      public bool canScale;

      // summery screen
      public RectTransform summeryScreenRect;

      /// <summary>
      /// Where SummeryScreenEffects moves the shaken panel back to; backgroundDefaultPos does the
      /// same for the background.
      /// </summary>
      public RectTransform summeryScreenRectDefaultPos;

      //summery screen camera shake
      private float duration;

      private float magnitude;
      /// <summary>
      /// Seconds of shake left. AnimateSummeryScreen jitters while this is zero or more and
      /// subtracts deltaTime each frame.
      /// </summary>
      private float shakeTimer;
      /// <summary>
      /// Radius of the random offset added each shaking frame.
      /// </summary>
      private float shakeAmount;
      /// <summary>
      /// Allows one shake and one SummeryScreenEffects start per summary. AnimateSummeryScreen
      /// clears it after use, and the round coroutines set it again.
      /// </summary>
      public bool canShake = true;

      // summery screen next button
      public Button summeryScreenButtonReplay;

      public Button summeryScreenButtonBack;

      // game sound effects
      public AudioClip[] sounds;

      public AudioClip correctSound;
      public AudioClip wrongSound;
      public AudioClip starEffectSound;

      /// <summary>
      /// PlaySummerySounds plays the star sound only while this is true and then clears it, so the
      /// sound plays once each time the flag is set.
      /// </summary>
      public bool hasPlayedSoundEffect;
      /// <summary>
      /// Mute state flipped by ToggleSound; true means full volume.
      /// </summary>
      public bool soundToggle = true;

      public AudioSource audioSource;

      // language strings
      public static string us = "English";

      public static string zh = "Chinese";
      public static string de = "German";
      public static string es = "Spanish";
      public static string fr = "French";
      public static string rus = "Russian";

      // Use this for initialization
      private void Start()
      {
         // The stars' scene scales become the first Lerp targets; the game and level select
         // screens zero them every frame afterwards.
         star1Scale = summeryStar1.transform.localScale;
         star2Scale = summeryStar2.transform.localScale;
         star3Scale = summeryStar3.transform.localScale;

         // Cached because Update repositions the pads every frame while they are hidden; the as
         // cast yields null if the pads carry a plain Transform.
         gamePadsRectTransform = gamePads.transform as RectTransform;

         audioSource = GetComponent<AudioSource>();

         // Shuffling here makes even the first play random; each later play is reshuffled at the
         // end of the level before it.
         WordShuffler();
         correctWords = 0;
      }

      // Update is called once per frame
      private void Update()
      {
         if (summeryScreen.activeSelf)
         {
            // With fewer than three correct words canShake is cleared before AnimateSummeryScreen
            // runs. So there is no shake and no SummeryScreenEffects start, and the <=3 check
            // there enables the buttons at once instead.
            canScale = true;
            if (correctWords < 3)
            {
               canShake = false;
            }

            AnimateSummeryScreen();

            // These coroutines start anew every frame the summary is shown. AnimateSummeryStars
            // relies on that to take one Lerp step per frame, while the playParticle and
            // hasPlayedSoundEffect flags keep the bursts and the sound from repeating.
            StartCoroutine(PlaySummerySounds());
            StartCoroutine(AnimateSummeryStars());
         }

         // In level select the stars are held at zero, so the next summary grows them from
         // nothing. A disabled language button is re-enabled about 0.1 s later by a coroutine
         // started on each frame it stays off.
         if (levelSelectMenu.activeSelf)
         {
            ResetStarScale();
            canScale = false;
            if (!languageButtonOnOff.enabled)
            {
               StartCoroutine(WaitLanguageAnimationEnd());
            }
         }

         // Every game frame undoes the summary state: stars zeroed, star effects hidden and
         // summary buttons disabled, so they stay off until the next summary turns them on.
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

         if (!theGame.activeSelf)
         {
            gamePads.SetActive(false);
         }

         // keyboard back button for android
         if (mainMenu.activeSelf && Input.GetKeyDown(KeyCode.Escape))
         {
            // Escape quits only from the main menu; on every other screen it goes to that screen's
            // back or continue button.
            Application.Quit();
         }

         // Back to the main menu
         if (levelSelectMenu.activeSelf && Input.GetKeyDown(KeyCode.Escape))
         {
            fadeScreen.GetComponent<Image>().enabled = false;
            levelMenuBackButton.onClick.Invoke();
         }

         // onClick.Invoke would call the listeners even while the button is disabled, so Escape is
         // ignored during the pause between rounds, when levelSelectButton is off.
         if (theGame.activeSelf && Input.GetKeyDown(KeyCode.Escape) && levelSelectButton.enabled)
         {
            levelSelectButton.onClick.Invoke();
            KillShineParticle();
         }

         // Like the game's Escape path, this one is ignored while its button is disabled.
         if (summeryScreen.activeSelf && Input.GetKeyDown(KeyCode.Escape) && continueSummmeryButton.enabled)
         {
            continueSummmeryButton.onClick.Invoke();
         }

         if (!gamePads.activeSelf)
         {
            // Hidden pads are put each frame at a fixed local position far to the left, so that is
            // where they are when the game shows them again.
            gamePadsRectTransform.localPosition = new Vector2(-2500, -441);
         }
      }

      private IEnumerator BackToLevelSelect()
      {
         yield return new WaitForSeconds(1.0f);
      }

      /// <summary>
      /// Shakes the summary panel while shakeTimer lasts and picks the shake length from
      /// correctWords once per summary. It also decides when the Replay and Back buttons turn on.
      /// </summary>
      private void AnimateSummeryScreen()
      {
         if (shakeTimer >= 0f && summeryScreen.activeSelf)
         {
            // Each frame adds a fresh random offset, within a circle of radius shakeAmount, to the
            // panel's current position, so the panel drifts as the offsets add up.
            // SummeryScreenEffects later moves it back to its default position.
            Vector2 shakePos = UnityEngine.Random.insideUnitCircle * shakeAmount;

            summeryScreenRect.transform.position = new Vector3(
               summeryScreenRect.transform.position.x + shakePos.x,
               summeryScreenRect.transform.position.y + shakePos.y, summeryScreen.transform.position.z);

            // The background is set to the summary object's position plus only the vertical part
            // of the offset, so it bobs up and down without drifting sideways.
            background.transform.position = new Vector3(summeryScreen.transform.position.x,
               summeryScreen.transform.position.y + shakePos.y,
               summeryScreen.transform.position.z);
            shakeTimer -= Time.deltaTime;
         }

         // Shake length grows with the score: 3 correct shakes for 0.45 s, 4 for 0.75 s and 5 for
         // 1.5 s, all with radius 0.02.
         if (canShake)
         {
            if (correctWords == 3)
            {
               ShakeCamera(0.02f, 0.45f);
               canShake = false;
            }

            if (correctWords == 4)
            {
               ShakeCamera(0.02f, 0.75f);
               canShake = false;
            }

            if (correctWords == 5)
            {
               ShakeCamera(0.02f, 1.5f);
               canShake = false;
            }

            // Started only once per summary, because canShake is false by the next frame. With 4
            // or 5 correct words, this delayed start is the only place the buttons get enabled.
            StartCoroutine(SummeryScreenEffects(summeryStarPartSystem.startLifetime + 0.75f));
         }

         // Scores of three or fewer enable the buttons at once; only four- and five-word summaries
         // hold them back until the effects finish.
         if (correctWords <= 3)
         {
            summeryScreenButtonReplay.enabled = true;
            summeryScreenButtonBack.enabled = true;
         }
      }

      /// <summary>
      /// Spawns one burst per earned star at that star's position, spaced by particleAfterTime.
      /// playParticle is read only when a branch starts and the first spawn clears it. So copies
      /// started on later frames skip, while this copy still finishes its remaining stars.
      /// </summary>
      private IEnumerator PlaySummeryParticles()
      {
         if (correctWords == 3 && playParticle)
         {
            CorrectParticle(summeryScreenStarsParticleSystem, summeryStar1, summeryStarsParticleDestroyTime, false);
         }

         if (correctWords == 4 && playParticle)
         {
            CorrectParticle(summeryScreenStarsParticleSystem, summeryStar1, summeryStarsParticleDestroyTime, false);
            yield return new WaitForSeconds(particleAfterTime);
            CorrectParticle(summeryScreenStarsParticleSystem, summeryStar2, summeryStarsParticleDestroyTime, false);
         }

         if (correctWords == 5 && playParticle)
         {
            CorrectParticle(summeryScreenStarsParticleSystem, summeryStar1, summeryStarsParticleDestroyTime, false);
            yield return new WaitForSeconds(particleAfterTime);
            CorrectParticle(summeryScreenStarsParticleSystem, summeryStar2, summeryStarsParticleDestroyTime, false);
            yield return new WaitForSeconds(particleAfterTime);
            CorrectParticle(summeryScreenStarsParticleSystem, summeryStar3, summeryStarsParticleDestroyTime, false);
         }
      }

      /// <summary>
      /// Re-parses the selected language's XML for every word. Only English, Chinese and Russian
      /// load clips here; the other languages' words have none. A currentLevel outside 1 to 10
      /// leaves generateWord and countWords unchanged.
      /// </summary>
      public void LoadRandomWord()
      {
         for (int i = 0; i < usedImages.Length; i++)
         {
            usedImages[i].sound = null;
         }

         // The language tests are separate ifs on ChangeLanguage.language; a value that matches
         // none of them leaves rootWords as it was.
         if (ChangeLanguage.language == us)
         {
            LoadEnglishSounds();
            rootWords = XDocument.Parse(englishXMLFile.text);
         }

         if (ChangeLanguage.language == zh)
         {
            LoadChineseSounds();
            rootWords = XDocument.Parse(chineseXMLFile.text);
         }

         if (ChangeLanguage.language == de)
         {
            rootWords = XDocument.Parse(germanXMLFile.text);
         }

         if (ChangeLanguage.language == es)
         {
            rootWords = XDocument.Parse(spanishXMLFile.text);
         }

         if (ChangeLanguage.language == fr)
         {
            rootWords = XDocument.Parse(frenchXMLFile.text);
         }

         if (ChangeLanguage.language == rus)
         {
            LoadRussianSounds();
            rootWords = XDocument.Parse(russianXMLFile.text);
         }

         // countWords selects the position in the level's shuffled array and then advances, so it
         // must be below 5 here. E.g. level 2 with randomWords2 shuffled to {7, 5, 9, 6, 8} and
         // countWords 1 takes Items element 5 and leaves countWords at 2.
         if (currentLevel == 1)
         {
            // Descendants lists the Items elements under the ItemHolder root in document order,
            // and ElementAt counts from 0, so index 12 means the thirteenth Items element.
            generateWord = rootWords.Elements("ItemHolder").Descendants("Items").ElementAt(randomWords1[countWords]);
            countWords++;
            wordTextField.text = generateWord.Value;
         }
         else if (currentLevel == 2)
         {
            generateWord = rootWords.Elements("ItemHolder").Descendants("Items").ElementAt(randomWords2[countWords]);

            countWords++;
            wordTextField.text = generateWord.Value;
         }
         else if (currentLevel == 3)
         {
            generateWord = rootWords.Elements("ItemHolder").Descendants("Items").ElementAt(randomWords3[countWords]);

            countWords++;
            wordTextField.text = generateWord.Value;
         }
         else if (currentLevel == 4)
         {
            generateWord = rootWords.Elements("ItemHolder").Descendants("Items").ElementAt(randomWords4[countWords]);
            countWords++;
            wordTextField.text = generateWord.Value;
         }
         else if (currentLevel == 5)
         {
            generateWord = rootWords.Elements("ItemHolder").Descendants("Items").ElementAt(randomWords5[countWords]);
            countWords++;

            wordTextField.text = generateWord.Value;
         }
         else if (currentLevel == 6)
         {
            generateWord = rootWords.Elements("ItemHolder").Descendants("Items").ElementAt(randomWords6[countWords]);

            countWords++;
            wordTextField.text = generateWord.Value;
         }
         else if (currentLevel == 7)
         {
            generateWord = rootWords.Elements("ItemHolder").Descendants("Items").ElementAt(randomWords7[countWords]);

            countWords++;
            wordTextField.text = generateWord.Value;
         }
         else if (currentLevel == 8)
         {
            generateWord = rootWords.Elements("ItemHolder").Descendants("Items").ElementAt(randomWords8[countWords]);

            countWords++;
            wordTextField.text = generateWord.Value;
         }
         else if (currentLevel == 9)
         {
            generateWord = rootWords.Elements("ItemHolder").Descendants("Items").ElementAt(randomWords9[countWords]);

            countWords++;
            wordTextField.text = generateWord.Value;
         }
         else if (currentLevel == 10)
         {
            generateWord = rootWords.Elements("ItemHolder").Descendants("Items").ElementAt(randomWords10[countWords]);

            countWords++;
            wordTextField.text = generateWord.Value;
         }
      }

      /// <summary>
      /// Fills the four slots with distinct entries, then forces slot correctImage to an entry
      /// named like the word, then redraws slots that share a name.
      /// </summary>
      public void GenerateImages()
      {
         // imageIndex is drawn once before the loop. takenSprites starts all null, so slot 0
         // always keeps this first draw, while each later slot redraws until it gets an entry not
         // yet taken.
         int imageIndex = Random.Range(0, usedImages.Length);
         int correctImage = Random.Range(0, img.Length);

         takenSprites = new WordToSprite[img.Length];

         for (int i = 0; i < img.Length; i++)
         {
            while (ArrayItemContain(takenSprites, usedImages[imageIndex]))
            {
               imageIndex = Random.Range(0, usedImages.Length);
            }

            takenSprites[i] = usedImages[imageIndex];
            img[i].sprite = usedImages[imageIndex].sprite;
         }

         // The correct slot is redrawn from the whole pool until its name matches the word's name
         // attribute; with 20 entries and one match, each draw succeeds with chance 1/20. The
         // match can repeat an entry already in another slot, which the pair checks below deal
         // with.
         while (generateWord.Element("Item").Attribute("name").Value != takenSprites[correctImage].itemName)
         {
            imageIndex = Random.Range(0, usedImages.Length);
            takenSprites[correctImage] = usedImages[imageIndex];
            img[correctImage].sprite = usedImages[imageIndex].sprite;
         }

         // 0 - 1
         if (takenSprites[0].itemName == takenSprites[1].itemName)
         {
            // Slots 0 and 1 share a name, so slot 0 is redrawn from entries not in takenSprites.
            // Each later pair check does the same to the lower slot of its pair, and these checks
            // compare names rather than references.
            imageIndex = Random.Range(0, usedImages.Length);
            while (ArrayItemContain(takenSprites, usedImages[imageIndex]))
            {
               imageIndex = Random.Range(0, usedImages.Length);
            }

            takenSprites[0] = usedImages[imageIndex];
            img[0].sprite = usedImages[imageIndex].sprite;
         }

         // 0 - 2
         if (takenSprites[0].itemName == takenSprites[2].itemName)
         {
            imageIndex = Random.Range(0, usedImages.Length);
            while (ArrayItemContain(takenSprites, usedImages[imageIndex]))
            {
               imageIndex = Random.Range(0, usedImages.Length);
            }

            takenSprites[0] = usedImages[imageIndex];
            img[0].sprite = usedImages[imageIndex].sprite;
         }

         // 0 - 3
         if (takenSprites[0].itemName == takenSprites[3].itemName)
         {
            imageIndex = Random.Range(0, usedImages.Length);
            while (ArrayItemContain(takenSprites, usedImages[imageIndex]))
            {
               imageIndex = Random.Range(0, usedImages.Length);
            }

            takenSprites[0] = usedImages[imageIndex];
            img[0].sprite = usedImages[imageIndex].sprite;
         }

         // 1 - 2
         if (takenSprites[1].itemName == takenSprites[2].itemName)
         {
            imageIndex = Random.Range(0, usedImages.Length);
            while (ArrayItemContain(takenSprites, usedImages[imageIndex]))
            {
               imageIndex = Random.Range(0, usedImages.Length);
            }

            takenSprites[1] = usedImages[imageIndex];
            img[1].sprite = usedImages[imageIndex].sprite;
         }

         // 1 - 3
         if (takenSprites[1].itemName == takenSprites[3].itemName)
         {
            imageIndex = Random.Range(0, usedImages.Length);
            while (ArrayItemContain(takenSprites, usedImages[imageIndex]))
            {
               imageIndex = Random.Range(0, usedImages.Length);
            }

            takenSprites[1] = usedImages[imageIndex];
            img[1].sprite = usedImages[imageIndex].sprite;
         }

         // 2 - 3
         if (takenSprites[2].itemName == takenSprites[3].itemName)
         {
            imageIndex = Random.Range(0, usedImages.Length);
            while (ArrayItemContain(takenSprites, usedImages[imageIndex]))
            {
               imageIndex = Random.Range(0, usedImages.Length);
            }

            takenSprites[2] = usedImages[imageIndex];
            img[2].sprite = usedImages[imageIndex].sprite;
         }
      }
      
      /// <summary>
      /// Reference test: true only if words holds this very instance, so null slots and distinct
      /// entries with the same itemName don't count.
      /// </summary>
      private bool ArrayItemContain(WordToSprite[] words, WordToSprite other)
      {
         for (int i = 0; i < words.Length; i++)
         {
            if (words[i] == other)
            {
               return true;
            }
         }

         return false;
      }

      /// <summary>
      /// Saves progress for the finished level under the current language: an unlock flag for the
      /// next level and the best star count for this one.
      /// </summary>
      public void UnlockLevels(int stars)
      {
         for (int i = 0; i < LockLevel.worlds; i++)
         {
            // k runs from 1 to LockLevel.levels - 1, so a currentLevel equal to LockLevel.levels
            // matches nothing and writes no key. The currentLevel test ignores i, so every world
            // index gets the same keys.
            for (int k = 1; k < LockLevel.levels; k++)
            {
               if (ChangeLanguage.language == us)
               {
                  if (currentLevel == k)
                  {
                     worldIndex = i + 1;
                     levelIndex = k + 1;

                     // save data stuff
                     PlayerPrefs.SetInt("level" + worldIndex + ":" + levelIndex + "us", 1);

                     // The unlock flag above is written whatever the score, even 0.
                     // PlayerPrefs.GetInt returns 0 for a missing key, so a 0-star result stores
                     // nothing here and a lower score never replaces a higher one. E.g. English,
                     // one world, currentLevel 4, stars 2: level1:5us becomes 1, and
                     // level1:4starsUs becomes 2 if it was below 2.
                     if (PlayerPrefs.GetInt("level" + worldIndex + ":" + k + "starsUs") < stars)
                     {
                        PlayerPrefs.SetInt("level" + worldIndex + ":" + k + "starsUs", stars);
                     }
                  }
               }

               if (ChangeLanguage.language == zh)
               {
                  if (currentLevel == k)
                  {
                     worldIndex = i + 1;
                     levelIndex = k + 1;

                     // save data stuff
                     PlayerPrefs.SetInt("level" + worldIndex + ":" + levelIndex + "zh", 1);

                     if (PlayerPrefs.GetInt("level" + worldIndex + ":" + k + "starsZh") < stars)
                     {
                        PlayerPrefs.SetInt("level" + worldIndex + ":" + k + "starsZh", stars);
                     }
                  }
               }

               if (ChangeLanguage.language == de)
               {
                  if (currentLevel == k)
                  {
                     worldIndex = i + 1;
                     levelIndex = k + 1;

                     // save data stuff
                     PlayerPrefs.SetInt("level" + worldIndex + ":" + levelIndex + "de", 1);

                     if (PlayerPrefs.GetInt("level" + worldIndex + ":" + k + "starsDe") < stars)
                     {
                        PlayerPrefs.SetInt("level" + worldIndex + ":" + k + "starsDe", stars);
                     }
                  }
               }

               if (ChangeLanguage.language == es)
               {
                  if (currentLevel == k)
                  {
                     worldIndex = i + 1;
                     levelIndex = k + 1;

                     // save data stuff
                     PlayerPrefs.SetInt("level" + worldIndex + ":" + levelIndex + "es", 1);

                     if (PlayerPrefs.GetInt("level" + worldIndex + ":" + k + "starsEs") < stars)
                     {
                        PlayerPrefs.SetInt("level" + worldIndex + ":" + k + "starsEs", stars);
                     }
                  }
               }

               if (ChangeLanguage.language == fr)
               {
                  if (currentLevel == k)
                  {
                     worldIndex = i + 1;
                     levelIndex = k + 1;

                     // save data stuff
                     PlayerPrefs.SetInt("level" + worldIndex + ":" + levelIndex + "fr", 1);

                     if (PlayerPrefs.GetInt("level" + worldIndex + ":" + k + "starsFr") < stars)
                     {
                        PlayerPrefs.SetInt("level" + worldIndex + ":" + k + "starsFr", stars);
                     }
                  }
               }

               if (ChangeLanguage.language == rus)
               {
                  if (currentLevel == k)
                  {
                     worldIndex = i + 1;
                     levelIndex = k + 1;

                     // save data stuff
                     PlayerPrefs.SetInt("level" + worldIndex + ":" + levelIndex + "rus", 1);

                     if (PlayerPrefs.GetInt("level" + worldIndex + ":" + k + "starsRus") < stars)
                     {
                        PlayerPrefs.SetInt("level" + worldIndex + ":" + k + "starsRus", stars);
                     }
                  }
               }
            }
         }
      }

      //Fisher-Yates shuffle
      private int[] ArrayShuffleWords(int[] array)
      {
         // i counts down from the length to 1. Random.Range with int bounds excludes the upper
         // bound, so k is 0 to i-1 and element i-1 swaps with itself or an earlier slot. Five
         // items take five swaps.
         for (int i = array.Length; i > 0; i--)
         {
            var k = Random.Range(0, i);
            var tmp = array[k];
            array[k] = array[i - 1];
            array[i - 1] = tmp;
         }

         // The array is permuted in place and the same reference is returned, so callers can
         // ignore the result.
         return array;
      }

      /// <summary>
      /// Reorders each level's five indices so the next play of any level asks its words in a new
      /// order.
      /// </summary>
      public void WordShuffler()
      {
         ArrayShuffleWords(randomWords1); // fruits
         ArrayShuffleWords(randomWords2); // sports
         ArrayShuffleWords(randomWords3); // animals
         ArrayShuffleWords(randomWords4); // colours 
         ArrayShuffleWords(randomWords5); // countries 
         ArrayShuffleWords(randomWords6); // transportation
         ArrayShuffleWords(randomWords7); // nouns 
         ArrayShuffleWords(randomWords8); // verbs 
         ArrayShuffleWords(randomWords9); // function words 
         ArrayShuffleWords(randomWords10); // misc 
      }

      /// <summary>
      /// After the wait, enables the summary buttons. It then moves the panel and background one
      /// MoveTowards step a frame, of at most Time.deltaTime units, until both are back at their
      /// default positions.
      /// </summary>
      private IEnumerator SummeryScreenEffects(float waitDuration)
      {
         yield return new WaitForSeconds(waitDuration);
         summeryScreenButtonReplay.enabled = true;
         summeryScreenButtonBack.enabled = true;

         while (summeryScreenRect.transform.position != summeryScreenRectDefaultPos.transform.position
            || background.transform.position != backgroundDefaultPos.transform.position)
         {
            summeryScreenRect.transform.position = Vector3.MoveTowards(summeryScreenRect.transform.position,
               summeryScreenRectDefaultPos.transform.position, 1.0f * Time.deltaTime);

            background.transform.position = Vector3.MoveTowards(background.transform.position,
               backgroundDefaultPos.transform.position, 1.0f * Time.deltaTime);
            yield return null;
         }
      }

      // time between rounds
      private IEnumerator WaitSecondsGenerateLevel()
      {
         // Runs after a pick in rounds 1 to 4. The next word has to load before GenerateImages,
         // which matches pictures against generateWord.
         yield return new WaitForSeconds(timeBetweenRounds);
         round++;
         LoadRandomWord();
         GenerateImages();
         // The buttons come back only here, undoing the disable done by the CheckForCorrection
         // method when the pick was made.
         GameButtonSetActiveTrue();
         ButtonScaleNormal();
         CorrectImagesSetActiveFalse();

         // for camera shake
         canShake = true;

         highlightedButton0.image.color = Color.white;
         highlightedButton1.image.color = Color.white;
         highlightedButton2.image.color = Color.white;
         highlightedButton3.image.color = Color.white;

         // The pads' animation is triggered only while the game screen is still shown.
         if (theGame.activeSelf)
         {
            _animatorPads.SetTrigger("playPads");
         }
      }

      // time between rounds 5 (you have to calculate if the computed correct image is highlighted first before you can display the next round)
      private IEnumerator WaitSecondsAfter5Round()
      {
         // Ends a level after the fifth pick. correctWords is left as it is, because the summary
         // display, its stars and UnlockLevels all read it.
         yield return new WaitForSeconds(timeBetweenRounds);
         ButtonScaleNormal();
         GameButtonSetActiveTrue();
         CorrectImagesSetActiveFalse();
         theGame.gameObject.SetActive(false);
         muteButton.gameObject.SetActive(false);
         // Showing the summary makes Update's summary branch start the shake, star and sound
         // effects on the following frames.
         summeryScreen.GetComponent<EnableDisableMenus>().Enable();

         isLevelComplete = true;


         // Stars follow the score: under 3 shows only summeryStar0 and saves 0, 3 shows one star
         // and saves 1, 4 shows two and saves 2, 5 shows three and saves 3.
         if (correctWords < 3)
         {
            summeryStar1.GetComponent<Image>().enabled = false;
            summeryStar2.GetComponent<Image>().enabled = false;
            summeryStar3.GetComponent<Image>().enabled = false;
            summeryStar0.GetComponent<Image>().enabled = true;

            UnlockLevels(0);
         }

         else if (correctWords == 3)
         {
            summeryStar0.GetComponent<Image>().enabled = false;
            summeryStar2.GetComponent<Image>().enabled = false;
            summeryStar3.GetComponent<Image>().enabled = false;
            summeryStar1.GetComponent<Image>().enabled = true;

            UnlockLevels(1);
         }

         else if (correctWords == 4)
         {
            summeryStar0.GetComponent<Image>().enabled = false;
            summeryStar3.GetComponent<Image>().enabled = false;
            summeryStar1.GetComponent<Image>().enabled = true;
            summeryStar2.GetComponent<Image>().enabled = true;

            UnlockLevels(2);
         }

         else if (correctWords == 5)
         {
            summeryStar0.GetComponent<Image>().enabled = false;
            summeryStar1.GetComponent<Image>().enabled = true;
            summeryStar2.GetComponent<Image>().enabled = true;
            summeryStar3.GetComponent<Image>().enabled = true;

            UnlockLevels(3);
         }

         // countWords, playParticle, canShake and the word order are reset here for a replay;
         // round and correctWords are reset later by CallGameFunctions or ResetSettings.
         countWords = 0;

         playParticle = true;

         canShake = true;

         WordShuffler();
      }

      // External call method for GameManager.cs
      public void CallGameFunctions()
      {
         // Starts a level at currentLevel. round is 1 because the LoadRandomWord call below serves
         // the first word; WaitSecondsGenerateLevel raises round before serving each later word.
         countWords = 0;
         correctWords = 0;
         round = 1;

         // Clears the score text; OnGUI writes it again while the summary is visible.
         correctWordsText.text = string.Empty;
         // the game functions only initialised when the game starts up
         LoadRandomWord();
         GenerateImages();

         // for camera shake
         canShake = true;

         highlightedButton0.image.color = Color.white;
         highlightedButton1.image.color = Color.white;
         highlightedButton2.image.color = Color.white;
         highlightedButton3.image.color = Color.white;
      }

      /// <summary>
      /// Ticks every slot whose entry name matches the word, so a wrong pick still reveals the
      /// right picture. If two slots share that name, both are ticked.
      /// </summary>
      private void HighlitedCorrectWord()
      {
         if (generateWord.Value != null)
         {
            if (generateWord.Element("Item").Attribute("name").Value ==
                takenSprites[0].itemName)
            {
               correctionImage0.GetComponent<Image>().enabled = true;
               correctionImage0.sprite = correctSprite;
            }

            if (generateWord.Element("Item").Attribute("name").Value ==
                takenSprites[1].itemName)
            {
               correctionImage1.GetComponent<Image>().enabled = true;
               correctionImage1.sprite = correctSprite;
            }

            if (generateWord.Element("Item").Attribute("name").Value ==
                takenSprites[2].itemName)
            {
               correctionImage2.GetComponent<Image>().enabled = true;
               correctionImage2.sprite = correctSprite;
            }

            if (generateWord.Element("Item").Attribute("name").Value ==
                takenSprites[3].itemName)
            {
               correctionImage3.GetComponent<Image>().enabled = true;
               correctionImage3.sprite = correctSprite;
            }
         }
      }

      /// <summary>
      /// Spawns a copy of the prefab at the target's position and schedules its destruction after
      /// particlesDestroyTime seconds. It then sets playParticle to particleOn.
      /// </summary>
      private void CorrectParticle(GameObject particleSystem, RectTransform positionToSpawn,
         float particlesDestroyTime, bool particleOn)
      {
         newParticles = Instantiate(particleSystem, positionToSpawn.position, Quaternion.identity);
         Destroy(newParticles, particlesDestroyTime);
         playParticle = particleOn;
      }

      /// <summary>
      /// Triggers the pads' playPads animation 0.5 s before a round change started at the same
      /// moment, provided the game is still shown.
      /// </summary>
      private IEnumerator WaitToPlayGamePadAnimation()
      {
         yield return new WaitForSeconds(timeBetweenRounds - 0.5f);
         if (theGame.activeSelf)
         {
            _animatorPads.SetTrigger("playPads");
         }
      }

      public void LanguageAnimationOff()
      {
         languageButtonOnOff.enabled = false;
      }

      /// <summary>
      /// Pairs with LanguageAnimationOff. Update starts this on every frame the button stays
      /// disabled in level select, so the button turns back on about 0.1 s later.
      /// </summary>
      private IEnumerator WaitLanguageAnimationEnd()
      {
         yield return new WaitForSeconds(0.1f);
         languageButtonOnOff.enabled = true;
      }

      /// <summary>
      /// Immediate feedback for slot 0: a tick, the correct sound and a particle burst at the
      /// picture, or a cross and the wrong sound. It reads the same entries as CheckForCorrection0
      /// but changes no score.
      /// </summary>
      public void GameButtonTrueOrFalse0()
      {
         if (generateWord.Element("Item").Attribute("name").Value ==
             takenSprites[0].itemName)
         {
            correctionImage0.GetComponent<Image>().enabled = true;
            correctionImage0.sprite = correctSprite;
            audioSource.PlayOneShot(correctSound);
            // Passing true leaves playParticle set after the burst.
            CorrectParticle(correctParticleSystem, gameImage0, particleDestroyTime, true);
         }
         else if ((generateWord.Element("Item").Attribute("name").Value != takenSprites[0].itemName))
         {
            correctionImage0.GetComponent<Image>().enabled = true;
            correctionImage0.sprite = wrongSprite;
            audioSource.PlayOneShot(wrongSound);
         }

         StartCoroutine(WaitToPlayGamePadAnimation());
      }

      /// <summary>
      /// Slot-1 version of GameButtonTrueOrFalse0, with the burst at gameImage1.
      /// </summary>
      public void GameButtonTrueOrFalse1()
      {
         if (generateWord.Element("Item").Attribute("name").Value ==
             takenSprites[1].itemName)
         {
            correctionImage1.GetComponent<Image>().enabled = true;
            correctionImage1.sprite = correctSprite;
            audioSource.PlayOneShot(correctSound);
            CorrectParticle(correctParticleSystem, gameImage1, particleDestroyTime, true);
         }
         else if ((generateWord.Element("Item").Attribute("name").Value != takenSprites[1].itemName))
         {
            correctionImage1.GetComponent<Image>().enabled = true;
            correctionImage1.sprite = wrongSprite;
            audioSource.PlayOneShot(wrongSound);
         }

         StartCoroutine(WaitToPlayGamePadAnimation());
      }

      public void GameButtonTrueOrFalse2()
      {
         if (generateWord.Element("Item").Attribute("name").Value ==
             takenSprites[2].itemName)
         {
            correctionImage2.GetComponent<Image>().enabled = true;
            correctionImage2.sprite = correctSprite;
            audioSource.PlayOneShot(correctSound);
            CorrectParticle(correctParticleSystem, gameImage2, particleDestroyTime, true);
         }
         else if ((generateWord.Element("Item").Attribute("name").Value != takenSprites[2].itemName))
         {
            correctionImage2.GetComponent<Image>().enabled = true;
            correctionImage2.sprite = wrongSprite;
            audioSource.PlayOneShot(wrongSound);
         }

         StartCoroutine(WaitToPlayGamePadAnimation());
      }

      public void GameButtonTrueOrFalse3()
      {
         if (generateWord.Element("Item").Attribute("name").Value ==
             takenSprites[3].itemName)
         {
            correctionImage3.GetComponent<Image>().enabled = true;
            correctionImage3.sprite = correctSprite;
            audioSource.PlayOneShot(correctSound);
            CorrectParticle(correctParticleSystem, gameImage3, particleDestroyTime, true);
         }
         else if ((generateWord.Element("Item").Attribute("name").Value != takenSprites[3].itemName))
         {
            correctionImage3.GetComponent<Image>().enabled = true;
            correctionImage3.sprite = wrongSprite;
            audioSource.PlayOneShot(wrongSound);
         }

         StartCoroutine(WaitToPlayGamePadAnimation());
      }

      /// <summary>
      /// Counts a correct pick and schedules what follows: round 4 or lower leads to the next
      /// round, round 5 to the summary. A round above 5 does neither and counts nothing.
      /// </summary>
      private void RoundCheckAndCorrect()
      {
         if (round <= 4)
         {
            correctWords++;
            StartCoroutine(WaitSecondsGenerateLevel());
         }
         else if (round == 5)
         {
            correctWords++;
            StartCoroutine(WaitSecondsAfter5Round());
         }
      }

      /// <summary>
      /// Same routing as RoundCheckAndCorrect, without the point.
      /// </summary>
      private void RoundCheckAndINCorrect()
      {
         if (round <= 4)
         {
            StartCoroutine(WaitSecondsGenerateLevel());
         }
         else if (round == 5)
         {
            StartCoroutine(WaitSecondsAfter5Round());
         }
      }

      /// <summary>
      /// Handles a pick of slot 0: ticks the correct slot, scores the pick and schedules the next
      /// step. It then disables the four buttons and levelSelectButton until the scheduled
      /// coroutine turns them back on, so a second tap during the wait can't score twice.
      /// </summary>
      public void CheckForCorrection0()
      {
         HighlitedCorrectWord();

         string correctWord = generateWord.Element("Item").Attribute("name").Value;
         string pickedWord = takenSprites[0].itemName;

         if (correctWord == pickedWord)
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
      /// Slot-1 version of CheckForCorrection0.
      /// </summary>
      public void CheckForCorrection1()
      {
         HighlitedCorrectWord();

         string correctWord = generateWord.Element("Item").Attribute("name").Value;
         string pickedWord = takenSprites[1].itemName;

         if (correctWord == pickedWord)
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

         string correctWord = generateWord.Element("Item").Attribute("name").Value;
         string pickedWord = takenSprites[2].itemName;

         if (correctWord == pickedWord)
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

         string correctWord = generateWord.Element("Item").Attribute("name").Value;
         string pickedWord = takenSprites[3].itemName;

         if (correctWord == pickedWord)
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
      /// Loads every clip in the Sounds/PW1English resources folder and pairs them with usedImages
      /// by position, clip i going to entry i. More clips than entries throws an index error; fewer
      /// leaves the remaining entries without sound.
      /// </summary>
      private void LoadEnglishSounds()
      {
         sounds = Resources.LoadAll("Sounds/PW1English", typeof(AudioClip)).Cast<AudioClip>().ToArray();

         for (int i = 0; i < sounds.Length; i++)
         {
            usedImages[i].sound = sounds[i];
         }
      }

      /// <summary>
      /// Same positional pairing as LoadEnglishSounds, from Sounds/PW1Chinese.
      /// </summary>
      private void LoadChineseSounds()
      {
         sounds = Resources.LoadAll("Sounds/PW1Chinese", typeof(AudioClip)).Cast<AudioClip>().ToArray();

         for (int i = 0; i < sounds.Length; i++)
         {
            usedImages[i].sound = sounds[i];
         }
      }

      /// <summary>
      /// Same positional pairing as LoadEnglishSounds, from Sounds/PW1Russian.
      /// </summary>
      private void LoadRussianSounds()
      {
         sounds = Resources.LoadAll("Sounds/PW1Russian", typeof(AudioClip)).Cast<AudioClip>().ToArray();

         for (int i = 0; i < sounds.Length; i++)
         {
            usedImages[i].sound = sounds[i];
         }
      }

      /// <summary>
      /// Plays the clip of the entry named like the current word. Nothing starts while the source
      /// is already playing, so repeated calls don't restart the clip.
      /// </summary>
      public void SoundCheckAndPlay()
      {
         string correctWord = generateWord.Element("Item").Attribute("name").Value;

         for (int i = 0; i < usedImages.Length; i++)
         {
            if (correctWord == usedImages[i].itemName)
            {
               if (!audioSource.isPlaying)
               {
                  audioSource.clip = usedImages[i].sound;
                  audioSource.Play();
               }
            }
         }
      }

      public void ToggleSound()
      {
         soundToggle = !soundToggle;

         if (soundToggle)
         {
            audioSource.volume = 1.0f;
            muteButtonImage.overrideSprite = muteButtonON;
         }

         else
         {
            // Volume 0 also silences the PlayOneShot feedback and star sounds, because they play
            // through this same AudioSource.
            audioSource.volume = 0f;
            muteButtonImage.overrideSprite = muteButtonOFF;
            audioSource.Stop();
         }
      }

      /// <summary>
      /// Plays the star sound when star 1 has reached its target scale and the flag is set. Unity's
      /// Vector3 == is approximate, so a Lerp that only nears its target still passes. The 0.4 s
      /// wait comes last and delays nothing.
      /// </summary>
      private IEnumerator PlaySummerySounds()
      {
         if (summeryStar1.transform.localScale == star1Scale && hasPlayedSoundEffect == true)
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

      public void Replaylevel()
      {
         replayLevel = currentLevel;
      }

      /// <summary>
      /// Clears level state when leaving for the menus. round goes to 0 here, and CallGameFunctions
      /// sets it to 1 when a level starts; the mute button hidden at the summary is shown again.
      /// </summary>
      public void ResetSettings()
      {
         replayLevel = 0;
         currentLevel = 0;
         countWords = 0;
         round = 0;
         correctWords = 0;
         isLevelComplete = false;
         muteButton.SetActive(true);
      }

      private IEnumerator WaitAndResetSettings()
      {
         yield return new WaitForSeconds(1.0f);
         ResetSettings();
      }

      /// <summary>
      /// Zeroes both the Lerp targets and the stars' current scales, so the stars can't be seen and
      /// the next summary grows them from nothing. Update calls this every frame in the game and in
      /// level select.
      /// </summary>
      public void ResetStarScale()
      {
         star1Scale = Vector3.zero;
         star2Scale = Vector3.zero;
         star3Scale = Vector3.zero;

         summeryStar1.transform.localScale = Vector3.zero;
         summeryStar2.transform.localScale = Vector3.zero;
         summeryStar3.transform.localScale = Vector3.zero;
      }

      // Delayed call for levelMenuBackButton
      public void CallDelayedResetSettings()
      {
         StartCoroutine(WaitAndResetSettings());
      }

      // Button Scaling
      public void ButtonScaleUp(Button TheButton)
      {
         // Enlarges the given button by 13%; ButtonScaleNormal resets all four each round. The
         // Vector2 converts to a Vector3 with z set to 0.
         TheButton.image.rectTransform.localScale = new Vector2(1.13f, 1.13f);
      }

      private void ButtonScaleNormal()
      {
         highlightedButton0.image.rectTransform.localScale = new Vector2(1.0f, 1.0f);
         highlightedButton1.image.rectTransform.localScale = new Vector2(1.0f, 1.0f);
         highlightedButton2.image.rectTransform.localScale = new Vector2(1.0f, 1.0f);
         highlightedButton3.image.rectTransform.localScale = new Vector2(1.0f, 1.0f);
      }

      // Toogle booleans
      private void CorrectImagesSetActiveFalse()
      {
         correctionImage0.GetComponent<Image>().enabled = false;
         correctionImage1.GetComponent<Image>().enabled = false;
         correctionImage2.GetComponent<Image>().enabled = false;
         correctionImage3.GetComponent<Image>().enabled = false;
      }

      /// <summary>
      /// Also disables levelSelectButton, which the game's Escape check tests, so the player can't
      /// leave while a pick is being resolved.
      /// </summary>
      private void GameButtonSetActiveFalse()
      {
         highlightedButton0.enabled = false;
         highlightedButton1.enabled = false;
         highlightedButton2.enabled = false;
         highlightedButton3.enabled = false;

         levelSelectButton.enabled = false;
      }

      private void GameButtonSetActiveTrue()
      {
         highlightedButton0.enabled = true;
         highlightedButton1.enabled = true;
         highlightedButton2.enabled = true;
         highlightedButton3.enabled = true;

         levelSelectButton.enabled = true;
      }

      /// <summary>
      /// Quits only if Escape went down on the same frame as this call.
      /// </summary>
      public void ExitOnBackButton()
      {
         if (Input.GetKeyDown(KeyCode.Escape))
         {
            Application.Quit();
         }
      }

      public void LanguagePanelAnimation()
      {
         _animatorLanguage.SetTrigger("LanguagePanel");
      }

      /// <summary>
      /// Update starts this every frame on the summary, and each copy moves each earned star one
      /// Lerp step toward starScaleFactor. The many copies together make the stars grow over time.
      /// </summary>
      public IEnumerator AnimateSummeryStars()
      {
         if (canScale)
         {
            star1Scale = new Vector3(starScaleFactor, starScaleFactor, starScaleFactor);
            star2Scale = new Vector3(starScaleFactor, starScaleFactor, starScaleFactor);
            star3Scale = new Vector3(starScaleFactor, starScaleFactor, starScaleFactor);

            if (correctWords == 3)
            {
               summeryStar1.transform.localScale = Vector3.Lerp(summeryStar1.transform.localScale,
                  star1Scale, Time.deltaTime * summeryStarSpeed);

               StartCoroutine(PlaySummeryParticles());

               star1Effect.SetActive(true);
            }

            if (correctWords == 4)
            {
               summeryStar1.transform.localScale = Vector3.Lerp(summeryStar1.transform.localScale,
                  star1Scale, Time.deltaTime * summeryStarSpeed);

               star1Effect.SetActive(true);

               StartCoroutine(PlaySummeryParticles());
               // Star 2's step in each copy runs 0.4 s after that copy starts, so star 2 grows 0.4
               // s behind star 1.
               yield return new WaitForSeconds(0.4f); //0.4 for speed 2.0

               summeryStar2.transform.localScale = Vector3.Lerp(summeryStar2.transform.localScale,
                  star2Scale, Time.deltaTime * summeryStarSpeed);

               star2Effect.SetActive(true);
            }

            if (correctWords == 5)
            {
               summeryStar1.transform.localScale = Vector3.Lerp(summeryStar1.transform.localScale,
                  star1Scale, Time.deltaTime * summeryStarSpeed);

               star1Effect.SetActive(true);

               StartCoroutine(PlaySummeryParticles());
               yield return new WaitForSeconds(0.4f);
               summeryStar2.transform.localScale = Vector3.Lerp(summeryStar2.transform.localScale,
                  star2Scale, Time.deltaTime * summeryStarSpeed);

               star2Effect.SetActive(true);

               // Star 3's step comes 0.9 s after its copy starts, so in the five-word case star 3
               // trails star 1 by that much.
               yield return new WaitForSeconds(0.5f);
               summeryStar3.transform.localScale = Vector3.Lerp(summeryStar3.transform.localScale,
                  star3Scale, Time.deltaTime * summeryStarSpeed);

               star3Effect.SetActive(true);
            }
         }
      }

      /// <summary>
      /// Hides only the latest spawn from CorrectParticle; earlier spawns are still removed on
      /// their own timers.
      /// </summary>
      public void KillShineParticle()
      {
         if (newParticles != null)
         {
            newParticles.SetActive(false);
         }
      }

      // Camera shake
      public void ShakeCamera(float shakePower, float shakeDuration)
      {
         // Only stores the values. AnimateSummeryScreen applies them to the summary panel and
         // background, not to a camera.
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

      /// <summary>
      /// OnGUI can run several times a frame, so these texts are rewritten on each call while their
      /// screens are shown.
      /// </summary>
      public void OnGUI()
      {
         if (theGame.activeSelf)
         {
            roundsText.text = round + "/5";
         }

         if (summeryScreen.activeSelf)
         {
            correctWordsText.text = correctWords + "/5";
            currentLevelText.text = "Level: " + currentLevel.ToString();
         }
      }
   }
}
