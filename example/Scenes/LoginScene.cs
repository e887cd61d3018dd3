/*
 * Builds the login scene in code: it starts a local BackendServer and points Endpoint.serverBase
 * at it, then creates the ship, camera, event system, Scripts object and canvas while each is
 * inactive, so components get their fields before they wake. Each login state gets one panel,
 * stored at the state's enum index in the state machine's statePanels, and the buttons move
 * between states through ChangeState. The popup manager gets a prefab built by MessagePopupPrefab,
 * and the helpers Field, Input, MakeButton and MakeToggle make the repeated widgets. All roots are
 * switched on together at the end, and Describe feeds Host.ShowExtra with a text summary of
 * camera, character, quality, music volume and title layout.
 */
using System.Globalization;
using System.Linq;
using Backend;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using LoginState = LoginSceneStateMachine.LoginState;

namespace Example
{
    /// <summary>
    /// The login scene: the ship with the camera that follows it, and a canvas with one panel a state of the login
    /// flow (tap to log in, the login dialog, the login and register forms, character customisation), the popup
    /// manager with its message-popup prefab and a help popup, and the general UI pieces beside them: a page swapper,
    /// the quality buttons, a music toggle on an audio mixer, a letter-spaced title and a fading menu. The game server
    /// is its stand-in, started here on this machine.
    /// </summary>
    public static class LoginScene
    {
        /// <summary>
        /// Holds the backend across builds of the scene, so a rebuild can dispose the previous
        /// instance before starting another one.
        /// </summary>
        static BackendServer server;

        /// <summary>
        /// Starts a fresh backend stand-in for the scene and points the game's server setting at it.
        /// </summary>
        public static void StartBackend()
        {
            // Disposing first keeps at most one server referenced here; on the first call the
            // field is null and nothing is disposed.
            if (server != null)
                server.Dispose();
            server = new BackendServer();
            // Endpoint.serverBase is static, so every request made through Endpoint goes to this
            // server's Url until StartBackend runs again.
            Endpoint.serverBase = server.Url;
        }

        [Scene("login")]
        public static void Build()
        {
            // Build restarts the backend before creating any object, so each build of the scene
            // begins against a fresh server.
            StartBackend();

            var ship = new GameObject("Ship");
            // Created inactive so components added below don't run Awake or OnEnable until every
            // field is set; all five roots are activated together at the end of Build.
            ship.SetActive(false);
            ship.transform.position = new Vector3(0f, 0f, 20f);
            // Turned 180 degrees about Y, so its forward points along -Z, toward the camera's
            // starting place at z 10.
            ship.transform.rotation = Quaternion.Euler(0f, 180f, 0f);

            // EndPoint is only a transform target; it is handed to the camera's
            // EndLevelCameraTransition below.
            var endPoint = new GameObject("EndPoint").transform;
            endPoint.position = new Vector3(0f, 40f, -60f);
            endPoint.rotation = Quaternion.Euler(30f, 0f, 0f);

            var cameraGo = new GameObject("Main Camera");
            cameraGo.SetActive(false);
            cameraGo.tag = "MainCamera";
            cameraGo.transform.position = new Vector3(0f, 4f, 10f);
            cameraGo.AddComponent<Camera>();
            var follow = cameraGo.AddComponent<SmoothFollowTarget>();
            follow.target = ship.transform;
            follow.positionOffset = new Vector3(-2f, 3f, -8f);
            follow.lookAtOffset = new Vector3(0f, 1f, 0f);
            var sceneCamera = cameraGo.AddComponent<LoginSceneCamera>();
            sceneCamera.cameraFollowScript = follow;
            sceneCamera.ship = ship.transform;
            // GetComponent rather than AddComponent: the transition component has to be on the
            // camera already at this point, or the call returns null and setting endPoint throws.
            cameraGo.GetComponent<EndLevelCameraTransition>().endPoint = endPoint;

            var eventSystem = new GameObject("EventSystem");
            eventSystem.SetActive(false);
            eventSystem.AddComponent<EventSystem>();
            eventSystem.AddComponent<StandaloneInputModule>();

            var scripts = new GameObject("Scripts");
            scripts.SetActive(false);
            var stateMachine = scripts.AddComponent<LoginSceneStateMachine>();
            stateMachine.sceneCamera = sceneCamera;
            // The flow starts at TapToLogin, whose panel is the caption with the single Tap
            // button.
            stateMachine.initialState = LoginState.TapToLogin;
            // Describe reads this component back through CharacterCreateManager.Instance instead
            // of keeping a reference to it.
            scripts.AddComponent<CharacterCreateManager>();
            scripts.AddComponent<PushNotificationsController>();

            var canvasGo = new GameObject("Canvas", typeof(RectTransform));
            canvasGo.SetActive(false);
            var canvas = canvasGo.AddComponent<Canvas>();
            Transform ui = canvasGo.transform;
            var popups = canvasGo.AddComponent<PopupManager>();
            popups.mainCanvas = canvas;
            // The prefab is built once here, off the canvas, and stored as the manager's
            // messagePopupPrefab.
            popups.messagePopupPrefab = MessagePopupPrefab();

            // One panel a state, in the order of LoginState
            var panels = new GameObject[System.Enum.GetValues(typeof(LoginState)).Length];

            // Each panel's slot is its LoginState value cast to int, which needs the enum's values
            // to run from 0 without gaps; the array is sized by the count of values, so
            // FinishRegister, which gets no panel here, leaves a null slot.
            RectTransform tap = SceneParts.Rect("TapToLogin", ui, Vector2.zero, new Vector2(1280f, 720f));
            SceneParts.Label("Caption", tap, Vector2.zero, "Tap to log in");
            // Tapping moves to LoginDialog, which offers the login and register forms.
            MakeButton("Tap", tap, new Vector2(0f, -100f), "Tap").onClick.AddListener(() => stateMachine.ChangeState(LoginState.LoginDialog));
            panels[(int)LoginState.TapToLogin] = tap.gameObject;

            RectTransform dialog = SceneParts.Rect("LoginDialog", ui, Vector2.zero, new Vector2(400f, 300f));
            MakeButton("Login", dialog, new Vector2(0f, 50f), "Log in").onClick.AddListener(() => stateMachine.ChangeState(LoginState.Login));
            MakeButton("Register", dialog, new Vector2(0f, -50f), "Register").onClick.AddListener(() => stateMachine.ChangeState(LoginState.Register));
            panels[(int)LoginState.LoginDialog] = dialog.gameObject;

            RectTransform login = SceneParts.Rect("Login", ui, Vector2.zero, new Vector2(400f, 400f));
            var loginManager = login.gameObject.AddComponent<LoginManager>();
            // Field's third argument is the minimum length, 3 for the username and 6 for
            // passwords; the last argument switches on password masking.
            loginManager.username = Field("Username", login, new Vector2(0f, 120f), 3, false);
            loginManager.password = Field("Password", login, new Vector2(0f, 40f), 6, true);
            // Submit and Forgot call LoginManager directly; only Back changes state from here.
            MakeButton("Submit", login, new Vector2(0f, -60f), "Log in").onClick.AddListener(loginManager.OnLoginButtonPressed);
            MakeButton("Forgot", login, new Vector2(0f, -120f), "Forgot password?").onClick.AddListener(loginManager.ForgotPassword);
            MakeButton("Back", login, new Vector2(0f, -180f), "Back").onClick.AddListener(() => stateMachine.ChangeState(LoginState.LoginDialog));
            panels[(int)LoginState.Login] = login.gameObject;

            RectTransform register = SceneParts.Rect("Register", ui, Vector2.zero, new Vector2(400f, 500f));
            var registerManager = register.gameObject.AddComponent<RegisterManager>();
            registerManager.username = Field("Username", register, new Vector2(0f, 180f), 3, false);
            // Age is a plain InputField without a ValidationField, so it has no minimum length and
            // no error label.
            InputField age = Input("Age", register, new Vector2(0f, 100f), false);
            age.contentType = InputField.ContentType.IntegerNumber;
            // Starts with the text 8, so the age isn't empty if the user never edits it.
            age.text = "8";
            // The manager gets the Text component that shows the typed digits, not the InputField
            // itself.
            registerManager.age = age.textComponent;
            registerManager.password = Field("Password", register, new Vector2(0f, 20f), 6, true);
            registerManager.confirmPassword = Field("Confirm", register, new Vector2(0f, -60f), 6, true);
            // Next goes to RegisterManager.FinishRegistration instead of changing state here.
            MakeButton("Next", register, new Vector2(0f, -140f), "Next").onClick.AddListener(registerManager.FinishRegistration);
            MakeButton("Back", register, new Vector2(0f, -200f), "Back").onClick.AddListener(() => stateMachine.ChangeState(LoginState.LoginDialog));
            panels[(int)LoginState.Register] = register.gameObject;

            RectTransform customize = SceneParts.Rect("CustomizeCharacter", ui, Vector2.zero, new Vector2(400f, 300f));
            // The ToggleGroup keeps male and female from both being on at once.
            var genders = customize.gameObject.AddComponent<ToggleGroup>();
            Toggle male = MakeToggle("Male", customize, new Vector2(-100f, 50f), "Male");
            male.group = genders;
            // isOn is set before the listener is added, so sceneCamera.MaleToggle isn't called for
            // this starting value.
            male.isOn = true;
            male.onValueChanged.AddListener(sceneCamera.MaleToggle);
            Toggle female = MakeToggle("Female", customize, new Vector2(100f, 50f), "Female");
            female.group = genders;
            female.onValueChanged.AddListener(sceneCamera.FemaleToggle);
            // Done asks for FinishRegister, the one state left without a panel in the array.
            MakeButton("Done", customize, new Vector2(0f, -50f), "Done").onClick.AddListener(() => stateMachine.ChangeState(LoginState.FinishRegister));
            MakeButton("Back", customize, new Vector2(0f, -110f), "Back").onClick.AddListener(() => stateMachine.ChangeState(LoginState.LoginDialog));
            panels[(int)LoginState.CustomizeCharacter] = customize.gameObject;
            // Assigned once all five panels are in their slots.
            stateMachine.statePanels = panels;

            // A help popup opened over the scene, which can create a copy of its details popup on top
            RectTransform help = SceneParts.Rect("HelpPopup", ui, Vector2.zero, new Vector2(500f, 300f));
            // Hidden until the Help button passes it to popups.Open.
            help.gameObject.SetActive(false);
            SceneParts.Label("Text", help, new Vector2(0f, 80f), "Log in or register to play.");
            // Parented to the canvas rather than to help, so its visibility doesn't depend on the
            // help popup being active.
            RectTransform details = SceneParts.Rect("DetailsPopup", ui, Vector2.zero, new Vector2(400f, 200f));
            details.gameObject.SetActive(false);
            SceneParts.Label("Text", details, Vector2.zero, "Accounts live on the game server.");
            MakeButton("Close", details, new Vector2(0f, -60f), "Close").onClick.AddListener(() => popups.CloseCurrent(true));
            MakeButton("Details", help, new Vector2(-120f, -80f), "Details").onClick.AddListener(() => popups.Create(details.gameObject));
            MakeButton("Close", help, new Vector2(120f, -80f), "Close").onClick.AddListener(() => popups.CloseCurrent(false));
            MakeButton("Help", ui, new Vector2(600f, 320f), "?").onClick.AddListener(() => popups.Open(help.gameObject));
            MakeButton("ClearPopups", ui, new Vector2(600f, 260f), "Clear").onClick.AddListener(popups.ClearPopups);

            // General UI pieces
            RectTransform pages = SceneParts.Rect("Pages", ui, new Vector2(-500f, -300f), new Vector2(240f, 60f));
            var swapper = pages.gameObject.AddComponent<PageSwapper>();
            var pageGroup = pages.gameObject.AddComponent<ToggleGroup>();
            // Makes toggles Page1 to Page3, 60 units apart: i = 1, 2, 3 gives x -60, 0 and 60.
            // ToArray fixes the list before the loop below puts each toggle into the group.
            swapper.toggles = Enumerable.Range(1, 3).Select(i => MakeToggle("Page" + i, pages, new Vector2(-60f + 60f * (i - 1), 0f), i.ToString())).ToArray();
            foreach (Toggle page in swapper.toggles)
                page.group = pageGroup;
            // Previous and Next sit at x -140 and 140, outside the outer page toggles at -60 and
            // 60.
            MakeButton("Previous", pages, new Vector2(-140f, 0f), "<").onClick.AddListener(swapper.Previous);
            MakeButton("Next", pages, new Vector2(140f, 0f), ">").onClick.AddListener(swapper.Next);

            RectTransform quality = SceneParts.Rect("Quality", ui, new Vector2(-500f, -200f), new Vector2(240f, 60f));
            var changeQuality = quality.gameObject.AddComponent<ChangeQuality>();
            MakeButton("Up", quality, new Vector2(60f, 0f), "+").onClick.AddListener(changeQuality.QualityUP);
            MakeButton("Down", quality, new Vector2(-60f, 0f), "-").onClick.AddListener(changeQuality.QualityDown);

            // MusicVolume is the parameter name given to the AudioToggle below and read back by
            // Describe with GetFloat; -10 is the value passed to Expose for it.
            var mixer = new AudioMixer { name = "MainMixer" };
            mixer.Expose("MusicVolume", -10f);
            Toggle music = MakeToggle("Music", ui, new Vector2(500f, -300f), "Music");
            var audioToggle = music.gameObject.AddComponent<AudioToggle>();
            audioToggle.audioMixer = mixer;
            audioToggle.audioParamName = "MusicVolume";

            Text title = SceneParts.Label("Title", ui, new Vector2(0f, 300f), "LOGIN");
            title.fontSize = 40;
            title.alignment = TextAnchor.MiddleCenter;
            // Describe prints the x positions of the glyphs laid out with this spacing of 25.
            title.gameObject.AddComponent<LetterSpacing>().spacing = 25f;

            RectTransform menu = SceneParts.Rect("Menu", ui, new Vector2(0f, -300f), new Vector2(400f, 80f));
            menu.gameObject.AddComponent<CanvasGroup>();
            var menuFader = menu.gameObject.AddComponent<EnableDisableMenus>();
            SceneParts.Label("Text", menu, Vector2.zero, "Settings");
            MakeButton("OpenMenu", ui, new Vector2(-200f, -240f), "Settings").onClick.AddListener(menuFader.Enable);
            MakeButton("CloseMenu", ui, new Vector2(200f, -240f), "Close settings").onClick.AddListener(menuFader.Disable);

            // The lambda captures the camera, mixer and title, so each call builds a fresh summary
            // from their current state.
            Host.ShowExtra = () => Describe(sceneCamera, mixer, title);

            // Nothing was active until here; Scripts, which holds the state machine, is switched
            // on after the canvas that contains its panels.
            ship.SetActive(true);
            cameraGo.SetActive(true);
            eventSystem.SetActive(true);
            canvasGo.SetActive(true);
            scripts.SetActive(true);
        }

        /// <summary>
        /// Builds four lines: camera position with its parent's name and a marker while moving, the
        /// character fields from CharacterCreateManager.Instance, the quality level's name with the
        /// music volume in dB, and the title's glyph x positions.
        /// </summary>
        static string Describe(LoginSceneCamera sceneCamera, AudioMixer mixer, Text title)
        {
            Transform camera = sceneCamera.transform;
            CharacterCreateManager character = CharacterCreateManager.Instance;
            float volume;
            mixer.GetFloat("MusicVolume", out volume);
            // Keeps every sixth vertex, one per glyph when each glyph has six: indices 0, 6 and 12
            // give the first vertex of glyphs 1, 2 and 3; each x prints with invariant culture and
            // at most one decimal, so 12.34 becomes 12.3.
            var glyphs = title.canvasRenderer.vertices.Where((v, i) => i % 6 == 0).Select(v => v.position.x.ToString("0.#", CultureInfo.InvariantCulture));
            // The parent's name appears only when the camera has a parent, and (moving) only while
            // InTransition is true.
            return "Camera: position " + camera.position + (camera.parent != null ? " under " + camera.parent.name : "")
                + (sceneCamera.InTransition ? " (moving)" : "") + "\n"
                + "Character: username \"" + character.username + "\", age " + character.age + ", race " + character.race + ", gender " + character.gender + "\n"
                + "Quality: " + QualitySettings.names[QualitySettings.GetQualityLevel()] + "; music volume " + volume + " dB\n"
                + "Title glyphs at x: " + string.Join(" ", glyphs);
        }

        /// <summary>
        /// Built with a null parent so the prefab isn't part of the canvas; MakePrefab runs only
        /// after the text and OK button are attached.
        /// </summary>
        static GameObject MessagePopupPrefab()
        {
            RectTransform popup = SceneParts.Rect("MessagePopup", null, Vector2.zero, new Vector2(500f, 240f));
            var message = popup.gameObject.AddComponent<MessagePopup>();
            message.text = SceneParts.Label("Text", popup, new Vector2(0f, 40f));
            message.button = MakeButton("OK", popup, new Vector2(0f, -60f), "OK");
            Engine.MakePrefab(popup.gameObject);
            return popup.gameObject;
        }

        /// <summary>
        /// Wraps Input with a ValidationField holding the minimum length and its own error label,
        /// placed 260 units to the right of the input and hidden at start.
        /// </summary>
        static ValidationField Field(string name, Transform parent, Vector2 position, int minLength, bool password)
        {
            InputField input = Input(name, parent, position, password);
            var field = input.gameObject.AddComponent<ValidationField>();
            field.minLength = minLength;
            field.errorText = SceneParts.Label("Error", input.transform, new Vector2(260f, 0f));
            field.errorText.gameObject.SetActive(false);
            return field;
        }

        /// <summary>
        /// Makes a 300 by 40 input with an Image background, a Text for what is typed and a
        /// placeholder Text showing the field's name; password fields switch contentType to
        /// Password.
        /// </summary>
        static InputField Input(string name, Transform parent, Vector2 position, bool password)
        {
            RectTransform rect = SceneParts.Rect(name, parent, position, new Vector2(300f, 40f));
            rect.gameObject.AddComponent<Image>();
            var input = rect.gameObject.AddComponent<InputField>();
            input.textComponent = SceneParts.Label("Text", rect, Vector2.zero);
            input.placeholder = SceneParts.Label("Placeholder", rect, Vector2.zero, name);
            if (password)
                input.contentType = InputField.ContentType.Password;
            return input;
        }

        /// <summary>
        /// Buttons are 160 by 40, with their Image as the target graphic for state transitions and
        /// a caption Text centred on them.
        /// </summary>
        static Button MakeButton(string name, Transform parent, Vector2 position, string caption)
        {
            RectTransform rect = SceneParts.Rect(name, parent, position, new Vector2(160f, 40f));
            var button = rect.gameObject.AddComponent<Button>();
            button.targetGraphic = rect.gameObject.AddComponent<Image>();
            SceneParts.Label("Text", rect, Vector2.zero, caption);
            return button;
        }

        /// <summary>
        /// Toggles are 100 by 40, with the Image as target graphic and the caption offset 40 units
        /// to the right.
        /// </summary>
        static Toggle MakeToggle(string name, Transform parent, Vector2 position, string caption)
        {
            RectTransform rect = SceneParts.Rect(name, parent, position, new Vector2(100f, 40f));
            var toggle = rect.gameObject.AddComponent<Toggle>();
            toggle.targetGraphic = rect.gameObject.AddComponent<Image>();
            SceneParts.Label("Label", rect, new Vector2(40f, 0f), caption);
            return toggle;
        }
    }
}
