/*
 * Assembles the whole disco dance scene in code. Three inactive roots (scripts, world, canvas) are
 * filled with objects, given components and wired field by field, and only then switched on, so no
 * component under them wakes before its references are set. Buttons get their behaviour from
 * onClick listeners whose order matters: each button first hides or shows panels, then calls the
 * controller, the runway and the song in turn. A status callback on Host reads the live
 * controller, song and notes back as text. Small static helpers make named children, load sprites
 * and sounds under Disco/, and build the note, song-entry and rating prefabs.
 */
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The disco dance game's scene as its scene file holds it: the menu (difficulty buttons with
    /// their track counters, sound toggle, how-to-play, the menu interstitial), the song list with an
    /// entry prefab and Play, the game's HUD, pause menu, results and tutorial panels, and the
    /// world: the runway with its three lanes, lane buttons and note prefab, dancers, crowd, lights,
    /// projector and cameras.
    /// </summary>
    public static class DiscoScene
    {
        /// <summary>
        /// Display order of the menu's difficulty buttons. Each name is passed as is to
        /// ChangeDifficulty and to that button's track counter, and its upper-case form, such as
        /// EASY, becomes the button's label.
        /// </summary>
        static readonly string[] Difficulties = { "Easy", "Medium", "Hard" };

        /// <summary>
        /// Registers the builder under the scene name disco. The world is built before the canvas
        /// because the canvas wiring needs the runway, song, cameras and animators made here, and
        /// all three roots stay inactive until the SetActive calls near the end.
        /// </summary>
        [Scene("disco")]
        public static void Build()
        {
            // Root returns inactive objects, so components added under these roots get no Awake or
            // OnEnable until the roots are switched on at the end of Build.
            var scripts = Root("Scripts");
            var world = Root("World");
            var canvasRoot = Root("Canvas");
            // Only the canvas root gets a Canvas, and every UI panel below is created as a child
            // of it.
            canvasRoot.AddComponent<Canvas>();

            // The world first: its scripts reach the controller singleton in their Start, while the
            // controller's panel still shows.
            var runwayObject = Child(world, "Runway");
            // The runway object carries both the runway script and the song's AudioSource, which
            // the controller also receives as audioS.
            var runway = runwayObject.AddComponent<DiscoRunway>();
            var song = runwayObject.AddComponent<AudioSource>();
            // Two song clips are loaded, Disco/Song0 and Disco/Song1. The array goes to the
            // controller as audioFiles, and the source starts on index 0.
            var audioFiles = new AudioClip[2];
            for (int i = 0; i < audioFiles.Length; i++)
                audioFiles[i] = Resources.Load<AudioClip>("Disco/Song" + i);
            // With playOnAwake off, the song starts only from the Play and game-over Replay
            // listeners below, not when the world is activated.
            song.playOnAwake = false;
            song.clip = audioFiles[0];
            runway.audioSource = song;
            // Lane start points sit at height 20 above their buttons, which are at height 0. The
            // lanes are at x -3 (red), 0 (yellow) and 3 (green), and positionOne, positionTwo and
            // positionTree follow that order.
            runway.positionOne = Child(runwayObject, "LaneStartRed", new Vector3(-3, 20, 0)).transform;
            runway.positionTwo = Child(runwayObject, "LaneStartYellow", new Vector3(0, 20, 0)).transform;
            runway.positionTree = Child(runwayObject, "LaneStartGreen", new Vector3(3, 20, 0)).transform;
            // Each lane button is a sprite object at its lane's x and height 0. The same three
            // objects go to the runway as transforms, to the keyboard controller, and, for yellow
            // only, to the how-to-play script.
            var redButton = LaneButton(runwayObject, "RedButton", -3, "ButtonRed");
            var yellowButton = LaneButton(runwayObject, "YellowButton", 0, "ButtonYellow");
            var greenButton = LaneButton(runwayObject, "GreenButton", 3, "ButtonGreen");
            runway.redButton = redButton.transform;
            runway.yellowButton = yellowButton.transform;
            runway.greenButton = greenButton.transform;
            // Notes are parented under this Notes child, and the status callback lists its
            // children as the notes on screen.
            runway.canvas = Child(runwayObject, "Notes");
            // The runway keeps the prefab's DiscoMoveNote component, not the GameObject itself.
            runway.note = NotePrefab();

            var keyboard = scripts.AddComponent<DiscoKeyboardController>();
            keyboard.redButton = redButton;
            keyboard.yellowButton = yellowButton;
            keyboard.greenButton = greenButton;

            // The two main dancers have Idle and BreakDance states. Only the female one is handed
            // to the controller and the camera; the male one goes only to the gender picker.
            var dancers = Child(world, "Dancers");
            var female = MakeAnimator(dancers, "AlbetixFemale", "Idle", "BreakDance");
            var male = MakeAnimator(dancers, "AlbetixMale", "Idle", "BreakDance");
            var crowd = Child(world, "Crowd");
            // The three crowd dancers have only an Idle state and reach the controller as a single
            // array.
            var crowdDancers = new[] { MakeAnimator(crowd, "Dancer1", "Idle"), MakeAnimator(crowd, "Dancer2", "Idle"), MakeAnimator(crowd, "Dancer3", "Idle") };
            var egg = MakeAnimator(crowd, "EggThrow", "Idle", "EggAnimation");
            var tomato = MakeAnimator(crowd, "TomatoThrow", "Idle", "TomatoAnimation");
            var lights = Child(world, "Lights");
            // Both side lights start with LightOff listed first and have start and end animation
            // states, while the small light has a single animation besides LightOff.
            var lightRight = MakeAnimator(lights, "LightRight", "LightOff", "LightStartAnimation", "LightEndAnimation");
            var lightLeft = MakeAnimator(lights, "LightLeft", "LightOff", "LightStartAnimation", "LightEndAnimation");
            var smallLight = MakeAnimator(lights, "SmallLight", "LightOff", "LightSmallAnimation");
            var projector = Child(world, "Projector").AddComponent<Projector>();

            // The rig sits at (0, 8, -20). MainCamera is given the rig's own position, and because
            // Child sets world positions the two coincide.
            var cameraRig = Child(world, "CameraRig", new Vector3(0, 8, -20));
            var inGameCamera = cameraRig.AddComponent<DiscoInGameCamera>();
            var mainCamera = Child(cameraRig, "MainCamera", cameraRig.transform.position);
            mainCamera.tag = "MainCamera";
            // Camera order is front, main, top. Index 1 is the tagged MainCamera, which also
            // carries the shake script and serves as the how-to-play's gameplay camera.
            var cameras = new[] { Child(world, "CameraFront", new Vector3(0, 5, -25)).AddComponent<Camera>(), mainCamera.AddComponent<Camera>(), Child(world, "CameraTop", new Vector3(0, 30, -5)).AddComponent<Camera>() };
            inGameCamera.cameras = cameras;
            // The in-game camera follows the female dancer.
            inGameCamera.target = female.transform;
            var shake = mainCamera.AddComponent<DiscoShakeGamePlayCamera>();
            // A separate UI camera, handed only to the how-to-play script.
            var uiCamera = Child(world, "UICamera").AddComponent<Camera>();

            var genderPick = dancers.AddComponent<DiscoAlbetixGenderPick>();
            genderPick.albetixFemale = female.gameObject;
            genderPick.albetixMale = male.gameObject;
            genderPick.inGameCamera = inGameCamera;

            // Two world-space particle systems for stars, both handed to the controller.
            var starsParticle = Child(world, "StarsParticle").AddComponent<ParticleSystem>();
            var starsParticleWord = Child(world, "StarsParticleWord").AddComponent<ParticleSystem>();

            // The songs XML is loaded once here and shared with every difficulty button's track
            // counter.
            var songs = scripts.AddComponent<SongsDatabase>();
            songs.songsAssetXml = Resources.Load<TextAsset>("Disco/Songs");
            scripts.AddComponent<DiscoSongNotesDatabase>();
            scripts.AddComponent<ChartboostController>();
            var audioManager = Child(scripts, "Audio").AddComponent<DiscoAudioManager>();
            // Effects get their own AudioSource on the Audio child, apart from the song's source
            // on the runway.
            audioManager.effectsAudioSource = audioManager.gameObject.AddComponent<AudioSource>();
            // Each clip loads from Disco/Sounds/ plus its name; for example, Star1 loads from
            // Disco/Sounds/Star1.
            audioManager.star1 = Sound("Star1");
            audioManager.star2 = Sound("Star2");
            audioManager.star3 = Sound("Star3");
            audioManager.boo = Sound("Boo");
            audioManager.egg = Sound("Egg");
            audioManager.tomato = Sound("Tomato");
            audioManager.collectedWord = Sound("CollectedWord");
            audioManager.yeah = Sound("Yeah");
            audioManager.lighting = Sound("Lighting");

            // The game's panel, with the controller on it.
            var gamePanel = Child(canvasRoot, "Game");
            // The CanvasGroup sits beside EnableDisableMenus, whose Enable and Disable the Play,
            // Replay, Exit and Menu listeners call to show or hide this panel.
            gamePanel.AddComponent<CanvasGroup>();
            var controller = gamePanel.AddComponent<DiscoGameController>();
            var gameShow = gamePanel.AddComponent<EnableDisableMenus>();
            controller.runway = runway;
            controller.audioS = song;
            controller.audioFiles = audioFiles;
            controller.speedForMovingNotes = 10;
            controller.inGameCamera = inGameCamera;
            controller.projector = projector;
            controller.albetixFemaleDanceAnimator = female;
            controller.albetixCrowdDanceAnimator = crowdDancers;
            controller.throwAnimatorEgg = egg;
            controller.throwAnimatorTomato = tomato;
            controller.lightAnimator = lightRight;
            controller.lightAnimatorLeft = lightLeft;
            controller.smallLightAnimator = smallLight;
            controller.shakeCamera = shake;
            controller.starsParticle = starsParticle;
            controller.starsParticleWord = starsParticleWord;
            // Initial HUD texts are score 0, combo 0 and multiplier x1.
            controller.scoreText = Label(gamePanel, "Score", "0");
            controller.comboText = Label(gamePanel, "Combo", "0");
            controller.multiplierText = Label(gamePanel, "Multiplier", "x1");
            // The runway writes its song time into a label that lives in the game panel, not under
            // the runway.
            runway.audioDurationDisplayText = Label(gamePanel, "SongTime", "0");
            var status = MakeImage(gamePanel, "MultiplierStatus", null);
            controller.multiplierStatusLabel = status.gameObject.AddComponent<DiscoStatusLabel>();
            // Multiplier sprites load as MultiplierX2 through MultiplierX10, seven in all. Index 0
            // is X2 and index 6 is X10, and no X7 or X9 is loaded.
            controller.multiplierStatusLabel.multiplierStatuses = Sprites("Multiplier", "X2", "X3", "X4", "X5", "X6", "X8", "X10");
            var stars = Child(gamePanel, "Stars");
            controller.star1 = MakeImage(stars, "Star1", "Star");
            controller.star2 = MakeImage(stars, "Star2", "Star");
            controller.star3 = MakeImage(stars, "Star3", "Star");
            // The three HUD stars start hidden: their Image components are disabled while their
            // objects stay active.
            controller.star1.enabled = controller.star2.enabled = controller.star3.enabled = false;
            controller.progressBar = MakeProgressBar(gamePanel);
            var word = MakeImage(gamePanel, "Word", null);
            // The word image and its five letters start active but fully transparent, with alpha
            // 0.
            word.color = new Color(1, 1, 1, 0);
            controller.wordHolder = word.gameObject;
            // Five letter slots, named Letter1 to Letter5, under the word image.
            controller.wordText = new Text[5];
            for (int i = 0; i < controller.wordText.Length; i++)
            {
                controller.wordText[i] = Label(word.gameObject, "Letter" + (i + 1), "");
                controller.wordText[i].color = new Color(1, 1, 1, 0);
            }
            // The collected-letter label starts inactive, and its DiscoLetterAlpha holds a
            // reference back to the controller.
            var collectedLetter = Label(word.gameObject, "CollectedLetter", "");
            collectedLetter.gameObject.AddComponent<DiscoLetterAlpha>().controller = controller;
            collectedLetter.gameObject.SetActive(false);
            controller.letterToAnimate = collectedLetter.gameObject;
            // Hidden deactivates each glow object and returns it, so the controller receives both
            // glows in their off state.
            controller.bonusMultiplierGlowLeft = Hidden(MakeImage(gamePanel, "BonusGlowLeft", null).gameObject);
            controller.bonusMultiplierGlowRight = Hidden(MakeImage(gamePanel, "BonusGlowRight", null).gameObject);
            var getReady = Label(gamePanel, "GetReady", "GET READY!").gameObject;
            getReady.AddComponent<CanvasGroup>();
            // Unlike the other panels' EnableDisableMenus, this one is flagged activeByDefault.
            getReady.AddComponent<EnableDisableMenus>().activeByDefault = true;
            controller.getReadyTextHolder = getReady;
            // The controller receives the rating-label prefab, not an object placed in the scene.
            controller.discoStatusLabel = InspirationLabelPrefab();

            var inGameObject = Child(canvasRoot, "InGameElements");
            inGameObject.AddComponent<CanvasGroup>();
            // InGameElements is a sibling of the game panel with its own EnableDisableMenus, and
            // the listeners show and hide it together with the game panel.
            controller.inGameElements = inGameObject.AddComponent<DiscoInGameElements>();
            var inGameShow = inGameObject.AddComponent<EnableDisableMenus>();
            controller.pauseButtonInGame = MakeButton(inGameObject, "Pause", "PAUSE");

            // The fade image and its countdown label start inactive, directly under the canvas
            // root.
            var fade = Hidden(MakeImage(canvasRoot, "FadeAfterPause", null).gameObject);
            controller.fadeImageAfterPause = fade;
            controller.pauseCountLabel = Label(fade, "Count", "");

            // The pause menu starts inactive, and its three buttons are wired further down.
            var pauseMenu = Hidden(Child(canvasRoot, "PauseMenu"));
            var resume = MakeButton(pauseMenu, "Resume", "RESUME");
            var replay = MakeButton(pauseMenu, "Replay", "REPLAY");
            var exit = MakeButton(pauseMenu, "Exit", "EXIT");

            var gameOverObject = Child(canvasRoot, "GameOver");
            gameOverObject.AddComponent<CanvasGroup>();
            // The results panel's script is linked to the controller, and its labels start empty.
            var gameOver = gameOverObject.AddComponent<DiscoGameOver>();
            var gameOverShow = gameOverObject.AddComponent<EnableDisableMenus>();
            controller.gameOver = gameOver;
            gameOver.scoresText = Label(gameOverObject, "Score", "");
            gameOver.hitsText = Label(gameOverObject, "Hits", "");
            gameOver.maxComboText = Label(gameOverObject, "MaxCombo", "");
            gameOver.perfectPercentText = Label(gameOverObject, "Perfect", "");
            gameOver.levelDificultyText = Label(gameOverObject, "Difficulty", "");
            gameOver.inspirationText = Label(gameOverObject, "Inspiration", "");
            gameOver.levelDifficultyImage = MakeImage(gameOverObject, "DifficultyImage", null);
            // Difficulty sprites load in the same Easy, Medium, Hard order as the menu buttons, so
            // index 0 is DifficultyEasy.
            gameOver.gameOverImages = Sprites("Difficulty", "Easy", "Medium", "Hard");
            var gameOverStars = Child(gameOverObject, "Stars");
            gameOver.starImages = new Image[3];
            gameOver.starImagesTransform = new Transform[3];
            gameOver.starsParticles = new ParticleSystem[3];
            // Three result stars. Each gets an image, that image's transform, and a particle
            // system that lives under the world root rather than the canvas.
            for (int i = 0; i < 3; i++)
            {
                gameOver.starImages[i] = MakeImage(gameOverStars, "Star" + (i + 1), "Star");
                gameOver.starImagesTransform[i] = gameOver.starImages[i].transform;
                gameOver.starsParticles[i] = Child(world, "GameOverStarParticle" + (i + 1)).AddComponent<ParticleSystem>();
            }
            var gameOverReplay = MakeButton(gameOverObject, "Replay", "REPLAY");
            var gameOverMenu = MakeButton(gameOverObject, "Menu", "MENU");

            // The tutorial panel starts inactive and is shown only by the HOW TO PLAY button.
            var howToPlayObject = Hidden(Child(canvasRoot, "HowToPlay"));
            var howToPlay = howToPlayObject.AddComponent<DiscoHowToPlay>();
            controller.howToPlay = howToPlay;
            howToPlay.runway = runway;
            howToPlay.dimViewHowToPlay = MakeImage(howToPlayObject, "Dim", null);
            // The dim image gets a material built on the UI/Cutout shader found by name, plus a
            // UICutoutImage. Shader.Find returns null when no shader of that name is available.
            howToPlay.dimViewHowToPlay.material = new Material(Shader.Find("UI/Cutout"));
            howToPlay.dimViewHowToPlay.gameObject.AddComponent<UICutoutImage>();
            // The controller and the how-to-play script share the same dim image and, below, the
            // same progress bar.
            controller.dimViewHowToPlay = howToPlay.dimViewHowToPlay;
            howToPlay.howToPlayText = Label(howToPlayObject, "Hint", "");
            var howToPlayStars = Child(howToPlayObject, "Stars");
            howToPlay.star1 = MakeImage(howToPlayStars, "Star1", "Star");
            howToPlay.star2 = MakeImage(howToPlayStars, "Star2", "Star");
            howToPlay.star3 = MakeImage(howToPlayStars, "Star3", "Star");
            howToPlay.progressBar = MakeProgressBar(howToPlayObject);
            controller.howToPlayProgressBar = howToPlay.progressBar;
            howToPlay.yellowButton = yellowButton;
            howToPlay.UICamera = uiCamera;
            // Reads back the Camera that was added to MainCamera above.
            howToPlay.GamePlayCamera = mainCamera.GetComponent<Camera>();
            howToPlay.backButton = MakeButton(howToPlayObject, "Back", "BACK");

            var menu = Child(canvasRoot, "Menu");
            menu.AddComponent<DiscoShowInterstitial>();
            foreach (var difficulty in Difficulties)
            {
                var button = MakeButton(menu, difficulty, difficulty.ToUpperInvariant());
                // Each difficulty button holds a Tracks label. Its counter gets the difficulty
                // name and the shared songs XML, and it writes to that label's own Text.
                var counter = Label(button.gameObject, "Tracks", "").gameObject.AddComponent<DiscoLockUnlockSongsCoung>();
                counter.levelDifficulty = difficulty;
                counter.songsAssetXml = songs.songsAssetXml;
                counter.songsUnlockedText = counter.GetComponent<Text>();
                // Each button gets its own copy of the name. Listeners run in the order added, so
                // the Medium button first hides the menu and then calls
                // ChangeDifficulty("Medium").
                string chosen = difficulty;
                On(button, () => menu.SetActive(false));
                On(button, () => controller.ChangeDifficulty(chosen));
            }
            // Null text leaves the sound button without a label child. The toggle swaps its Image
            // between the SoundOn and SoundOff sprites.
            var soundButton = MakeButton(menu, "Sound", null);
            var soundToggle = soundButton.gameObject.AddComponent<DiscoSoundToggle>();
            soundToggle.songButtonImage = soundButton.GetComponent<Image>();
            soundToggle.imageOn = LoadSprite("SoundOn");
            soundToggle.imageOff = LoadSprite("SoundOff");
            On(soundButton, soundToggle.OnToggle);
            var howToPlayButton = MakeButton(menu, "HowToPlay", "HOW TO PLAY");

            // The song list starts inactive, and the controller receives it as Songs together with
            // its difficulty label and Play button.
            var songList = Hidden(Child(canvasRoot, "Songs"));
            controller.Songs = songList;
            controller.difficultyLabel = Label(songList, "Difficulty", "");
            Child(songList, "List").AddComponent<DiscoSongContentPanel>().songButton = SongButtonPrefab();
            var play = MakeButton(songList, "Play", "PLAY");
            controller.playButton = play.gameObject;
            var songsBack = MakeButton(songList, "Back", "BACK");

            var getReadyShow = getReady.GetComponent<EnableDisableMenus>();
            // Play runs in this order: hide the song list, show the game panel, the in-game
            // elements and the GET READY text, initialize the runway, then start the song.
            // Playback therefore begins after the runway is set up, within the same click.
            On(play, () => songList.SetActive(false));
            On(play, gameShow.Enable);
            On(play, inGameShow.Enable);
            On(play, getReadyShow.Enable);
            On(play, runway.InitializeTheGame);
            On(play, song.Play);
            // Back from the song list swaps it for the menu without calling the controller.
            On(songsBack, () => songList.SetActive(false));
            On(songsBack, () => menu.SetActive(true));

            // Pause calls the controller first, then opens the pause menu.
            On(controller.pauseButtonInGame, controller.pauseTheGame);
            On(controller.pauseButtonInGame, () => pauseMenu.SetActive(true));
            On(resume, () => pauseMenu.SetActive(false));
            On(resume, controller.resumeTheGame);
            // Replay from the pause menu hides the menu, lets the controller reset, then
            // re-initializes the runway.
            On(replay, () => pauseMenu.SetActive(false));
            On(replay, controller.ReplayGameFromPauseMenu);
            On(replay, runway.InitializeTheGame);
            // Exit hides the pause menu, ends the game, clears the notes, disables both game
            // panels and returns to the menu.
            On(exit, () => pauseMenu.SetActive(false));
            On(exit, controller.ExitGame);
            On(exit, runway.DestroyNotes);
            On(exit, gameShow.Disable);
            On(exit, inGameShow.Disable);
            On(exit, () => menu.SetActive(true));

            // Game-over Replay hides the results panel and then repeats the Play sequence.
            On(gameOverReplay, gameOverShow.Disable);
            On(gameOverReplay, gameShow.Enable);
            On(gameOverReplay, inGameShow.Enable);
            On(gameOverReplay, getReadyShow.Enable);
            On(gameOverReplay, runway.InitializeTheGame);
            On(gameOverReplay, song.Play);
            // Game-over Menu hides the results, ends the game, clears the notes and shows the
            // menu.
            On(gameOverMenu, gameOverShow.Disable);
            On(gameOverMenu, controller.ExitGame);
            On(gameOverMenu, runway.DestroyNotes);
            On(gameOverMenu, () => menu.SetActive(true));

            // HOW TO PLAY swaps the menu for the tutorial panel before the controller starts the
            // tutorial.
            On(howToPlayButton, () => menu.SetActive(false));
            On(howToPlayButton, () => howToPlayObject.SetActive(true));
            On(howToPlayButton, controller.StartHowToPlay);
            // The tutorial's Back button ends the tutorial on both scripts, clears notes, hides
            // the panel and shows the menu.
            On(howToPlay.backButton, howToPlay.EndHowToPlay);
            On(howToPlay.backButton, controller.StopHowToPlay);
            On(howToPlay.backButton, runway.DestroyNotes);
            On(howToPlay.backButton, () => howToPlayObject.SetActive(false));
            On(howToPlay.backButton, () => menu.SetActive(true));

            // Host.ShowExtra builds its text on demand from live objects. The first line gives
            // difficulty, song index, score, combo, multiplier, hits, misses, word progress, clip
            // and time, stars-bar fill, listener volume and the female dancer's RandomIdle value,
            // plus the stage while the tutorial runs. The second line lists the notes.
            Host.ShowExtra = () =>
            {
                var notes = new StringBuilder();
                // Each child of the Notes object is read as a DiscoMoveNote, and its position 0, 1
                // or 2 selects red, yellow or green.
                foreach (Transform child in runway.canvas.transform)
                {
                    var note = child.GetComponent<DiscoMoveNote>();
                    // A yellow note carrying letter A at height 12.34 and tagged NoteLong prints
                    // as " yellow[A]@12.3 held". A note whose letter text is empty gets no
                    // brackets.
                    notes.AppendFormat(CultureInfo.InvariantCulture, " {0}{1}@{2:0.0}{3}", new[] { "red", "yellow", "green" }[note.position],
                        note.text3d.text == "" ? "" : "[" + note.text3d.text + "]", child.position.y, child.tag == "NoteLong" ? " held" : "");
                }
                // Placeholder 16, the dance variant, is printed before 14, which stays empty
                // unless the tutorial runs. Placeholder 15 is the notes list, or none when there
                // are no notes.
                return string.Format(CultureInfo.InvariantCulture,
                    "disco: {0} song {1} | score {2} combo {3} {4} hits {5} misses {6} | word {7} {8} collected | song {9} {10:0.00}s{11} | stars bar {12:0.00} | sound {13} | dance variant {16}{14}\nnotes (lane@height, buttons at 0):{15}",
                    controller.levelDiff, controller.songIndex, controller.score, controller.combo, controller.multiplierText.text,
                    controller.hits, controller.miss, controller.wordToDisplay, controller.letterCount, song.clip.name, song.time,
                    song.isPlaying ? " playing" : "", controller.progressBar.fillImage.fillAmount, AudioListener.volume,
                    controller.isHowToPlay ? " | tutorial stage " + howToPlay.tutorialStage : "", notes.Length == 0 ? " none" : notes.ToString(), controller.albetixFemaleDanceAnimator.GetInteger("RandomIdle"));
            };

            // Activation order is world, then scripts, then canvas, and all the wiring above is
            // complete before any of them wakes.
            world.SetActive(true);
            scripts.SetActive(true);
            canvasRoot.SetActive(true);
            // The dancers' controller: the dance clip comes round again and again, its variant picked
            // each time.
            foreach (var dancer in new[] { female, male })
            {
                dancer.DefineTransition("Idle", "Idle");
                dancer.AddBehaviour(ScriptableObject.CreateInstance<RandomAnimationPicker>());
            }
        }

        /// <summary>
        /// The chart converter, a developer's tool: a scene of its own whose converter is given the
        /// NotesData chart to write out.
        /// </summary>
        [Scene("disco-converter")]
        public static void BuildConverter()
        {
            // The Tools root stays inactive until its DiscoTransform has the NotesData asset, and
            // is then switched on.
            var tools = Root("Tools");
            tools.AddComponent<DiscoTransform>().notesAssetXml = Resources.Load<TextAsset>("Disco/NotesData");
            tools.SetActive(true);
        }

        /// <summary>
        /// Every root starts inactive. Callers must switch it on once its wiring is done, or
        /// nothing under it ever wakes.
        /// </summary>
        static GameObject Root(string name)
        {
            var gameObject = new GameObject(name);
            gameObject.SetActive(false);
            return gameObject;
        }

        /// <summary>
        /// The position is set after parenting with worldPositionStays false, so it is a world
        /// position. A child left at the default (0, 0, 0) lands at the world origin whatever its
        /// parent's position.
        /// </summary>
        static GameObject Child(GameObject parent, string name, Vector3 position = default(Vector3))
        {
            var gameObject = new GameObject(name);
            gameObject.transform.SetParent(parent.transform, false);
            gameObject.transform.position = position;
            return gameObject;
        }

        /// <summary>
        /// Deactivates the object and returns it, so creation and hiding fit in one expression.
        /// </summary>
        static GameObject Hidden(GameObject gameObject)
        {
            gameObject.SetActive(false);
            return gameObject;
        }

        /// <summary>
        /// Adds a runtime listener. Listeners on one button run in the order they were added.
        /// </summary>
        static void On(Button button, UnityAction action)
        {
            button.onClick.AddListener(action);
        }

        static Sprite LoadSprite(string name)
        {
            return Resources.Load<Sprite>("Disco/Sprites/" + name);
        }

        /// <summary>
        /// Loads the prefix plus each name; for example, Sprites("Rating", "Good") loads
        /// Disco/Sprites/RatingGood. The returned array keeps the order of the names.
        /// </summary>
        static Sprite[] Sprites(string prefix, params string[] names)
        {
            var sprites = new Sprite[names.Length];
            for (int i = 0; i < names.Length; i++)
                sprites[i] = LoadSprite(prefix + names[i]);
            return sprites;
        }

        static AudioClip Sound(string name)
        {
            return Resources.Load<AudioClip>("Disco/Sounds/" + name);
        }

        /// <summary>
        /// Creates a named child holding only a Text with the given content.
        /// </summary>
        static Text Label(GameObject parent, string name, string text)
        {
            var label = Child(parent, name).AddComponent<Text>();
            label.text = text;
            return label;
        }

        /// <summary>
        /// A null sprite name leaves the Image's sprite unset instead of loading a path.
        /// </summary>
        static Image MakeImage(GameObject parent, string name, string sprite)
        {
            var image = Child(parent, name).AddComponent<Image>();
            if (sprite != null)
                image.sprite = LoadSprite(sprite);
            return image;
        }

        /// <summary>
        /// The button shares its object with the Image from MakeImage. A label child named Text is
        /// added only when text is not null.
        /// </summary>
        static Button MakeButton(GameObject parent, string name, string text)
        {
            var button = MakeImage(parent, name, null).gameObject.AddComponent<Button>();
            if (text != null)
                Label(button.gameObject, "Text", text);
            return button;
        }

        /// <summary>
        /// The bar's fill image starts empty, with fillAmount 0.
        /// </summary>
        static ProgressBar MakeProgressBar(GameObject parent)
        {
            var bar = Child(parent, "ProgressBar").AddComponent<ProgressBar>();
            bar.fillImage = MakeImage(bar.gameObject, "Fill", null);
            bar.fillImage.fillAmount = 0;
            return bar;
        }

        /// <summary>
        /// Creates an Animator on a new child and defines each listed state, in order, with the
        /// value 1f.
        /// </summary>
        static Animator MakeAnimator(GameObject parent, string name, params string[] states)
        {
            var animator = Child(parent, name).AddComponent<Animator>();
            foreach (var state in states)
                animator.DefineState(state, 1f);
            return animator;
        }

        /// <summary>
        /// A lane button is a sprite at (x, 0, 0) with a DiscoButtonPressed script.
        /// </summary>
        static GameObject LaneButton(GameObject runway, string name, float x, string sprite)
        {
            var button = Child(runway, name, new Vector3(x, 0, 0));
            button.AddComponent<SpriteRenderer>().sprite = LoadSprite(sprite);
            button.AddComponent<DiscoButtonPressed>();
            return button;
        }

        /// <summary>
        /// The note prefab is tagged Note and placed at height 100. It holds the three lane
        /// sprites, three TextMesh letter layers (letter, shadow, stroke), and a tail sprite with
        /// its beam particles, and is passed to Engine.MakePrefab.
        /// </summary>
        static DiscoMoveNote NotePrefab()
        {
            var prefab = new GameObject("Note");
            prefab.transform.position = new Vector3(0, 100, 0);
            prefab.tag = "Note";
            prefab.AddComponent<SpriteRenderer>();
            var note = prefab.AddComponent<DiscoMoveNote>();
            note.redNote = LoadSprite("NoteRed");
            note.yellowNote = LoadSprite("NoteYellow");
            note.greenNote = LoadSprite("NoteGreen");
            note.text3d = Letter(prefab, "Letter");
            note.text3dShadow = Letter(prefab, "LetterShadow");
            note.text3dStroke = Letter(prefab, "LetterStroke");
            note.noteTail = Child(prefab, "Tail");
            note.noteTail.AddComponent<SpriteRenderer>().sprite = LoadSprite("NoteTail");
            note.tailBeamParticle = Child(note.noteTail, "Beam").AddComponent<ParticleSystem>();
            Engine.MakePrefab(prefab);
            return note;
        }

        /// <summary>
        /// The StarsRequired label is a child of the lock image's object, so deactivating that
        /// object hides both.
        /// </summary>
        static SongButton SongButtonPrefab()
        {
            var prefab = new GameObject("Song");
            prefab.AddComponent<Image>();
            var entry = prefab.AddComponent<SongButton>();
            entry.button = prefab.AddComponent<Button>();
            entry.songName = Label(prefab, "Name", "");
            entry.starIcon1 = MakeImage(prefab, "Star1", "Star");
            entry.starIcon2 = MakeImage(prefab, "Star2", "Star");
            entry.starIcon3 = MakeImage(prefab, "Star3", "Star");
            entry.songIconLockUnlock = MakeImage(prefab, "Lock", null);
            entry.starsCountLabel = Label(entry.songIconLockUnlock.gameObject, "StarsRequired", "");
            Engine.MakePrefab(prefab);
            return entry;
        }

        /// <summary>
        /// Each letter layer is a child with a MeshRenderer and a TextMesh.
        /// </summary>
        static TextMesh Letter(GameObject note, string name)
        {
            var letter = Child(note, name);
            letter.AddComponent<MeshRenderer>();
            return letter.AddComponent<TextMesh>();
        }

        /// <summary>
        /// Rating sprites load in the order Good, Great, Awesome, Perfect.
        /// </summary>
        static DiscoStatusInspirationLabel InspirationLabelPrefab()
        {
            var prefab = new GameObject("RatingLabel");
            prefab.AddComponent<SpriteRenderer>();
            var label = prefab.AddComponent<DiscoStatusInspirationLabel>();
            label.statusLabelSprites = Sprites("Rating", "Good", "Great", "Awesome", "Perfect");
            Engine.MakePrefab(prefab);
            return label;
        }
    }
}
