/*
 * Builds two scenes in code: the PW2 level-select and quiz scene, and the language mode scene.
 * Each root object is created inactive and switched on only after its components and fields are
 * set, because Unity does not run Awake or OnEnable on inactive objects until they are activated.
 * In Build, a camera carries the language and click-audio components. The shared quiz helpers
 * supply the game manager, canvas, menus and game. Ten level tiles, a tutorial pointer and an
 * unlock-hint prefab are then added, and click listeners are wired. BuildLanguageMode lays out two
 * sign, NPC and bus-stop groups along z, plus the answer UI. Both scenes set a live status line on
 * Host.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Example.ExplorationScene;

namespace Example
{
    /// <summary>
    /// PW2's scene (ExplorationMode2World1) and the language mode's scene (VR_LanguageMode), wired as
    /// their scene files wire them.
    /// </summary>
    public static class Pw2Scene
    {
        [Scene("pw2", "ExplorationMode2World1")]
        public static void Build()
        {
            // A separate root object; the status line reads its VR_CurrentLanguage.
            var languageSelect = LanguageSelect();

            var cameraObject = new GameObject("Main Camera");
            // Kept inactive until the end of Build, so PW2_ChangeLanguage and PW2_PlayAudioUI only
            // wake after their flags and audio source are assigned.
            cameraObject.SetActive(false);
            cameraObject.tag = "MainCamera";
            cameraObject.AddComponent<Camera>();
            var changeLanguage = cameraObject.AddComponent<PW2_ChangeLanguage>();
            // Load prefixes "PW2/", so this reads the Resources path "PW2/Flags/English".
            changeLanguage.usFlag = Load<Sprite>("Flags/English");
            changeLanguage.esFlag = Load<Sprite>("Flags/Spanish");
            changeLanguage.zhFlag = Load<Sprite>("Flags/Chinese");
            var audioUI = cameraObject.AddComponent<PW2_PlayAudioUI>();
            audioUI.audioSource = cameraObject.AddComponent<AudioSource>();
            // One click clip, shared by every button wired in the loop near the end.
            AudioClip click = Load<AudioClip>("Sounds/Click");

            // The canvas comes back through the out parameter and roots all the UI built below;
            // gm.audioSource is kept for the status line.
            var gm = QuizManager<PW2_GameManager>(out GameObject canvas);
            Transform root = canvas.transform;
            var audioSource = gm.audioSource;
            gm.mainCamera = cameraObject;

            // The clouds and the play button come back as out values; the play button gets the
            // tutorial listener, and the clouds feed the status line.
            var levelScripts = QuizMenus(gm, root, "LevelScripts", changeLanguage.usFlag, out PW2_CloudsAnimate clouds, out Button play);
            Transform levelSelect = gm.levelSelectMenu.transform;
            var levelSelectScript = levelScripts.AddComponent<PW2_LevelSelectScript>();
            var lockLevel = levelScripts.AddComponent<PW2_LockLevel>();
            // Both scripts point at the same level-select menu object.
            levelSelectScript.levelSelectMenu = lockLevel.levelSelectMenu = gm.levelSelectMenu;
            // The chosen-flag image is the language toggle button's own image.
            changeLanguage.choosedFlag = gm.languageButtonOnOff.image;
            var english = Btn("English", gm.languageHolder, changeLanguage.usFlag);
            var spanish = Btn("Spanish", gm.languageHolder, changeLanguage.esFlag);
            var chinese = Btn("Chinese", gm.languageHolder, changeLanguage.zhFlag);
            var languageMode = Btn("LanguageMode", levelSelect, null, 6f, 4f);
            var debugReset = Btn("DebugReset", levelSelect);

            // Ten slots, one per level; level i uses index i - 1, so level 1 is slot 0 and level
            // 10 is slot 9.
            levelSelectScript.totalStarsText = new Text[10];
            levelSelectScript.neededStarsText = new Text[10];
            levelSelectScript.separatorText = new Text[10];
            var upperParts = new Button[10];
            var lockImages = new Button[10];
            Sprite lockSprite = Load<Sprite>("UI/Lock");
            // The lock sprite also serves as the hint's normal sprite.
            gm.hintNormalSprite = lockSprite;
            for (int i = 1; i <= 10; i++)
            {
                var tile = Node("Level" + i, levelSelect, i - 1, 0f);
                upperParts[i - 1] = Btn("upperPart" + i, tile.transform);
                Transform upperPart = upperParts[i - 1].transform;
                Img("Star" + i, upperPart);
                // TotalStars starts at "0" and the separator at "/"; StarsNeeded gets no text
                // here.
                levelSelectScript.totalStarsText[i - 1] = Txt("TotalStars" + i, upperPart, "0");
                levelSelectScript.separatorText[i - 1] = Txt("Separator" + i, upperPart, "/");
                levelSelectScript.neededStarsText[i - 1] = Txt("StarsNeeded" + i, upperPart);
                lockImages[i - 1] = Btn("LockImage" + i, tile.transform, lockSprite);
                // Only the pressed sprite is set, to LockPressed; the other sprite-state slots
                // stay null.
                lockImages[i - 1].spriteState = new SpriteState { pressedSprite = Load<Sprite>("UI/LockPressed") };
                Img("LockedLevel" + i, lockImages[i - 1].transform);
            }

            // The tutorial image sits on the level-select menu. Its cutout material's _X and _Y
            // values are shown in the status line.
            var tutorialImage = Img("Tutorial", levelSelect);
            Img("Arrow", tutorialImage.transform);
            Txt("HintText", tutorialImage.transform, "Complete signboards in the language mode to unlock levels.");
            tutorialImage.gameObject.AddComponent<UICutoutImage>();
            var tutorial = tutorialImage.gameObject.AddComponent<PW2_PlayTutorial>();
            tutorial.tutorial2 = tutorialImage;
            // The tutorial points at the language-mode button, whose click loads the language
            // mode.
            tutorial.target2 = languageMode.transform;

            // the game
            QuizGame(gm, root, "PW2/", true, out Button hear, out Button mute);
            // Created with no parent and turned into a prefab. AddUnlockTabelaHint then receives a
            // lock button's transform when that lock is clicked.
            var hint = Img("UnlockHint", null, Load<Sprite>("UI/Hint"));
            Txt("Text", hint.transform);
            Engine.MakePrefab(hint.gameObject);
            gm.unlockTabelaHintPrefab = hint.gameObject;

            // the buttons' persistent listeners
            play.onClick.AddListener(tutorial.Tutorial2Launch);
            languageMode.onClick.AddListener(gm.LoadVRLanguageModeStart);
            english.onClick.AddListener(changeLanguage.LanguageEnglish);
            spanish.onClick.AddListener(changeLanguage.LanguageSpanish);
            chinese.onClick.AddListener(changeLanguage.LanguageChinese);
            debugReset.onClick.AddListener(levelSelectScript.DebugMode);
            for (int i = 1; i <= 10; i++)
            {
                // A per-iteration copy. The for variable is shared across iterations, so lambdas
                // capturing i would all see 11 after the loop.
                int level = i;
                Button upperPart = upperParts[i - 1], lockImage = lockImages[i - 1];
                // Listeners run in the order added: clear picked words, select the level, call the
                // game functions, then hide the menu and show the game.
                upperPart.onClick.AddListener(gm.ClearPickedWords);
                upperPart.onClick.AddListener(() => gm.Selectlevel(level));
                upperPart.onClick.AddListener(gm.CallGameFunctions);
                upperPart.onClick.AddListener(() => { gm.levelSelectMenu.SetActive(false); gm.theGame.SetActive(true); });
                // lockImage is declared inside the loop, so each lambda keeps its own button.
                lockImage.onClick.AddListener(() => gm.AddUnlockTabelaHint(lockImage.transform));
            }
            // Ten buttons each play the click through audioUI's source on the camera, not through
            // the game manager's source.
            foreach (var button in new[] { play, gm.levelMenuBackButton, gm.languageButtonOnOff, languageMode, gm.levelSelectButton, hear, mute,
                gm.summeryScreenButtonReplay, gm.summeryScreenButtonBack, gm.continueSummmeryButton })
            {
                button.onClick.AddListener(() => audioUI.PlayAudio(click));
            }

            // Evaluated on each call, so it shows current values. For "last sounds", the two
            // Played lists are joined, reversed and cut to three. For example, game sounds A, B
            // plus UI sounds C, D become D, C, B.
            Host.ShowExtra = () => "language: " + languageSelect.VR_CurrentLanguage + ", level " + gm.currentLevel + ", round " + gm.round
                + ", correct " + gm.correctWords + "; audio: " + (audioSource.clip != null ? audioSource.clip.name : "none")
                + (audioSource.isPlaying ? " playing" : " stopped") + ", volume " + audioSource.volume + ", mute button " + gm.muteButtonImage.overrideSprite.name
                + "; last sounds: " + string.Join(", ", audioSource.Played.Concat(audioUI.audioSource.Played).Reverse().Take(3).Select(c => c.name))
                + "\ntutorial cutout at " + tutorialImage.material.GetFloat("_X").ToString("0.##") + ", " + tutorialImage.material.GetFloat("_Y").ToString("0.##")
                + "; clouds x: " + clouds.cloud0.position.x.ToString("0.##") + ", " + clouds.cloud1.position.x.ToString("0.##")
                + "; summary at " + gm.summeryScreenRect.position.x.ToString("0.###") + ", " + gm.summeryScreenRect.position.y.ToString("0.###");

            // The camera goes first, then the canvas, so the camera's components wake before the
            // UI's.
            cameraObject.SetActive(true);
            canvas.SetActive(true);
        }

        [Scene("VR_LanguageMode")]
        public static void BuildLanguageMode()
        {
            // gm.changeLanguage keeps this object, and the status line reads its current language.
            var languageSelect = LanguageSelect();

            var world = new GameObject("World");
            // Inactive until the end, so GameManager and QuestionCheck wake with their lists
            // already filled.
            world.SetActive(false);
            var gm = world.AddComponent<GameManager>();
            world.AddComponent<QuestionCheck>();
            gm.changeLanguage = languageSelect.gameObject;
            gm.questionIndex = 0;

            // The camera is a child of the player, so it moves with it; the status line reports
            // the player's position.
            gm.player = new GameObject("Player").transform;
            gm.player.SetParent(world.transform, false);
            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.transform.SetParent(gm.player, false);

            // One question per sign, indexed by n.
            string[] questions = { "Where does this bus go?", "When does the bus come?" };
            for (int n = 0; n < 2; n++)
            {
                // Groups are 20 units apart. The sign sits at z, the NPC 1 unit on and the stop 2
                // units on: n = 0 gives 5, 6, 7, and n = 1 gives 25, 26, 27.
                float z = 5f + n * 20f;
                var sign = World("Sign" + (n + 1), world.transform, "Signs", z);
                var signCanvas = Node("Canvas", sign);
                signCanvas.AddComponent<Canvas>();
                Img("QuestionMark", signCanvas.transform);
                var answered = Img("Answered", signCanvas.transform);
                answered.enabled = false;
                answered.gameObject.AddComponent<VR_AnswerCheckScale>();
                Txt("Text", Btn("QuestionButton", signCanvas.transform).transform, questions[n]);
                Btn("AnswerButton", signCanvas.transform).gameObject.SetActive(false);
                var audioImage = Img("AudioImage", signCanvas.transform);
                Img("Hint", audioImage.transform);
                Img("Image", signCanvas.transform);
                Img("Arrow", signCanvas.transform);
                Img("Highlight", signCanvas.transform);
                // tabeliChildren, npcChildren and busStopsChildren are filled in the same order,
                // so index n refers to the same group in all three.
                gm.tabeliChildren.Add(sign);

                var npc = World("NPC" + (n + 1), world.transform, "NPCs", z + 1f);
                npc.gameObject.AddComponent<LanguageMode_IsQuestionAnswered>();
                gm.npcChildren.Add(npc);

                var stop = World("BusStop" + (n + 1), world.transform, "BusStops", z + 2f);
                // The collider starts disabled; the status line lists only stops whose collider is
                // enabled.
                stop.gameObject.AddComponent<BoxCollider>().enabled = false;
                var icon = new GameObject("Icon");
                icon.transform.SetParent(stop, false);
                icon.AddComponent<SpriteRenderer>().enabled = false;
                gm.busStopsChildren.Add(stop);
            }

            var ui = Node("UI", world.transform);
            ui.AddComponent<Canvas>();
            var pad = Node("AnswerPad", ui.transform);
            gm.myAnswerCanvasGroup = pad.AddComponent<CanvasGroup>();
            // Alpha 0 hides the answer pad, and its text starts disabled.
            gm.myAnswerCanvasGroup.alpha = 0f;
            gm.playerAnswer = Txt("PlayerAnswer", Img("Pad", pad.transform).transform);
            gm.playerAnswer.enabled = false;

            var answeredButton = Node("AnsweredButton", ui.transform);
            var sentence = answeredButton.AddComponent<VR_AudioManager>();
            sentence.audioSource = answeredButton.AddComponent<AudioSource>();
            // Loaded with Resources.Load directly, so these paths have no "PW2/" prefix.
            sentence.buttonAnswerClip = Resources.Load<AudioClip>("VR_LanguageMode/AnswerWord");
            sentence.wholeSentenceClip = Resources.Load<AudioClip>("VR_LanguageMode/Sentence");
            gm.answeredButtonObj = answeredButton;

            var summaryAnswers = Btn("SummaryAnswers", ui.transform);
            var summaryAudio = summaryAnswers.gameObject.AddComponent<VR_AudioManager>();
            summaryAudio.audioSource = summaryAnswers.gameObject.AddComponent<AudioSource>();
            // The summary button reuses the same two clips on its own AudioSource.
            summaryAudio.buttonAnswerClip = sentence.buttonAnswerClip;
            summaryAudio.wholeSentenceClip = sentence.wholeSentenceClip;
            gm.summeryScreenAnswers = summaryAnswers.gameObject;

            string[] choices = { "the park", "the school", "the shop" };
            var answers = Node("Answers", ui.transform);
            for (int i = 0; i < choices.Length; i++)
            {
                var button = Btn("Answer" + (i + 1), answers.transform);
                Txt("Text", button.transform, choices[i]);
                var answerCheck = button.gameObject.AddComponent<AnswerCheck>();
                // buttonAnswer holds the choice; answer holds the full sentence, such as "This bus
                // goes to the park." for the first button.
                answerCheck.buttonAnswer = choices[i];
                answerCheck.answer = "This bus goes to " + choices[i] + ".";
                answerCheck.answeredImage = Resources.Load<Sprite>("VR_LanguageMode/Answered");
                // CheckAnswer is bound through the IAnswersOnClick reference, which also reaches
                // an explicit interface implementation.
                IAnswersOnClick onClick = answerCheck;
                button.onClick.AddListener(onClick.CheckAnswer);
            }

            // The answer-word count sums the plays of clips named "AnswerWord" over the summary
            // object's VR_AudioManager components; one is added here.
            Host.ShowExtra = () => "language: " + languageSelect.VR_CurrentLanguage + "; player at " + gm.player.position
                + "; sentence audio: " + (sentence.audioSource.isPlaying ? "playing " + sentence.audioSource.clip.name : "stopped")
                + "; answer word played " + summaryAnswers.GetComponents<VR_AudioManager>().Sum(a => a.audioSource.Played.Count(c => c.name == "AnswerWord")) + " times"
                + "\nbus stops on: " + string.Join(", ", gm.busStopsChildren.Where(b => b.GetComponent<BoxCollider>().enabled).Select(b => b.name))
                + "; NPCs answered: " + string.Join(", ", gm.npcChildren.Where(n => n.GetComponent<LanguageMode_IsQuestionAnswered>().isQuestionAnswered).Select(n => n.name));

            world.SetActive(true);
        }

        /// <summary>The object named "ChangeLanguage" with the chosen language and the answers files.</summary>
        static VR_LanguageSelect LanguageSelect()
        {
            var languageSelect = new GameObject("ChangeLanguage").AddComponent<VR_LanguageSelect>();
            languageSelect.englishAnswers = Load<TextAsset>("EnglishAnswers");
            languageSelect.spanishAnswers = Load<TextAsset>("SpanishAnswers");
            languageSelect.chineseAnswers = Load<TextAsset>("ChineseAnswers");
            return languageSelect;
        }

        static Transform World(string name, Transform world, string group, float z)
        {
            // Transform.Find looks up a direct child by name. The first call for a group creates
            // it, and later calls reuse it, so both signs share one "Signs" parent.
            Transform parent = world.Find(group);
            if (parent == null)
            {
                parent = new GameObject(group).transform;
                parent.SetParent(world, false);
            }
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            // Sets the world position, with x and y at 0, after parenting.
            go.transform.position = new Vector3(0f, 0f, z);
            return go.transform;
        }

        /// <summary>
        /// Every path is read under the "PW2/" Resources folder.
        /// </summary>
        static T Load<T>(string path) where T : Object
        {
            return Resources.Load<T>("PW2/" + path);
        }
    }
}
