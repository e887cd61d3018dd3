using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lanvano.BurgerMaker;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The burger game's scene: the camera, the managers, the bar with its seats, their paths and the doors the diners
    /// come in by, and a screen-space canvas with the day-start menu, the in-game panel (timer, board, plate, trash bin,
    /// progress bar, coin counter, ingredient icons, tutorial), the result and pause menus and the share, music and sound
    /// buttons. Diners, order bubbles, coin piles and icons are prefabs.
    /// </summary>
    public static class BurgerScene
    {
        const int CustomerLayer = 8;

        [Scene("burger")]
        public static void Build()
        {
            // Start runs in the order objects are made: the board comes before the managers, so it has its text when
            // the global manager's Start resets the level. Awake runs in the order the roots are activated: the managers
            // first, so the ingredient data is loaded before the start menu fills itself in.
            var canvasGo = new GameObject("Canvas", typeof(RectTransform));
            canvasGo.SetActive(false);
            var bar = new GameObject("Bar");
            bar.SetActive(false);
            var cameraGo = new GameObject("Main Camera");
            cameraGo.tag = "MainCamera";
            cameraGo.transform.position = new Vector3(0f, 1.6f, -4f);
            Camera camera = cameraGo.AddComponent<Camera>();

            var canvas = canvasGo.AddComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            canvas.worldCamera = camera;
            canvas.planeDistance = 1f;
            Transform ui = canvasGo.transform;

            // In-game panel
            RectTransform inGame = SceneParts.Rect("InGame", ui, Vector2.zero, new Vector2(1280f, 720f));
            var panelToggle = inGame.gameObject.AddComponent<ToggleAnimation>();
            panelToggle.offPosition = new Vector2(0f, -720f);

            Text dayText = SceneParts.Label("Day", inGame, new Vector2(-560f, 320f));
            Text targetText = SceneParts.Label("Target", inGame, new Vector2(-440f, 320f));
            Text coinsLabel = SceneParts.Label("CoinsLabel", inGame, new Vector2(-300f, 320f), "Coins");
            Text coinsText = SceneParts.Label("Coins", inGame, new Vector2(-220f, 320f), "0");
            var earned = coinsText.gameObject.AddComponent<AnimatedNumbers>();
            var timer = SceneParts.Label("Timer", inGame, new Vector2(560f, 320f)).gameObject.AddComponent<BurgerTimer>();
            timer.text = timer.GetComponent<Text>();

            RectTransform progressRect = SceneParts.Rect("Progress", inGame, new Vector2(0f, 320f), new Vector2(300f, 30f));
            var progress = progressRect.gameObject.AddComponent<BurgerProgressBar>();
            progress.fill = Picture("Fill", progressRect, Vector2.zero, new Vector2(300f, 30f), null);
            progress.fill.fillAmount = 0f;
            progress.fillStart = SceneParts.Rect("FillStart", progressRect, new Vector2(-150f, 0f), Vector2.zero);
            progress.fillEnd = SceneParts.Rect("FillEnd", progressRect, new Vector2(150f, 0f), Vector2.zero);
            progress.particles = Particles("Sparkles", progressRect);

            RectTransform boardRect = SceneParts.Rect("Board", inGame, new Vector2(400f, 150f), new Vector2(360f, 200f));
            boardRect.gameObject.AddComponent<AudioSource>();
            var board = boardRect.gameObject.AddComponent<BurgerBoard>();
            SceneParts.Label("Text", boardRect, Vector2.zero);
            board.inspirationLabel = Picture("Label", boardRect, new Vector2(0f, -140f), new Vector2(300f, 80f), null);
            board.inspirationSprites = new[] { Art("Labels/Good"), Art("Labels/Great"), Art("Labels/Excellent") };
            board.inspirationSounds = new[] { Clip("Praise"), Clip("Praise"), Clip("Praise") };
            board.particles = Particles("Sparkles", boardRect);
            board.particleStartPos = SceneParts.Rect("LabelStart", boardRect, new Vector2(-150f, -140f), Vector2.zero);
            board.particleEndPos = SceneParts.Rect("LabelEnd", boardRect, new Vector2(150f, -140f), Vector2.zero);

            var scripts = new GameObject("Scripts");
            scripts.SetActive(false);
            var gameController = scripts.AddComponent<BurgerGameController>();
            var globalManager = scripts.AddComponent<BurgerGlobalManager>();
            var audioManager = scripts.AddComponent<BurgerAudioManager>();

            RectTransform plateRect = SceneParts.Rect("Plate", inGame, new Vector2(0f, -180f), new Vector2(240f, 120f));
            plateRect.gameObject.AddComponent<Image>();
            var plate = plateRect.gameObject.AddComponent<BurgerPlate>();
            plate.stack = SceneParts.Rect("Stack", plateRect, Vector2.zero, Vector2.zero);
            plate.separateBun = Picture("TopBun", plateRect, new Vector2(180f, 0f), new Vector2(80f, 40f), null);

            RectTransform trashRect = SceneParts.Rect("Trash", inGame, new Vector2(560f, -150f), new Vector2(120f, 120f));
            trashRect.gameObject.AddComponent<Image>();
            var trash = trashRect.gameObject.AddComponent<BurgerTrashBin>();
            trash.dust = Particles("Dust", trashRect);

            // Icon prefabs, what the start menu, the plate and the order bubbles show
            var icons = new List<BurgerIngredientIcon>();
            foreach (Ingredient type in System.Enum.GetValues(typeof(Ingredient)))
            {
                var icon = new BurgerIngredientIcon { type = type, iconPrefab = Prefab(Icon(type.ToString())) };
                if (BurgerUtils.IsBun(type) || BurgerUtils.IsSauce(type))
                    icon.iconPrefabUpper = Prefab(Icon(type + "Top"));
                icons.Add(icon);
            }
            globalManager.allIcons = icons.ToArray();

            // The ingredient icons the player drags; buns drag their top half once a burger is started
            RectTransform ingredients = SceneParts.Rect("Ingredients", inGame, new Vector2(0f, -320f), new Vector2(1120f, 80f));
            var ingredientObjects = new List<IngredientObject>();
            for (int i = 0; i < icons.Count; i++)
            {
                BurgerIngredientIcon icon = icons[i];
                Image image = Picture(icon.type.ToString(), ingredients, new Vector2(-520f + 80f * i, 0f), new Vector2(70f, 70f), Art("Icons/" + icon.type));
                DragMorphObject drag;
                if (BurgerUtils.IsBun(icon.type))
                {
                    var bun = image.gameObject.AddComponent<BurgerBunDragMorphObject>();
                    bun.prefabUpperHalf2D = icon.iconPrefabUpper;
                    bun.prefabUpperHalf3D = icon.iconPrefabUpper.gameObject;
                    drag = bun;
                }
                else
                    drag = image.gameObject.AddComponent<DragMorphObject>();
                drag.prefab2D = BurgerUtils.IsSauce(icon.type) ? icon.iconPrefabUpper : icon.iconPrefab;
                drag.prefab3D = drag.prefab2D.gameObject;
                drag.disableBase = true;
                var ingredient = image.gameObject.AddComponent<IngredientObject>();
                ingredient.type = icon.type;
                ingredientObjects.Add(ingredient);
            }

            RectTransform tutorialRect = SceneParts.Rect("Tutorial", inGame, new Vector2(0f, 60f), new Vector2(600f, 60f));
            var tutorial = tutorialRect.gameObject.AddComponent<BurgerTutorial>();
            tutorial.phases = new[]
            {
                SceneParts.Label("Build", tutorialRect, Vector2.zero, "Drag a bun onto the plate, then the fillings, then the top bun").gameObject,
                SceneParts.Label("Serve", tutorialRect, Vector2.zero, "Drag the burger onto the customer").gameObject,
                SceneParts.Label("Wait", tutorialRect, Vector2.zero, "The customer eats and pays").gameObject,
                SceneParts.Label("Coins", tutorialRect, Vector2.zero, "Tap the coins").gameObject,
            };

            RectTransform customers = SceneParts.Rect("Customers", ui, Vector2.zero, new Vector2(1280f, 720f));

            // Buttons along the top
            Button menuButton = MakeButton("Menu", ui, new Vector2(600f, 250f), "Menu");
            AudioToggle music = MakeAudioToggle("Music", ui, new Vector2(-600f, 250f), "MusicVolume");
            AudioToggle sound = MakeAudioToggle("Sound", ui, new Vector2(-520f, 250f), "SfxVolume");
            music.GetComponent<Toggle>().onValueChanged.AddListener(audioManager.ChangeState);
            RectTransform shareRect = SceneParts.Rect("Share", ui, new Vector2(-440f, 250f), new Vector2(60f, 60f));
            shareRect.gameObject.AddComponent<Image>();
            var share = shareRect.gameObject.AddComponent<ShareButton>();
            share.androidGraphic = Art("Icons/Share");

            // Day start menu, with the how-to-play panel
            RectTransform startRect = SceneParts.Rect("StartMenu", ui, Vector2.zero, new Vector2(800f, 500f));
            var startMenu = startRect.gameObject.AddComponent<BurgerLevelStartMenu>();
            startMenu.dayText = SceneParts.Label("Day", startRect, new Vector2(0f, 200f));
            startMenu.startWithItemsText = SceneParts.Label("StartWith", startRect, new Vector2(0f, 120f));
            startMenu.iconContainer = SceneParts.Rect("Icons", startRect, new Vector2(0f, 40f), new Vector2(600f, 80f));
            startMenu.targetTitleText = SceneParts.Label("TargetTitle", startRect, new Vector2(0f, -60f));
            startMenu.targetText = SceneParts.Label("Target", startRect, new Vector2(0f, -120f));
            RectTransform pricePrefab = SceneParts.Rect("Price", null, Vector2.zero, new Vector2(40f, 30f));
            SceneParts.Label("Text", pricePrefab, Vector2.zero);
            startMenu.coinsPairPrefab = Prefab(pricePrefab);
            Button begin = MakeButton("Begin", startRect, new Vector2(0f, -200f), "Begin");
            begin.onClick.AddListener(gameController.Begin);
            begin.onClick.AddListener(() => startRect.gameObject.SetActive(false));
            RectTransform howToPlay = SceneParts.Rect("HowToPlay", startRect, new Vector2(320f, 0f), new Vector2(200f, 300f));
            var howTo = howToPlay.gameObject.AddComponent<BurgerHowToPlay>();
            howTo.howToPlay16to9 = SceneParts.Label("Wide", howToPlay, Vector2.zero, "How to play (16:9)").gameObject;
            howTo.howToPlay4to3 = SceneParts.Label("Narrow", howToPlay, Vector2.zero, "How to play (4:3)").gameObject;

            // Result and pause menus; they are shown by their EnableDisableMenus, which hides them at Start
            RectTransform completeRect = Menu("CompleteMenu", ui);
            var complete = completeRect.gameObject.AddComponent<BurgerLevelCompleteMenu>();
            complete.dayText = SceneParts.Label("Day", completeRect, new Vector2(0f, 150f));
            complete.earnedCoinsText = SceneParts.Label("Earned", completeRect, new Vector2(0f, 50f));
            complete.totalCoinsText = SceneParts.Label("Total", completeRect, new Vector2(0f, -50f));
            Button next = MakeButton("Next", completeRect, new Vector2(0f, -180f), "Next day");
            next.onClick.AddListener(completeRect.GetComponent<EnableDisableMenus>().Disable);
            next.onClick.AddListener(() => startRect.gameObject.SetActive(true));

            RectTransform failedRect = Menu("FailedMenu", ui);
            var failed = failedRect.gameObject.AddComponent<BurgerLevelFailedMenu>();
            failed.targetCoinsText = SceneParts.Label("Target", failedRect, new Vector2(0f, 150f));
            failed.earnedCoinsText = SceneParts.Label("Earned", failedRect, new Vector2(0f, 80f));
            failed.chancesText = SceneParts.Label("Chances", failedRect, new Vector2(0f, 10f));
            failed.tryAgainButton = MakeButton("TryAgain", failedRect, new Vector2(-120f, -180f), "Try again");
            failed.tryAgainButtonText = failed.tryAgainButton.transform.Find("Text").GetComponent<Text>();
            Button home = MakeButton("Home", failedRect, new Vector2(120f, -180f), "Menu");
            foreach (Button b in new[] { failed.tryAgainButton, home })
            {
                b.onClick.AddListener(failedRect.GetComponent<EnableDisableMenus>().Disable);
                b.onClick.AddListener(() => startRect.gameObject.SetActive(true));
            }

            RectTransform pauseRect = Menu("PauseMenu", ui);
            var pauseMenu = pauseRect.GetComponent<EnableDisableMenus>();
            Button resume = MakeButton("Resume", pauseRect, new Vector2(0f, 40f), "Resume");
            resume.onClick.AddListener(gameController.UnpauseGame);
            resume.onClick.AddListener(pauseMenu.Disable);
            MakeButton("Quit", pauseRect, new Vector2(0f, -60f), "Quit").onClick.AddListener(globalManager.Exit);
            menuButton.onClick.AddListener(gameController.PauseGame);
            menuButton.onClick.AddListener(pauseMenu.Enable);

            // Managers
            scripts.AddComponent<IngredientDatabase>();
            scripts.AddComponent<Localizer>();
            scripts.AddComponent<ChartboostController>();
            scripts.AddComponent<BurgerAnalytics>();
            scripts.AddComponent<BurgerOrderGenerator>();
            var customerManager = scripts.AddComponent<BurgerCustomerManager>();

            audioManager.audioToggle = music.GetComponent<Toggle>();
            audioManager.effectsAudioSource = Source("Effects", scripts.transform);
            audioManager.musicAudioSource = Source("Music", scripts.transform);
            audioManager.timerAudioSource = Source("Timer", scripts.transform);
            audioManager.timerAudioSource.clip = Clip("Timer");
            audioManager.mouseAudioSource = Source("Mouse", scripts.transform);
            AudioSource jukeboxSource = Source("Jukebox", scripts.transform);
            audioManager.jukebox = jukeboxSource.gameObject.AddComponent<Jukebox>();
            audioManager.jukebox.audioSource = jukeboxSource;
            audioManager.jukebox.songs = new[] { Clip("Song") };
            audioManager.jukebox.particles = Particles("Notes", jukeboxSource.transform);
            audioManager.button = Clip("Button");
            audioManager.sauce = Clip("Sauce");
            audioManager.defaultIngredient = Clip("Ingredient");
            audioManager.pickupIngredient = Clip("Pickup");
            audioManager.lockedIngredient = Clip("Locked");
            audioManager.trashOpen = Clip("TrashOpen");
            audioManager.trashClose = Clip("TrashClose");
            audioManager.coinsGet = Clip("CoinsGet");
            audioManager.coinsDrop = Clip("CoinsDrop");
            audioManager.levelComplete = Clip("LevelComplete");
            audioManager.levelFailed = Clip("LevelFailed");
            audioManager.mouseHitSounds = new[] { Clip("MouseHit") };

            // The bar: four stools, each reached from a point behind it, and two doors out of the drop rays' reach
            var seats = new List<BurgerSeatPosition>();
            for (int i = 0; i < 4; i++)
            {
                float x = -2.25f + 1.5f * i;
                var seat = new GameObject("Seat" + (i + 1)).AddComponent<BurgerSeatPosition>();
                seat.transform.SetParent(bar.transform, false);
                seat.transform.position = new Vector3(x, 0f, 0.6f);
                seat.path = new[] { Point("Approach", seat.transform, new Vector3(x, 0f, 2.5f)), Point("Stool", seat.transform, new Vector3(x, 0f, 0.6f)) };
                seats.Add(seat);
            }
            Transform door1 = Point("Door1", bar.transform, new Vector3(-9f, 0f, 4f));
            door1.rotation = Quaternion.LookRotation(Vector3.right);
            Transform door2 = Point("Door2", bar.transform, new Vector3(9f, 0f, 4f));
            door2.rotation = Quaternion.LookRotation(Vector3.left);

            // Prefabs of what the game makes while it runs
            RectTransform bubbleRect = SceneParts.Rect("OrderBubble", null, Vector2.zero, new Vector2(220f, 90f));
            bubbleRect.gameObject.AddComponent<Image>();
            var bubble = bubbleRect.gameObject.AddComponent<OrderBubble>();
            bubble.iconContainer = SceneParts.Rect("Icons", bubbleRect, Vector2.zero, new Vector2(200f, 60f));
            bubble.countdown = Picture("Countdown", bubbleRect, new Vector2(0f, -40f), new Vector2(200f, 10f), null);
            Engine.MakePrefab(bubbleRect.gameObject);

            ParticleSystem question = Particles("Question", null);
            Engine.MakePrefab(question.gameObject);

            RectTransform coinText = SceneParts.Label("CoinText", null, Vector2.zero).rectTransform;
            coinText.gameObject.AddComponent<FloatingTextAnimationUI>().text = coinText.GetComponent<Text>();
            ParticleSystem coinParticles = Particles("CoinParticles", null);
            coinParticles.gameObject.AddComponent<ParticleSystemSucker>();
            RectTransform coinPile = SceneParts.Rect("CoinPile", null, Vector2.zero, new Vector2(80f, 60f));
            coinPile.gameObject.AddComponent<Image>();
            var coins = coinPile.gameObject.AddComponent<BurgerCoins>();
            coins.floatingCoinTextPrefab = Prefab(coinText);
            coins.coinParticlesPrefab = Prefab(coinParticles.transform).GetComponent<ParticleSystemSucker>();

            customerManager.maleCustomerPrefab = Diner("Male", bubble, question);
            customerManager.femaleCustomerPrefab = Diner("Female", bubble, question);
            customerManager.startPositions = new[] { door1, door2 };
            customerManager.timer = timer;

            gameController.simulateIn2D = true;
            gameController.mainCanvas = canvas;
            gameController.timer = timer;
            gameController.tutorial = tutorial;
            gameController.pauseMenu = pauseMenu;
            gameController.sfxButton = sound;
            gameController.musicButton = music;
            gameController.coinPilePrefab = Prefab(coinPile);
            gameController.inGameInstantiatedParent = customers;
            gameController.inGamePanel = inGame;
            gameController.inGamePanelAnimator = panelToggle;
            gameController.dayText = dayText;
            gameController.earnedTextText = coinsLabel;
            gameController.targetText = targetText;
            gameController.earnedText = earned;
            gameController.progressBar = progress;
            gameController.shareButton = share;
            gameController.menuButton = menuButton;
            gameController.board = board;
            gameController.trashBin = trash;
            gameController.burgerPlate = plate;
            gameController.levelFailedMenu = failed;
            gameController.levelCompleteMenu = complete;
            gameController.barSeatPositions = seats.ToArray();
            gameController.ingredientObjects = ingredientObjects.ToArray();
            gameController.raycastMask = 1 << CustomerLayer;

            scripts.SetActive(true);
            bar.SetActive(true);
            canvasGo.SetActive(true);

            Host.ShowExtra = () => string.Join("\n", Object.FindObjectsOfType<BurgerCustomerController>().OrderBy(c => c.name).Select(Describe));
        }

        static string Describe(BurgerCustomerController customer)
        {
            const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
            object machine = typeof(BurgerCustomerController).GetField("stateMachine", Private).GetValue(customer);
            object state = machine.GetType().GetProperty("CurrentState").GetValue(machine);
            var order = (OrderBubble)typeof(BurgerCustomerController).GetField("currentOrder", Private).GetValue(customer);
            string text = customer.name + ": " + state.GetType().Name;
            if (customer.TargetSeat != null)
                text += " at " + customer.TargetSeat.name;
            if (order.GetOrder().Length > 0)
                text += ", order " + string.Join(" ", order.GetOrder()) + ", " + Mathf.CeilToInt(customer.currentWaitTime) + " s left";
            return text;
        }

        static GameObject Diner(string name, OrderBubble bubble, ParticleSystem question)
        {
            // Made inactive, so that no message runs before its fields are set.
            var go = new GameObject(name);
            go.SetActive(false);
            go.layer = CustomerLayer;
            // The animator comes before the controller, so it applies a CrossFade before the state machine next reads it.
            var animator = go.AddComponent<Animator>();
            animator.applyRootMotion = true;
            animator.DefineState("Walk/Run", 1f);
            animator.DefineState("TurnOnSpot", 0.5f);
            animator.DefineState("E_Impatient_1", 2f);
            animator.DefineState("E_Impatient_2", 2.5f);
            animator.DefineState("E_Angry", 2f);
            animator.DefineState("E_Fast_Eating", 4f, "Eating");
            animator.DefineState("E_Fast_Eating_2", 5f, "Eating");
            var agent = go.AddComponent<NavMeshAgent>();
            agent.speed = 1.5f;
            agent.angularSpeed = 360f;
            agent.stoppingDistance = 0.05f;
            var box = go.AddComponent<BoxCollider>();
            box.center = new Vector3(0f, 0.9f, 0f);
            box.size = new Vector3(0.6f, 1.8f, 0.6f);
            go.AddComponent<AudioSource>();

            var looks = go.AddComponent<DefaultInitializerEx>();
            looks.looks = new[] { new GameObject("Look1"), new GameObject("Look2") };
            foreach (GameObject look in looks.looks)
                look.transform.SetParent(go.transform, false);
            looks.looks[1].SetActive(false);
            var head = go.AddComponent<LookAt>();
            head.head = Point("Head", go.transform, new Vector3(0f, 1.6f, 0f));

            var customer = go.AddComponent<BurgerCustomerController>();
            customer.orderBubblePrefab = bubble;
            customer.questionParticlesPrefab = question;
            customer.eatingCloud = Particles("EatingCloud", go.transform);
            customer.happyAudio = Clip("Happy");
            customer.angryAudio = Clip("Angry");
            customer.impatientAudio = Clip("Impatient");
            foreach (string eating in new[] { "E_Fast_Eating", "E_Fast_Eating_2" })
            {
                var chew = ScriptableObject.CreateInstance<BurgerAnimatorSound>();
                chew.sound = Clip("Eat");
                animator.AddBehaviour(chew, eating);
            }
            Engine.MakePrefab(go);
            go.SetActive(true);
            return go;
        }

        static T Prefab<T>(T part) where T : Component
        {
            Engine.MakePrefab(part.gameObject);
            return part;
        }

        static Image Picture(string name, Transform parent, Vector2 position, Vector2 size, Sprite sprite)
        {
            var image = SceneParts.Rect(name, parent, position, size).gameObject.AddComponent<Image>();
            image.sprite = sprite;
            return image;
        }

        static RectTransform Icon(string name)
        {
            return Picture(name, null, Vector2.zero, new Vector2(70f, 40f), Art("Icons/" + name)).rectTransform;
        }

        static Button MakeButton(string name, Transform parent, Vector2 position, string caption)
        {
            RectTransform rect = SceneParts.Rect(name, parent, position, new Vector2(160f, 50f));
            rect.gameObject.AddComponent<Image>();
            SceneParts.Label("Text", rect, Vector2.zero, caption);
            return rect.gameObject.AddComponent<Button>();
        }

        static AudioToggle MakeAudioToggle(string name, Transform parent, Vector2 position, string parameter)
        {
            RectTransform rect = SceneParts.Rect(name, parent, position, new Vector2(60f, 60f));
            rect.gameObject.AddComponent<Image>();
            rect.gameObject.AddComponent<Toggle>().isOn = true;
            var toggle = rect.gameObject.AddComponent<AudioToggle>();
            toggle.audioMixer = new AudioMixer();
            toggle.audioMixer.Expose(parameter, 0f);
            toggle.audioParamName = parameter;
            return toggle;
        }

        static RectTransform Menu(string name, Transform parent)
        {
            RectTransform rect = SceneParts.Rect(name, parent, Vector2.zero, new Vector2(600f, 500f));
            rect.gameObject.AddComponent<Image>();
            rect.gameObject.AddComponent<CanvasGroup>();
            rect.gameObject.AddComponent<EnableDisableMenus>();
            return rect;
        }

        static ParticleSystem Particles(string name, Transform parent)
        {
            var go = new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent, false);
            return go.AddComponent<ParticleSystem>();
        }

        static AudioSource Source(string name, Transform parent)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            var source = go.AddComponent<AudioSource>();
            source.playOnAwake = false;
            return source;
        }

        static Transform Point(string name, Transform parent, Vector3 position)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.transform.position = position;
            return go.transform;
        }

        static Sprite Art(string path)
        {
            return Resources.Load<Sprite>("BurgerMaker/" + path);
        }

        static AudioClip Clip(string name)
        {
            return Resources.Load<AudioClip>("BurgerMaker/Sounds/" + name);
        }
    }
}
