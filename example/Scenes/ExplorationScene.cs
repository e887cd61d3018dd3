/*
 * Assembles the picture-word quiz scene under one inactive canvas and switches the canvas on once
 * every field and listener is set. The shared builders QuizManager, QuizMenus and QuizGame take
 * the game manager as dynamic, so each field they assign is bound at run time and the same code
 * serves any manager with those names. Node, Img, Txt, Btn and Prefab make the UI objects. Control
 * runs from main menu to level select, then to a tile's game, then to the summary: a tile selects
 * its level and starts the round, picture clicks check the answer, and the summary's buttons
 * replay or return.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    using Lanvano.ExplorationGame;

    /// <summary>
    /// The picture-word quiz's scene (ExplorationModeWorld1): main menu, level select with the
    /// language panel and ten star-gated tiles, the game panel with four pictures, the summary, and
    /// the game manager, language and level-select scripts wired as the scene file wires them.
    /// </summary>
    public static class ExplorationScene
    {
        /// <summary>
        /// The language names double as the flag sprite names under ExplorationGame/Flags/ and as
        /// the language buttons' object names.
        /// </summary>
        static readonly string[] Languages = { "English", "Chinese", "German", "Spanish", "French", "Russian" };

        /// <summary>The pictures' item names, in the word files' order (the clips' order too).</summary>
        public static readonly string[] Keys =
        {
            "apple", "banana", "orange", "grape", "strawberry", "football", "basketball", "tennis", "swimming", "skiing",
            "dog", "cat", "horse", "bird", "fish", "red", "blue", "green", "yellow", "black",
            "germany", "spain", "france", "china", "russia", "car", "bus", "train", "bicycle", "airplane",
            "house", "book", "tree", "sun", "water", "run", "eat", "sleep", "read", "write",
            "in", "on", "under", "behind", "between", "clock", "key", "umbrella", "chair", "phone"
        };

        /// <summary>
        /// Order matters here. The menus come first because the tiles go into the level select they
        /// create, and changeLanguage.theGame can only be set after QuizGame has made the game
        /// panel.
        /// </summary>
        [Scene("exploration", "ExplorationModeWorld1")]
        public static void Build()
        {
            // The canvas comes back inactive with a GameManager and its AudioSource already
            // attached.
            var gm = QuizManager<GameManager>(out GameObject canvas);
            Transform root = canvas.transform;
            var audioSource = gm.audioSource;

            // English is the language button's starting flag. The returned ChangeLanguage node
            // will hold the level-select scripts, and the Play button is discarded.
            var languageObject = QuizMenus(gm, root, "ChangeLanguage", Flag("English"), out CloudsAnimate clouds, out _);
            Transform levelSelect = gm.levelSelectMenu.transform;
            var changeLanguage = languageObject.AddComponent<ChangeLanguage>();
            var levelSelectScript = languageObject.AddComponent<LevelSelectScript>();
            var lockLevel = languageObject.AddComponent<LockLevel>();
            // A single chained assignment gives all three scripts the same LevelSelect object.
            changeLanguage.levelSelectMenu = levelSelectScript.levelSelectMenu = lockLevel.levelSelectMenu = gm.levelSelectMenu;
            changeLanguage.choosedFlag = gm.languageButtonOnOff.image;
            changeLanguage.usFlag = Flag("English");
            changeLanguage.zhFlag = Flag("Chinese");
            changeLanguage.deFlag = Flag("German");
            changeLanguage.esFlag = Flag("Spanish");
            changeLanguage.frFlag = Flag("French");
            changeLanguage.rusFlag = Flag("Russian");
            // Each language gets a button in the panel's holder. A click sets the chosen flag to
            // that language's sprite and then calls CheckFlagState, with flag captured per
            // iteration.
            foreach (string language in Languages)
            {
                Sprite flag = Flag(language);
                Btn(language, gm.languageHolder, flag).onClick.AddListener(() =>
                {
                    changeLanguage.choosedFlag.sprite = flag;
                    changeLanguage.CheckFlagState();
                });
            }

            var debugReset = Btn("DebugReset", levelSelect);
            debugReset.onClick.AddListener(levelSelectScript.DebugMode);

            var scroll = Node("Scroll", levelSelect);
            var content = Node("Content", scroll.transform);
            levelSelectScript.totalStarsText = new Text[10];
            levelSelectScript.neededStarsText = new Text[10];
            levelSelectScript.separatorText = new Text[10];
            var tiles = new Button[10];
            // Ten tiles, Level1 to Level10, are placed along x from 0 to 9. The arrays use index x
            // - 1, so Level3 fills slot 2.
            for (int x = 1; x <= 10; x++)
            {
                var tile = Btn("Level" + x, content.transform, null, x - 1, 0f);
                tile.gameObject.AddComponent<ScrollElementsScale>();
                var upperPart = Img("upperPart" + x, tile.transform);
                Img("Star" + x, upperPart.transform);
                levelSelectScript.totalStarsText[x - 1] = Txt("TotalStars" + x, upperPart.transform, "0");
                levelSelectScript.separatorText[x - 1] = Txt("Separator" + x, upperPart.transform, "/");
                levelSelectScript.neededStarsText[x - 1] = Txt("StarsNeeded" + x, upperPart.transform);
                var lockImage = Img("LockImage" + x, tile.transform);
                Img("LockedLevel" + x, lockImage.transform);
                // Each tile gets four disabled star images for s from 0 to 3; for Level3 they are
                // named 3star0 to 3star3.
                for (int s = 0; s <= 3; s++)
                {
                    Img(x + "star" + s, tile.transform).enabled = false;
                }
                tiles[x - 1] = tile;
            }

            // the game
            var summary = QuizGame(gm, root, "ExplorationGame/", false, out _, out _);
            summary.activeByDefault = false;
            // Gives the summary particle system made in QuizGame a one-second start lifetime.
            gm.summeryStarPartSystem.startLifetime = 1f;
            // This can only be set now, because the game panel is created inside QuizGame.
            changeLanguage.theGame = gm.theGame;

            // data the scene holds: word files and pictures
            gm.englishXMLFile = Load<TextAsset>("English");
            gm.chineseXMLFile = Load<TextAsset>("Chinese");
            gm.germanXMLFile = Load<TextAsset>("German");
            gm.spanishXMLFile = Load<TextAsset>("Spanish");
            gm.frenchXMLFile = Load<TextAsset>("French");
            gm.russianXMLFile = Load<TextAsset>("Russian");
            // One entry per key, 50 in all, each pairing an item name with its picture; apple
            // loads ExplorationGame/Pictures/apple.
            gm.usedImages = new GameManager.WordToSprite[Keys.Length];
            for (int i = 0; i < Keys.Length; i++)
            {
                gm.usedImages[i] = new GameManager.WordToSprite { itemName = Keys[i], sprite = Load<Sprite>("Pictures/" + Keys[i]) };
            }

            // the buttons' persistent listeners
            for (int x = 1; x <= 10; x++)
            {
                int level = x;
                tiles[x - 1].onClick.AddListener(() => gm.Selectlevel(level));
                tiles[x - 1].onClick.AddListener(gm.CallGameFunctions);
                tiles[x - 1].onClick.AddListener(() => { gm.levelSelectMenu.SetActive(false); gm.theGame.SetActive(true); });
            }

            // Returns an empty string once gm is destroyed, since Unity's == treats a destroyed
            // component as null. Otherwise it reports language, level, round, correct count, audio
            // state, the mute sprite's name, cloud x positions and tile scales to two decimals.
            Host.ShowExtra = () => gm == null ? "" : "language: " + ChangeLanguage.language + ", level " + gm.currentLevel + ", round " + gm.round
                + ", correct " + gm.correctWords + "; audio: " + (audioSource.clip != null ? audioSource.clip.name : "none")
                + (audioSource.isPlaying ? " playing" : " stopped") + ", volume " + audioSource.volume
                + ", mute button " + gm.muteButtonImage.overrideSprite.name
                + "\nclouds x: " + clouds.cloud0.position.x.ToString("0.##") + ", " + clouds.cloud1.position.x.ToString("0.##")
                + "; tile scales: " + string.Join(", ", System.Array.ConvertAll(tiles, t => t.transform.localScale.x.ToString("0.##")));

            // Switching the canvas on wakes every component built above at once.
            canvas.SetActive(true);
        }

        /// <summary>
        /// Every asset path here is relative to ExplorationGame/.
        /// </summary>
        static T Load<T>(string path) where T : Object
        {
            return Resources.Load<T>("ExplorationGame/" + path);
        }

        /// <summary>
        /// For example, Flag("German") loads ExplorationGame/Flags/German.
        /// </summary>
        static Sprite Flag(string language)
        {
            return Load<Sprite>("Flags/" + language);
        }

        /// <summary>The quiz's inactive canvas and, under it, the game manager of type T with its audio source.</summary>
        internal static T QuizManager<T>(out GameObject canvas) where T : Component
        {
            // The canvas starts inactive, so the manager added below does not wake before the
            // caller finishes wiring it.
            canvas = new GameObject("Canvas");
            canvas.SetActive(false);
            canvas.AddComponent<Canvas>();
            var managerObject = Node("GameManager", canvas.transform);
            var audioSource = managerObject.AddComponent<AudioSource>();
            // The audio source is assigned through dynamic. T must therefore have a writable
            // audioSource member that accepts an AudioSource, or the assignment throws at run
            // time.
            var gm = managerObject.AddComponent<T>();
            ((dynamic)gm).audioSource = audioSource;
            return gm;
        }

        /// <summary>
        /// The quiz's background, clouds, main menu and level select with its language panel, on either quiz's game
        /// manager (GameManager or PW2_GameManager: the same field names, no common type); the node named
        /// <paramref name="scripts"/>, returned, holds the level select's scripts.
        /// </summary>
        internal static GameObject QuizMenus<TClouds>(dynamic gm, Transform root, string scripts, Sprite flag, out TClouds clouds, out Button play)
            where TClouds : Component
        {
            // Field writes on the dynamic gm bind at run time, so a manager lacking any of these
            // names throws when that line runs.
            gm.background = Img("Background", root).rectTransform;
            gm.backgroundDefaultPos = Node("BackgroundDefaultPos", root).GetComponent<RectTransform>();

            // The cloud fields on TClouds are likewise set through dynamic.
            clouds = Node("Clouds", root).AddComponent<TClouds>();
            dynamic cloudsAnimate = clouds;
            // The clouds sit at x -6 and 2, both start points at -10 and the end point at 10, all
            // at height 3 in local units.
            cloudsAnimate.cloud0 = Img("Cloud0", clouds.transform, null, -6f, 3f).rectTransform;
            cloudsAnimate.cloud1 = Img("Cloud1", clouds.transform, null, 2f, 3f).rectTransform;
            cloudsAnimate.endPosition = Node("End", clouds.transform, 10f, 3f).GetComponent<RectTransform>();
            cloudsAnimate.startPosition = Node("Start", clouds.transform, -10f, 3f).GetComponent<RectTransform>();
            cloudsAnimate.startPosition2 = Node("Start2", clouds.transform, -10f, 3f).GetComponent<RectTransform>();

            // The main menu stays active, while the level select starts inactive and is shown by
            // Play.
            GameObject mainMenu = gm.mainMenu = Node("MainMenu", root);
            play = Btn("Play", mainMenu.transform);

            GameObject levelSelectMenu = gm.levelSelectMenu = Node("LevelSelect", root);
            levelSelectMenu.SetActive(false);
            Transform levelSelect = levelSelectMenu.transform;
            // The scripts node is a sibling of the menus under root, so it stays active while the
            // level select is hidden.
            var scriptsObject = Node(scripts, root);

            Button back = gm.levelMenuBackButton = Btn("Back", levelSelect);
            Button language = gm.languageButtonOnOff = Btn("Language", levelSelect, flag);
            GameObject languagePanel = gm.languagePanel = Node("LanguagePanel", levelSelect);
            // The language panel gets its own Animator, stored on the manager as
            // _animatorLanguage.
            gm._animatorLanguage = languagePanel.AddComponent<Animator>();
            gm.languageHolder = Node("Holder", languagePanel.transform).GetComponent<RectTransform>();

            // These lambdas read gm.mainMenu and gm.levelSelectMenu when clicked, not when built.
            play.onClick.AddListener(() => { gm.mainMenu.SetActive(false); gm.levelSelectMenu.SetActive(true); });
            // Back first calls CallDelayedResetSettings, then swaps the level select back for the
            // main menu.
            back.onClick.AddListener(() => gm.CallDelayedResetSettings());
            back.onClick.AddListener(() => { gm.levelSelectMenu.SetActive(false); gm.mainMenu.SetActive(true); });
            // Every click on the language button calls LanguagePanelAnimation and then
            // LanguageAnimationOff, in that order.
            language.onClick.AddListener(() => gm.LanguagePanelAnimation());
            language.onClick.AddListener(() => gm.LanguageAnimationOff());
            return scriptsObject;
        }

        /// <summary>
        /// The quiz's game panel (word, rounds, four pictures with their marks), mute button, summary, fade screen,
        /// particles, sprites and clips (read under <paramref name="folder"/>), wired, on either quiz's game manager;
        /// returns the summary's EnableDisableMenus.
        /// </summary>
        internal static EnableDisableMenus QuizGame(dynamic gm, Transform root, string folder, bool congratulation, out Button hear, out Button mute)
        {
            // The game panel starts inactive, and a tile or Replay activates it.
            GameObject game = gm.theGame = Node("TheGame", root);
            game.SetActive(false);
            Transform theGame = game.transform;
            gm.wordTextField = Txt("Word", theGame);
            gm.roundsText = Txt("Rounds", theGame);
            Button levelSelectButton = gm.levelSelectButton = Btn("LevelSelectButton", theGame);
            hear = Btn("Hear", theGame);
            GameObject pads = gm.gamePads = Node("Pads", theGame);
            gm._animatorPads = pads.AddComponent<Animator>();
            var img = new Image[4];
            gm.img = img;
            var pictures = new Button[4];
            var marks = new Image[4];
            // Four pictures sit at x -3, -1, 1 and 3 (i * 2 - 3), each with a hidden Mark image.
            // img holds the buttons' own images.
            for (int i = 0; i < 4; i++)
            {
                pictures[i] = Btn("Picture" + i, pads.transform, null, i * 2f - 3f, 0f);
                img[i] = pictures[i].image;
                marks[i] = Img("Mark", pictures[i].transform);
                marks[i].enabled = false;
            }
            // The numbered fields point at the same four buttons, marks and image rects as the
            // arrays.
            gm.highlightedButton0 = pictures[0];
            gm.highlightedButton1 = pictures[1];
            gm.highlightedButton2 = pictures[2];
            gm.highlightedButton3 = pictures[3];
            gm.correctionImage0 = marks[0];
            gm.correctionImage1 = marks[1];
            gm.correctionImage2 = marks[2];
            gm.correctionImage3 = marks[3];
            gm.gameImage0 = pictures[0].image.rectTransform;
            gm.gameImage1 = pictures[1].image.rectTransform;
            gm.gameImage2 = pictures[2].image.rectTransform;
            gm.gameImage3 = pictures[3].image.rectTransform;

            // The mute button starts with the SoundOn sprite, and both sprites are kept on the
            // manager.
            mute = Btn("MuteButton", root, Resources.Load<Sprite>(folder + "UI/SoundOn"));
            gm.muteButton = mute.gameObject;
            gm.muteButtonImage = mute.image;
            gm.muteButtonON = Resources.Load<Sprite>(folder + "UI/SoundOn");
            gm.muteButtonOFF = Resources.Load<Sprite>(folder + "UI/SoundOff");

            // the summary: active at load, EnableDisableMenus hides it in its Start
            GameObject summaryObject = gm.summeryScreen = Node("Summary", root);
            summaryObject.AddComponent<CanvasGroup>();
            var summary = summaryObject.AddComponent<EnableDisableMenus>();
            // The summary panel and a separate default-position node are both children of the
            // summary object.
            RectTransform panel = gm.summeryScreenRect = Node("Panel", summaryObject.transform).GetComponent<RectTransform>();
            gm.summeryScreenRectDefaultPos = Node("PanelDefaultPos", summaryObject.transform).GetComponent<RectTransform>();
            gm.summeryStar0 = Img("Star0", panel).rectTransform;
            // Stars 1 to 3 sit at x -1, 0 and 1, one unit up, while Star0 sits at the panel's
            // origin.
            gm.summeryStar1 = Img("Star1", panel, null, -1f, 1f).rectTransform;
            gm.summeryStar2 = Img("Star2", panel, null, 0f, 1f).rectTransform;
            gm.summeryStar3 = Img("Star3", panel, null, 1f, 1f).rectTransform;
            gm.star1Effect = Node("Star1Effect", panel);
            gm.star2Effect = Node("Star2Effect", panel);
            gm.star3Effect = Node("Star3Effect", panel);
            gm.correctWordsText = Txt("CorrectWords", panel);
            gm.currentLevelText = Txt("Level", panel);
            // Only a caller passing true gets the Congratulation text; otherwise
            // congratulatoryWord is left unset.
            if (congratulation)
            {
                gm.congratulatoryWord = Txt("Congratulation", panel);
            }
            Button replay = gm.summeryScreenButtonReplay = Btn("Replay", panel);
            Button summaryBack = gm.summeryScreenButtonBack = Btn("Back", panel);
            Button summaryContinue = gm.continueSummmeryButton = Btn("Continue", panel);
            gm.summeryStarPartSystem = Node("StarParticles", panel).AddComponent<ParticleSystem>();

            // The fade screen exists from the start but its Image is disabled.
            Image fadeScreen = gm.fadeScreen = Img("FadeScreen", root);
            fadeScreen.enabled = false;

            // These particle effects are prefabs, not objects in the scene.
            gm.correctParticleSystem = Prefab("CorrectParticles");
            gm.summeryScreenStarsParticleSystem = Prefab("SummaryStarParticles");
            gm.particleAfterTime = 0.3f;
            gm.hasPlayedSoundEffect = true;
            gm.correctSprite = Resources.Load<Sprite>(folder + "UI/Correct");
            gm.wrongSprite = Resources.Load<Sprite>(folder + "UI/Wrong");
            gm.correctSound = Resources.Load<AudioClip>(folder + "Sounds/Correct");
            gm.wrongSound = Resources.Load<AudioClip>(folder + "Sounds/Wrong");
            gm.starEffectSound = Resources.Load<AudioClip>(folder + "Sounds/StarEffect");

            // Leaving a game kills the shine particle, resets the settings, then swaps the game
            // panel for the level select.
            levelSelectButton.onClick.AddListener(() => gm.KillShineParticle());
            levelSelectButton.onClick.AddListener(() => gm.ResetSettings());
            levelSelectButton.onClick.AddListener(() => { gm.theGame.SetActive(false); gm.levelSelectMenu.SetActive(true); });
            hear.onClick.AddListener(() => gm.SoundCheckAndPlay());
            mute.onClick.AddListener(() => gm.ToggleSound());
            // Each picture first calls its numbered GameButtonTrueOrFalse and then
            // CheckForCorrection. The scale-up listener added in the loop below runs last.
            pictures[0].onClick.AddListener(() => gm.GameButtonTrueOrFalse0());
            pictures[0].onClick.AddListener(() => gm.CheckForCorrection0());
            pictures[1].onClick.AddListener(() => gm.GameButtonTrueOrFalse1());
            pictures[1].onClick.AddListener(() => gm.CheckForCorrection1());
            pictures[2].onClick.AddListener(() => gm.GameButtonTrueOrFalse2());
            pictures[2].onClick.AddListener(() => gm.CheckForCorrection2());
            pictures[3].onClick.AddListener(() => gm.GameButtonTrueOrFalse3());
            pictures[3].onClick.AddListener(() => gm.CheckForCorrection3());
            foreach (var picture in pictures)
            {
                // button is copied per iteration, so each picture passes itself to ButtonScaleUp.
                var button = picture;
                button.onClick.AddListener(() => gm.ButtonScaleUp(button));
            }
            // Replay resets the level, starts the round, hides the summary, then shows the game
            // panel and the mute button.
            replay.onClick.AddListener(() => gm.Replaylevel());
            replay.onClick.AddListener(() => gm.CallGameFunctions());
            replay.onClick.AddListener(summary.Disable);
            replay.onClick.AddListener(() => { gm.theGame.SetActive(true); gm.muteButton.SetActive(true); });
            // Back and Continue both hide the summary and call CallDelayedResetSettings, then open
            // the main menu or the level select respectively.
            summaryBack.onClick.AddListener(summary.Disable);
            summaryBack.onClick.AddListener(() => gm.CallDelayedResetSettings());
            summaryBack.onClick.AddListener(() => gm.mainMenu.SetActive(true));
            summaryContinue.onClick.AddListener(summary.Disable);
            summaryContinue.onClick.AddListener(() => gm.CallDelayedResetSettings());
            summaryContinue.onClick.AddListener(() => gm.levelSelectMenu.SetActive(true));
            return summary;
        }

        /// <summary>
        /// Creates a RectTransform object and sets its localPosition, so x and y are relative to
        /// the parent.
        /// </summary>
        internal static GameObject Node(string name, Transform parent, float x = 0f, float y = 0f)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0f);
            return go;
        }

        /// <summary>
        /// A null sprite leaves the Image blank.
        /// </summary>
        internal static Image Img(string name, Transform parent, Sprite sprite = null, float x = 0f, float y = 0f)
        {
            var image = Node(name, parent, x, y).AddComponent<Image>();
            image.sprite = sprite;
            return image;
        }

        internal static Text Txt(string name, Transform parent, string text = "")
        {
            var label = Node(name, parent).AddComponent<Text>();
            label.text = text;
            return label;
        }

        /// <summary>
        /// The button's image property is set to its own Image, which makes that Image the button's
        /// target graphic.
        /// </summary>
        internal static Button Btn(string name, Transform parent, Sprite sprite = null, float x = 0f, float y = 0f)
        {
            var image = Img(name, parent, sprite, x, y);
            var button = image.gameObject.AddComponent<Button>();
            button.image = image;
            return button;
        }

        /// <summary>
        /// A plain GameObject with only a ParticleSystem, handed to Engine.MakePrefab and returned.
        /// </summary>
        internal static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.AddComponent<ParticleSystem>();
            Engine.MakePrefab(go);
            return go;
        }
    }
}
