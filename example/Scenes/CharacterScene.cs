/*
 * Builds the "character" scene in code and installs a text report of its live state. Every object
 * is created under a root named World that stays inactive until the last step, so components added
 * along the way are fully wired before Unity wakes them. BuildPlayer returns the tapped player,
 * and three other steps take it: BuildRemoteCopy clones it, the Spawner holds it, and the equip
 * toggles notify it. The player itself is left inactive here. Child, Box, Ui and Label create
 * parented objects and colliders at local offsets. Describe, set as Host.ShowExtra, reads
 * positions, animator values, equipment, door, gas, tints and the screen points of tappable
 * targets.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The character area's scene: ground, a building, an NPC, a chest, a door, a gas area, the player
    /// (spawned by the Spawner) with a remote copy of it kept in sync through Photon, the portrait
    /// camera, the inventory window and the equip toggles.
    /// </summary>
    public static class CharacterScene
    {
        /// <summary>
        /// Layer index given to the crate. The runner's climb trigger builds its mask from this
        /// same value (1 &lt;&lt; 8 = 256), so the crate and the mask stay in step if it changes.
        /// </summary>
        public const int ClimbableLayer = 8;

        [Scene("character")]
        public static void Build()
        {
            var root = new GameObject("World");
            root.SetActive(false);

            // At (0, 15, -15) and pitched 45 degrees down, the view centre drops 15 over 15 units
            // of depth and meets the ground at the origin. The MainCamera tag lets Camera.main
            // find it in Describe.
            var cam = Child(root, "Main Camera", new Vector3(0f, 15f, -15f));
            cam.tag = "MainCamera";
            cam.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
            cam.AddComponent<Camera>();

            Child(root, "EventSystem", Vector3.zero).AddComponent<EventSystem>();
            var input = Child(root, "Input", Vector3.zero);
            input.AddComponent<TouchInputModuleEx>();
            input.AddComponent<InputManager>();

            var ground = Child(root, "Ground", Vector3.zero);
            // The box is 1 thick and centred at -0.5, so its top face is at y = 0. Its 30 by 30
            // size spans -15 to 15 on x and z.
            Box(ground, new Vector3(0f, -0.5f, 0f), new Vector3(30f, 1f, 30f), false);

            var building = Child(root, "Building", new Vector3(6f, 0f, 6f));
            building.tag = "Building";
            // The collider's centre is at half its height, so the 3 by 3 by 3 box rests on the
            // ground from y = 0 to 3. The same rule places the NPC, chest and crate boxes.
            Box(building, new Vector3(0f, 1.5f, 0f), new Vector3(3f, 3f, 3f), false);
            building.AddComponent<InteractionTarget>();

            var npc = Child(root, "NPC", new Vector3(-6f, 0f, 6f));
            npc.tag = "NPC";
            Box(npc, new Vector3(0f, 0.9f, 0f), new Vector3(0.6f, 1.8f, 0.6f), false);
            npc.AddComponent<InteractionTarget>();

            var chest = Child(root, "Chest", new Vector3(0f, 0f, 5f));
            Box(chest, new Vector3(0f, 0.4f, 0f), new Vector3(1f, 0.8f, 0.6f), false);
            chest.AddComponent<InteractibleObject>();

            var crate = Child(root, "Crate", new Vector3(-4f, 0f, -5f));
            // Only the crate is put on the climbable layer.
            crate.layer = ClimbableLayer;
            Box(crate, new Vector3(0f, 0.5f, 0f), new Vector3(1f, 1f, 1f), false);

            BuildDoor(root);
            BuildGas(root);

            // The remote copy must be built after the player, because it clones everything
            // configured on the player up to this point.
            var player = BuildPlayer(root);
            BuildRemoteCopy(root, player);
            BuildRunner(root);

            var spawner = Child(root, "Spawner", Vector3.zero).AddComponent<Spawner>();
            spawner.player = player;
            // The spawn point sits at the world origin, and the player handed over here is still
            // inactive.
            spawner.spawnPoint = Child(root, "SpawnPoint", new Vector3(0f, 0f, 0f)).transform;

            var portrait = Child(root, "PortraitCamera", Vector3.zero).AddComponent<PortraitCamera>();
            // 256 by 256 colour target with a 16-bit depth buffer.
            portrait.targetTexture = new RenderTexture(256, 256, 16) { name = "Portrait" };
            portrait.portraitPoint.localPosition = new Vector3(0f, 1.6f, 1.2f);
            // The point sits 1.6 up and 1.2 forward, turned 180 degrees about y so it faces back
            // along -z.
            portrait.portraitPoint.localEulerAngles = new Vector3(0f, 180f, 0f);

            var tints = Child(root, "ColorDatabase", Vector3.zero).AddComponent<ColorDatabase>();
            tints.colorDataXml = Resources.Load<TextAsset>("Character/TintColors");
            tints.LoadData(); // what the editor's Reset put in the scene

            var inventory = Child(root, "InventoryManager", Vector3.zero).AddComponent<InventoryManager>();
            // Repeats are separate ItemDTOs with the same id: 12 entries in all, made of 3 Apple,
            // 1 Potion, 7 Stone and 1 Cap.
            inventory.startingItems = new[]
            {
                Item(1, "Apple", ITEM_TYPE.Consumable), Item(1, "Apple", ITEM_TYPE.Consumable), Item(1, "Apple", ITEM_TYPE.Consumable),
                Item(2, "Potion", ITEM_TYPE.Consumable),
                Item(3, "Stone", ITEM_TYPE.Basic), Item(3, "Stone", ITEM_TYPE.Basic), Item(3, "Stone", ITEM_TYPE.Basic),
                Item(3, "Stone", ITEM_TYPE.Basic), Item(3, "Stone", ITEM_TYPE.Basic), Item(3, "Stone", ITEM_TYPE.Basic),
                Item(3, "Stone", ITEM_TYPE.Basic),
                Item(4, "Cap", ITEM_TYPE.Equipable),
            };

            var canvas = Child(root, "Canvas", Vector3.zero);
            // The overlay canvas needs the GraphicRaycaster so the EventSystem can route clicks to
            // its toggles and buttons.
            canvas.AddComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
            canvas.AddComponent<GraphicRaycaster>();
            BuildInventoryWindow(canvas);
            BuildEquipToggles(canvas, player);

            // The lambda captures the player. It looks up the remote copy by path on each call, so
            // the report reflects whatever exists then.
            Host.ShowExtra = () => Describe(player, Host.Find("World/RemotePlayer"));
            root.SetActive(true);
        }

        /// <summary>
        /// The player, moved by taps: its NavMeshAgent walks it and its animator shows the pace.
        /// </summary>
        static GameObject BuildPlayer(GameObject root)
        {
            // The player is made inactive first, so none of its components wake during setup. Its
            // clone starts inactive as well.
            var player = Child(root, "Player", Vector3.zero);
            player.tag = "Player";
            player.SetActive(false);

            var animator = Animated(player);
            var idlePicker = ScriptableObject.CreateInstance<IdleStatePicker>();
            idlePicker.randomMax = 3;
            // Idle gets two random-pick behaviours, IdleStatePicker with randomMax 3 and
            // RandomAnimation with randomMax 4.
            animator.AddBehaviour(idlePicker, "Idle");
            var variant = ScriptableObject.CreateInstance<RandomAnimation>();
            variant.randomMax = 4;
            animator.AddBehaviour(variant, "Idle");
            // The events fire at normalized times 0.1, 0.3, 0.6 and 0.85 in that order: show the
            // umbrella, spawn a sparkle, remove it, hide the umbrella. Their names match the
            // AnimationEnableObject entries set further down.
            animator.AddEvent("Idle", 0.1f, "EnableAnimationObject", "Umbrella");
            animator.AddEvent("Idle", 0.3f, "CreateAnimationObject", "Sparkle");
            animator.AddEvent("Idle", 0.6f, "DestroyAnimationObject", "Sparkle");
            animator.AddEvent("Idle", 0.85f, "DisableAnimationObject", "Umbrella");
            // Sweep is defined with a trailing 1, the same value passed when behaviours are
            // attached to it below.
            animator.DefineState("Sweep", 2f, null, 1);
            // The state is named Broom, the same as the ActiveDeactive entry that holds the actual
            // broom object. Its own items array is left empty. Its start and exit flags are off,
            // and it uses times 0.25 and 0.75 instead.
            var broomState = ScriptableObject.CreateInstance<AnimationItemState>();
            broomState.name = "Broom";
            broomState.activateOnStart = false;
            broomState.activateStartTime = 0.25f;
            broomState.deactivateOnExit = false;
            broomState.deactivateExitTime = 0.75f;
            broomState.items = new GameObject[0];
            animator.AddBehaviour(broomState, "Sweep", 1);
            var dustpanState = ScriptableObject.CreateInstance<AnimationInstantiate>();
            // The dustpan is active from 10% to 40% of Sweep. Its object and parent are set later,
            // once Props exists.
            dustpanState.normalizedActivationTime = 0.1f;
            dustpanState.normalizedDeactivationTime = 0.4f;
            animator.AddBehaviour(dustpanState, "Sweep", 1);

            var agent = player.AddComponent<NavMeshAgent>();
            // An angular speed of 720 degrees per second turns a half circle in 0.25 s. The agent
            // stops within 0.5 units of its target.
            agent.speed = 5f;
            agent.angularSpeed = 720f;
            agent.stoppingDistance = 0.5f;
            // Kinematic, so physics does not push the body and the NavMeshAgent alone moves it.
            player.AddComponent<Rigidbody>().isKinematic = true;
            Capsule(player);

            var view = player.AddComponent<PhotonView>();
            // The remote copy keeps this same viewID and differs only in isMine.
            view.viewID = 1001;
            var network = player.AddComponent<NetworkPlayer>();
            network.animatorToSync = animator;

            // One material instance is shared by body and head, so a tint set on it shows on both
            // renderers.
            var material = new Material(Shader.Find("Character/Tinted")) { name = "PlayerMat" };
            var bodyRenderer = Child(player, "Body", new Vector3(0f, 0.9f, 0f)).AddComponent<MeshRenderer>();
            bodyRenderer.sharedMaterial = material;
            var head = Child(player, "Head", new Vector3(0f, 1.6f, 0f));
            var headRenderer = head.AddComponent<SkinnedMeshRenderer>();
            headRenderer.sharedMesh = new Mesh { name = "HeadMesh" };
            // The frames carry no vertex deltas and only define named weights. Smile is added
            // first, so it is index 0, set to 60 here and read back by Describe.
            headRenderer.sharedMesh.AddBlendShapeFrame("Smile", 100f, null, null, null);
            headRenderer.sharedMesh.AddBlendShapeFrame("Blink", 100f, null, null, null);
            headRenderer.SetBlendShapeWeight(0, 60f);
            headRenderer.sharedMaterial = material;
            var leftEye = Child(head, "LeftEye", new Vector3(-0.05f, 0.05f, 0.1f));
            var rightEye = Child(head, "RightEye", new Vector3(0.05f, 0.05f, 0.1f));

            var models = Child(player, "Models", Vector3.zero);
            // These inactive children are named after the equipable titles used in
            // BuildEquipToggles.
            foreach (string model in new[] { "Cap", "Helmet", "Jacket", "Boots" })
                Child(models, model, Vector3.zero).SetActive(false);
            var slots = Child(player, "Slots", Vector3.zero);

            var props = Child(player, "Props", Vector3.zero);
            var broom = Child(props, "Broom", new Vector3(0.3f, 1f, 0.2f));
            broom.SetActive(false);
            var umbrella = Child(props, "Umbrella", new Vector3(0f, 2f, 0f));
            umbrella.SetActive(false);
            // The sparkle is created with no parent, unlike the props, then passed to
            // Engine.MakePrefab as a template.
            var sparkle = new GameObject("Sparkle");
            sparkle.AddComponent<ParticleSystem>();
            Engine.MakePrefab(sparkle);
            dustpanState.objectToIntantiate = new GameObject("Dustpan");
            dustpanState.localOffset = new Vector3(-0.3f, 0.8f, 0.2f);
            Engine.MakePrefab(dustpanState.objectToIntantiate);
            // BuildRemoteCopy points the clone's AnimationInstantiate at the clone's own Props.
            dustpanState.SetTargetParent(props.transform);

            player.AddComponent<CharacterAgent>();
            player.AddComponent<CharacterNavigator>();

            var colorer = player.AddComponent<CharacterColorer>();
            colorer.source = material;
            // The colorer starts from the shared material and covers both renderers.
            colorer.rendererToColor = new Renderer[] { bodyRenderer, headRenderer };
            var equipment = player.AddComponent<CharacterEquipment>();
            equipment.equipSlots3d = new[]
            {
                Slot(slots, "HeadSlot", EQUIP_SLOT.Head), Slot(slots, "BodySlot", EQUIP_SLOT.Body), Slot(slots, "FeetSlot", EQUIP_SLOT.Feet),
            };
            player.AddComponent<EquipmentManager>();
            player.AddComponent<CharacterInitializer>();

            var items = player.AddComponent<ActiveDeactive>();
            items.animItems = new[] { new ActiveDeactive.AnimationItems { name = "Broom", items = new[] { broom } } };
            var animationObjects = player.AddComponent<AnimationEnableObject>();
            animationObjects.activeObjects = new[] { new AnimationEnableObject.AnimationObject { name = "Umbrella", gameObject = umbrella } };
            animationObjects.createdObjects = new[] { new AnimationEnableObject.AnimationCreatedObject { name = "Sparkle", gameObject = sparkle, parent = props.transform } };
            var eyes = player.AddComponent<CharacterEyesFix>();
            eyes.leftEye = leftEye.transform;
            eyes.rightEye = rightEye.transform;
            eyes.headRenderer = headRenderer;

            // Set last because it refers to components added above. The list holds the movement,
            // initialisation and eye parts plus the NavMeshAgent, and leaves out the animator,
            // colorer and equipment.
            network.unwantedBehaviours = new Behaviour[]
            {
                player.GetComponent<CharacterNavigator>(), player.GetComponent<CharacterAgent>(), agent,
                player.GetComponent<CharacterInitializer>(), eyes,
            };
            return player;
        }

        /// <summary>
        /// The character moved by stick and keys: a rigidbody whose speed comes from the animator's
        /// root motion, through CharacterAgentSM's idle, running and falling states. It sits apart
        /// from the tapped player because both schemes drive the same animator values and body.
        /// </summary>
        static void BuildRunner(GameObject root)
        {
            // Placed 3 units behind the crate at (-4, 0, -5) on the same x, so running along +z
            // reaches it.
            var runner = Child(root, "Runner", new Vector3(-4f, 0f, -8f));
            runner.tag = "Player";
            Animated(runner);
            var body = runner.AddComponent<Rigidbody>();
            // The body is not kinematic, so frozen rotation keeps collisions from tipping the
            // capsule over.
            body.freezeRotation = true;
            Capsule(runner);

            var climb = Child(runner, "ClimbTrigger", new Vector3(0f, 0f, 0.5f));
            // Tagged Player like its parent.
            climb.tag = "Player";
            // The trigger spans y 0 to 1.2 and z 0.3 to 0.7 relative to the runner. That is taller
            // than the 1-unit crate, so it overlaps the crate's whole height.
            Box(climb, new Vector3(0f, 0.6f, 0f), new Vector3(0.4f, 1.2f, 0.4f), true);
            climb.AddComponent<CharacterClimbTrigger>().collisionMask = 1 << ClimbableLayer;

            runner.AddComponent<CharacterAgentSM>();
            runner.AddComponent<CharacterNavigatorEx>();
        }

        static Animator Animated(GameObject go)
        {
            // Root motion is on, so animation clips supply the movement.
            var animator = go.AddComponent<Animator>();
            animator.applyRootMotion = true;
            // Zeroing the float parameters gives the controllers and Describe defined values
            // before any state runs.
            foreach (string p in new[] { "Speed", "RotationAngle", "Direction", "ObstacleHeight", "ObstacleWidth" })
                animator.SetFloat(p, 0f);
            animator.DefineState("Idle", 2f, "Idle");
            animator.DefineState("Climb", 1.5f, "Climb");
            return animator;
        }

        static void Capsule(GameObject go)
        {
            var capsule = go.AddComponent<CapsuleCollider>();
            // A centre of 0.9 with height 1.8 puts the capsule's bottom at y = 0 and its top at
            // 1.8, so the feet rest on the ground.
            capsule.center = new Vector3(0f, 0.9f, 0f);
            capsule.radius = 0.3f;
            capsule.height = 1.8f;
        }

        /// <summary>
        /// The other side's copy of the player: the same object with a PhotonView of the same viewID
        /// that is not mine.
        /// </summary>
        static void BuildRemoteCopy(GameObject root, GameObject player)
        {
            // Cloning an inactive player yields an inactive clone, so the edits below land before
            // its components wake.
            var remote = UnityEngine.Object.Instantiate(player, root.transform);
            remote.name = "RemotePlayer";
            // Untagged, so a lookup by the Player tag cannot return the copy instead of the
            // player.
            remote.tag = "Untagged";
            remote.transform.position = new Vector3(3f, 0f, -3f);
            remote.GetComponent<PhotonView>().isMine = false;
            // Index 0 is the dustpan behaviour, the only AnimationInstantiate added in
            // BuildPlayer.
            remote.GetComponent<Animator>().GetBehaviours<AnimationInstantiate>()[0].SetTargetParent(remote.transform.Find("Props"));
            // Activated here, unlike the player, which stays inactive.
            remote.SetActive(true);
        }

        static void BuildDoor(GameObject root)
        {
            var door = Child(root, "Door", new Vector3(-6f, 0f, -4f));
            // The trigger box spans 3 by 2 by 2 from the ground up. The two leaves sit at x =
            // ±0.75 inside it, and Describe reports their local y angles.
            Box(door, new Vector3(0f, 1f, 0f), new Vector3(3f, 2f, 2f), true);
            var trigger = door.AddComponent<DoorTrigger>();
            trigger.door1 = Child(door, "Door1", new Vector3(-0.75f, 1f, 0f)).transform;
            trigger.door2 = Child(door, "Door2", new Vector3(0.75f, 1f, 0f)).transform;
        }

        static void BuildGas(GameObject root)
        {
            var gas = Child(root, "Gas", new Vector3(6f, 0f, -4f));
            Box(gas, new Vector3(0f, 1f, 0f), new Vector3(3f, 2f, 3f), true);
            var particles = Child(gas, "Particles", new Vector3(0f, 0.5f, 0f)).AddComponent<ParticleSystem>();
            // Particles and sound stay silent until GasTrigger starts them with the clips given
            // below.
            particles.playOnAwake = false;
            gas.AddComponent<AudioSource>().playOnAwake = false;
            var trigger = gas.AddComponent<GasTrigger>();
            trigger.gasParticles = particles;
            trigger.sounds = new[] { Resources.Load<AudioClip>("Character/Sounds/gas1"), Resources.Load<AudioClip>("Character/Sounds/gas2") };
        }

        static void BuildInventoryWindow(GameObject canvas)
        {
            // Ui positions are offsets from the parent's centre, so this window sits right of and
            // below the canvas centre.
            var window = Ui(canvas, "Inventory", new Vector2(380f, -240f), new Vector2(480f, 240f));
            window.AddComponent<Image>();
            var view = window.AddComponent<InventoryView>();
            view.labelText = Label(window, "Title", new Vector2(-120f, 100f), "Inventory");

            var tabs = Ui(window, "Tabs", new Vector2(0f, 60f), new Vector2(460f, 40f));
            var group = tabs.AddComponent<ToggleGroup>();
            var tabPanel = tabs.AddComponent<InventoryTabPanel>();
            var types = new[] { ITEM_TYPE.Basic, ITEM_TYPE.Consumable, ITEM_TYPE.Equipable };
            tabPanel.tabToggles = new InventoryTabButton[types.Length];
            for (int i = 0; i < types.Length; i++)
            {
                // x = -150 + 150·i gives -150, 0 and 150 for the three tabs. Each is 140 wide,
                // leaving 10-pixel gaps. Tab order matches the types array, and only the first
                // starts on.
                var tab = Ui(tabs, types[i].ToString(), new Vector2(-150f + 150f * i, 0f), new Vector2(140f, 40f));
                var toggle = tab.AddComponent<Toggle>();
                toggle.group = group;
                toggle.isOn = i == 0;
                Label(tab, "Label", Vector2.zero, types[i].ToString());
                tabPanel.tabToggles[i] = tab.AddComponent<InventoryTabButton>();
                tabPanel.tabToggles[i].type = types[i];
            }

            var slotPanel = Ui(window, "Slots", new Vector2(0f, -40f), new Vector2(460f, 120f)).AddComponent<InventorySlotPanel>();
            // The slot template is built without a parent, with an icon and an initially empty
            // count label, then made a prefab for the panel.
            var slot = new GameObject("Slot", typeof(RectTransform));
            var inventorySlot = slot.AddComponent<InventorySlot>();
            inventorySlot.icon = Ui(slot, "Icon", Vector2.zero, new Vector2(64f, 64f)).AddComponent<Image>();
            inventorySlot.count = Label(slot, "Count", new Vector2(20f, -20f), "");
            Engine.MakePrefab(slot);
            slotPanel.slotPrefab = inventorySlot;

            var close = Ui(window, "Close", new Vector2(200f, 100f), new Vector2(60f, 30f));
            close.AddComponent<Image>();
            // Close is wired directly to the view. Describe reports "Inventory window closed" once
            // the window can no longer be found by path.
            close.AddComponent<Button>().onClick.AddListener(view.Close);
            Label(close, "Label", Vector2.zero, "Close");
        }

        static void BuildEquipToggles(GameObject canvas, GameObject player)
        {
            var panel = Ui(canvas, "Equipment", new Vector2(-520f, 200f), new Vector2(200f, 240f));
            var headGroup = panel.AddComponent<ToggleGroup>();
            // Cap and Helmet share this group, so at most one head item is on. allowSwitchOff lets
            // both be off. Jacket and Boots toggle on their own.
            headGroup.allowSwitchOff = true;
            // Ids 11 to 14 are distinct from the inventory's item ids 1 to 4.
            var items = new[] { Equipable(11, "Cap", EQUIP_SLOT.Head), Equipable(12, "Helmet", EQUIP_SLOT.Head), Equipable(13, "Jacket", EQUIP_SLOT.Body), Equipable(14, "Boots", EQUIP_SLOT.Feet) };
            for (int i = 0; i < items.Length; i++)
            {
                // y = 90 - 60·i stacks the four toggles at 90, 30, -30 and -90.
                var go = Ui(panel, items[i].title, new Vector2(0f, 90f - 60f * i), new Vector2(180f, 50f));
                var toggle = go.AddComponent<Toggle>();
                if (items[i].equipSlot == EQUIP_SLOT.Head)
                    toggle.group = headGroup;
                Label(go, "Label", Vector2.zero, items[i].title);
                var equipToggle = go.AddComponent<EquipableItemToggle>();
                equipToggle.itemData = items[i];
                // The new value is ignored, and every change notifies the player. Switching from
                // Cap to Helmet in the group turns Cap off and Helmet on, which raises two
                // notifications.
                toggle.onValueChanged.AddListener(on => equipToggle.NotifyEquipHandler(player));
            }
        }

        static EquipableItemData Equipable(int id, string title, EQUIP_SLOT slot)
        {
            var data = ScriptableObject.CreateInstance<EquipableItemData>();
            data.name = title;
            data.id = id;
            data.title = title;
            data.equipSlot = slot;
            // Same icon path scheme as Item, so a title such as Cap loads the same sprite in both
            // lists.
            data.icon = Resources.Load<Sprite>("Character/Icons/" + title);
            return data;
        }

        static ItemDTO Item(int id, string title, ITEM_TYPE type)
        {
            return new ItemDTO(id, title, type, Resources.Load<Sprite>("Character/Icons/" + title));
        }

        static EquipSlot Slot(GameObject parent, string name, EQUIP_SLOT type)
        {
            var slot = Child(parent, name, Vector3.zero).AddComponent<EquipSlot>();
            // The slot type is stored through Host.Set under the field name slotType.
            Host.Set(slot, "slotType", type);
            return slot;
        }

        static GameObject Child(GameObject parent, string name, Vector3 localPosition)
        {
            var go = new GameObject(name);
            // Passing false keeps the new object's local transform as given instead of preserving
            // a world pose, so localPosition is relative to the parent.
            go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = localPosition;
            return go;
        }

        static void Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
        {
            var box = go.AddComponent<BoxCollider>();
            box.center = center;
            box.size = size;
            box.isTrigger = trigger;
        }

        static GameObject Ui(GameObject parent, string name, Vector2 position, Vector2 size)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            // A new RectTransform has centred anchors, so anchoredPosition is an offset from the
            // parent's centre and sizeDelta is the full size.
            var rect = (RectTransform)go.transform;
            rect.sizeDelta = size;
            rect.anchoredPosition = position;
            return go;
        }

        static Text Label(GameObject parent, string name, Vector2 position, string text)
        {
            var label = Ui(parent, name, position, new Vector2(160f, 30f)).AddComponent<Text>();
            label.text = text;
            // Labels do not catch raycasts, so clicks pass to the toggle or button under them.
            label.raycastTarget = false;
            return label;
        }

        static string Describe(GameObject player, GameObject remote)
        {
            var sb = new StringBuilder();
            var runner = Host.Find("World/Runner");
            var runnerAnimator = runner.GetComponent<Animator>();
            sb.AppendLine("Runner at " + V(runner.transform.position) + " facing " + F(runner.transform.eulerAngles.y)
                + ", state " + runner.GetComponent<CharacterAgentSM>().GetStateMachine().CurrentState.GetType().Name
                + ", animator Speed=" + F(runnerAnimator.GetFloat("Speed")) + " ObstacleHeight=" + F(runnerAnimator.GetFloat("ObstacleHeight"))
                + " ObstacleWidth=" + F(runnerAnimator.GetFloat("ObstacleWidth")));
            // Player details are reported only while the player is active, because it starts
            // inactive until something activates it.
            if (player != null && player.activeInHierarchy)
            {
                var animator = player.GetComponent<Animator>();
                sb.AppendLine("Player at " + V(player.transform.position) + " facing " + F(player.transform.eulerAngles.y)
                    + ", navigator " + player.GetComponent<CharacterNavigator>().CurrentState);
                sb.AppendLine("Player animator Speed=" + F(animator.GetFloat("Speed")) + " RotationAngle=" + F(animator.GetFloat("RotationAngle"))
                    + " RandomIdle=" + animator.GetInteger("RandomIdle") + " RandomIndex=" + animator.GetInteger("RandomIndex"));
                var material = player.transform.Find("Body").GetComponent<Renderer>().sharedMaterial;
                sb.AppendLine("Player head Smile=" + F(player.transform.Find("Head").GetComponent<SkinnedMeshRenderer>().GetBlendShapeWeight(0)));
                sb.AppendLine("Player colours main=" + Utils.ColorToHex(material.GetColor("_MainColor")) + " secondary=" + Utils.ColorToHex(material.GetColor("_SecondaryColor")));
                // A null result prints as "nothing". Otherwise each item prints as slot=title.
                var worn = player.GetComponent<CharacterEquipment>().GetItems();
                sb.AppendLine("Player wears: " + (worn == null ? "nothing" : string.Join(", ", Array.ConvertAll(worn, i => i.equipSlot + "=" + i.title))));
            }
            if (remote != null)
            {
                var animator = remote.GetComponent<Animator>();
                sb.AppendLine("RemotePlayer at " + V(remote.transform.position) + " facing " + F(remote.transform.eulerAngles.y)
                    + ", animator Speed=" + F(animator.GetFloat("Speed")) + " RotationAngle=" + F(animator.GetFloat("RotationAngle"))
                    + ", head Smile=" + F(remote.transform.Find("Head").GetComponent<SkinnedMeshRenderer>().GetBlendShapeWeight(0)));
            }
            var door = Host.Find("World/Door");
            sb.AppendLine("Door leaves at " + F(door.transform.Find("Door1").localEulerAngles.y) + " and " + F(door.transform.Find("Door2").localEulerAngles.y) + " degrees");
            var gas = Host.Find("World/Gas");
            sb.AppendLine("Gas particles " + (gas.GetComponentInChildren<ParticleSystem>().isPlaying ? "playing" : "stopped")
                + ", sounds played: " + string.Join(", ", gas.GetComponent<AudioSource>().Played.ConvertAll(c => c.name)));
            if (ColorDatabase.Instance != null)
            {
                sb.Append("Tint catalogue:");
                foreach (GENDER gender in new[] { GENDER.male, GENDER.female })
                {
                    sb.Append(" " + gender);
                    // For each gender, lists colour names from index 0 up to, but not including,
                    // the first one named Magenta.
                    for (int i = 0; ColorDatabase.Instance.GetColor(i, gender).name != "Magenta"; i++)
                        sb.Append(" " + ColorDatabase.Instance.GetColor(i, gender).name);
                    sb.Append(";");
                }
                sb.AppendLine();
            }
            var window = Host.Find("World/Canvas/Inventory");
            sb.AppendLine(window == null ? "Inventory window closed" : "Inventory window at " + V(window.transform.position));
            var portrait = Host.Find("World/PortraitCamera").GetComponent<Camera>();
            sb.AppendLine("Portrait renders: " + portrait.renderCount);
            sb.Append("Tap with 'mouse X Y' and 'key Mouse0' at:");
            foreach (string target in new[] { "Building", "NPC", "Chest", "Door", "Gas", "Crate" })
            {
                // Each target's collider bounds centre is projected through the main camera and
                // rounded to whole pixels, ready for the mouse command.
                Vector3 p = Camera.main.WorldToScreenPoint(Host.Find("World/" + target).GetComponent<Collider>().bounds.center);
                sb.Append(" " + target + " " + Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y) + ";");
            }
            return sb.ToString();
        }

        static string F(float v)
        {
            // "0.##" keeps at most two decimals and drops trailing zeros: 2.5 gives "2.5", 3 gives
            // "3", 0.126 gives "0.13". The invariant culture always uses a dot.
            return v.ToString("0.##", CultureInfo.InvariantCulture);
        }

        static string V(Vector3 v)
        {
            // Prints a vector as "(x, y, z)", each part formatted by F.
            return "(" + F(v.x) + ", " + F(v.y) + ", " + F(v.z) + ")";
        }
    }
}
