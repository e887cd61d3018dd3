/*
 * Plays the character scene, and once the disco scene, by turning world points into screen taps,
 * sending keys and axes, and stepping or waiting. World/Player walks to tapped points,
 * World/RemotePlayer follows it as a networked copy, and World/Runner is moved by
 * CharacterAgentSM, whose current state is read by type name. Equipment is read back as slot=title
 * pairs and checked against PlayerPrefs. The Jobs region plays the scene as a user would, Rules
 * checks the logic under it, and the last region covers movement and climbing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CharacterTests
{
    static GameObject Player { get { return Host.Find("World/Player"); } }
    static GameObject Remote { get { return Host.Find("World/RemotePlayer"); } }
    static GameObject Runner { get { return Host.Find("World/Runner"); } }

    static void Start()
    {
        PlayerPrefs.DeleteAll();
        Host.Start("character");
    }

    static string Tap(Vector3 world, bool twice = false)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(world);
        // InvariantCulture keeps a point as the decimal mark in the command text; a double tap is
        // a second Mouse0 press right after.
        string output = Host.Exec(string.Format(CultureInfo.InvariantCulture, "mouse {0} {1}", p.x, p.y)) + Host.Exec("key Mouse0");
        return twice ? output + Host.Exec("key Mouse0") : output;
    }

    static string Wait(float seconds)
    {
        return Host.Exec(string.Format(CultureInfo.InvariantCulture, "wait {0}", seconds));
    }

    static float Flat(Vector3 a, Vector3 b)
    {
        // Distance on the ground plane only, ignoring height.
        return Vector2.Distance(new Vector2(a.x, a.z), new Vector2(b.x, b.z));
    }

    static string RunnerState()
    {
        return Runner.GetComponent<CharacterAgentSM>().GetStateMachine().CurrentState.GetType().Name;
    }

    static string Worn()
    {
        EquipableItem[] items = Player.GetComponent<CharacterEquipment>().GetItems();
        // Reads as "Head=Helmet,Body=Jacket"; empty when nothing is worn, since GetItems then
        // returns null.
        return items == null ? "" : string.Join(",", items.Select(i => i.equipSlot + "=" + i.title));
    }

    #region Jobs
    /// <summary>
    /// A single tap walks, with a top Speed of 1.9-2; a double tap runs, at 4-5. The maximum is
    /// taken over 120 single frames, then 2 more seconds let the player arrive and stop.
    /// </summary>
    [Theory]
    [InlineData(false, 1.9f, 2f)]
    [InlineData(true, 4f, 5f)]
    public void TapOnTheGroundWalksThereAndADoubleTapRuns(bool doubleTap, float minPace, float maxPace)
    {
        Start();
        var target = new Vector3(4f, 0f, -3f);
        Tap(target, doubleTap);

        float pace = 0f;
        for (int i = 0; i < 120; i++)
        {
            Engine.Step(1);
            pace = Math.Max(pace, Player.GetComponent<Animator>().GetFloat("Speed"));
        }
        Wait(2f);

        Assert.InRange(pace, minPace, maxPace);
        Assert.True(Flat(Player.transform.position, target) <= 0.5f);
        Assert.Equal(CHARACTER_STATE.OscarMike, Player.GetComponent<CharacterNavigator>().CurrentState);
        Assert.True(Player.GetComponent<Animator>().GetFloat("Speed") < 0.05f);
    }

    [Fact]
    public void ATapOnTheInventoryWindowIsIgnored()
    {
        Start();
        Wait(1f);

        // (1020, 120) is where the inventory window comes to rest, so this tap lands on the
        // window.
        Host.Exec("mouse 1020 120");
        Host.Exec("key Mouse0");
        Wait(1f);

        Assert.Equal(Vector3.zero, Player.transform.position);
        Assert.Equal(CHARACTER_STATE.Idle, Player.GetComponent<CharacterNavigator>().CurrentState);
    }

    /// <summary>
    /// A building or an NPC is walked to and then logs its interaction, and the path is cleared on
    /// arrival; tapping the player itself moves nothing.
    /// </summary>
    [Theory]
    [InlineData("Building", "Building interacts")]
    [InlineData("NPC", "NPC interacts")]
    [InlineData("Player", null)]
    public void TapOnABuildingOrNpcWalksThereThenInteracts(string target, string expected)
    {
        Start();
        GameObject go = Host.Find("World/" + target);
        Vector3 centre = go.GetComponent<Collider>().bounds.center;

        string output = Tap(centre) + Wait(3f);

        if (expected == null)
        {
            Assert.DoesNotContain("interacts", output);
            Assert.Equal(Vector3.zero, Player.transform.position);
            return;
        }
        Assert.Contains(expected, output);
        Assert.True(Flat(Player.transform.position, centre) < 2f);
        Assert.False(Player.GetComponent<NavMeshAgent>().hasPath);
    }

    [Fact]
    public void TheStickRunsRelativeToTheCameraAndTheRunnerFallsOffTheGround()
    {
        Start();
        Vector3 start = Runner.transform.position;
        Assert.Equal("IdleState", RunnerState());

        // A full Horizontal axis runs the runner along +x.
        Host.Exec("axis Horizontal 1");
        Wait(0.5f);

        Assert.Equal("RunningState", RunnerState());
        Assert.True(Runner.transform.position.x - start.x > 1f);
        Wait(0.5f);
        Vector3 before = Runner.transform.position;
        Wait(0.2f);
        Vector3 step = Runner.transform.position - before;
        // Over 0.2 s it moves more than 1.5 units, i.e. more than 7.5 units/s, with sideways drift
        // under 10% of that.
        Assert.True(step.x > 1.5f && Math.Abs(step.z) < 0.1f * step.x);

        Wait(3f);

        // Three more seconds take it past the ground's edge, and it falls below y = -1.
        Assert.Equal("FallingState", RunnerState());
        Assert.True(Runner.transform.position.y < -1f);
    }

    [Fact]
    public void ClickingTheChestUsesItUnlessItIsBusy()
    {
        Start();

        // The chest stays busy for between 1 and 2.5 seconds: a click at 1 s logs nothing, a click
        // at 2.5 s uses it again.
        Assert.Contains("Chest is used by Runner", Host.Exec("click World/Chest"));
        Wait(1f);
        Assert.DoesNotContain("used", Host.Exec("click World/Chest"));
        Wait(1.5f);
        Assert.Contains("Chest is used by Runner", Host.Exec("click World/Chest"));
    }

    [Fact]
    public void SpawnPutsTheSavedColoursAndEquipmentOnThePlayer()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("MainColor", "FF000080");
        PlayerPrefs.SetString("SecColor", "00FF00FF");
        // Saved equipment is a list of id,slot,title entries joined by semicolons.
        PlayerPrefs.SetString("Equipment", "13,Body,Jacket;14,Feet,Boots");
        Host.Start("character");

        Material material = Player.transform.Find("Body").GetComponent<Renderer>().sharedMaterial;
        Assert.Equal("FF000080", Utils.ColorToHex(material.GetColor("_MainColor")));
        Assert.Equal("00FF00FF", Utils.ColorToHex(material.GetColor("_SecondaryColor")));
        // Body and Head share one material, so both get the saved colours.
        Assert.Same(material, Player.transform.Find("Head").GetComponent<Renderer>().sharedMaterial);
        Assert.Equal("Body=Jacket,Feet=Boots", Worn());
        Assert.True(Player.transform.Find("Models/Jacket").gameObject.activeSelf);
        Assert.False(Player.transform.Find("Models/Cap").gameObject.activeSelf);
    }

    /// <summary>
    /// Cap, then Jacket, then Helmet are turned on and Jacket is turned off. Helmet replaces Cap in
    /// the Head slot, and the off toggle removes nothing. The portrait goes from 1 to 4 renders, so
    /// each of the three on toggles retakes it once and the off toggle doesn't.
    /// </summary>
    [Fact]
    public void AnEquipToggleThatIsOnEquipsItsItemAndThePortraitIsRetaken()
    {
        Start();
        Camera portrait = Host.Find("World/PortraitCamera").GetComponent<Camera>();
        Assert.Equal(1, portrait.renderCount);

        Host.Exec("toggle World/Canvas/Equipment/Cap on");
        Host.Exec("toggle World/Canvas/Equipment/Jacket on");
        Host.Exec("toggle World/Canvas/Equipment/Helmet on");
        Host.Exec("toggle World/Canvas/Equipment/Jacket off");

        Assert.Equal("Head=Helmet,Body=Jacket", Worn());
        Assert.False(Player.transform.Find("Models/Cap").gameObject.activeSelf);
        Assert.True(Player.transform.Find("Models/Helmet").gameObject.activeSelf);
        Assert.Equal(4, portrait.renderCount);
        Assert.Equal("12,Head,Helmet;13,Body,Jacket", PlayerPrefs.GetString("Equipment"));
        // The portrait camera sits at (0, 1.6, 1.2) in the player's local space.
        Assert.Equal(Player.transform.TransformPoint(new Vector3(0f, 1.6f, 1.2f)), portrait.transform.position);

        // With the portrait camera destroyed, a toggle must not throw, and the render count stays
        // at 4.
        UnityEngine.Object.Destroy(portrait.gameObject);
        Engine.Step(1);
        Assert.DoesNotContain("Exception", Host.Exec("toggle World/Canvas/Equipment/Jacket on"));
        Assert.Equal(4, portrait.renderCount);
    }

    [Fact]
    public void TheInventoryWindowSlidesInShowsTheStacksOfATabAndSlidesOutToClose()
    {
        Start();
        Transform window = Host.Find("World/Canvas/Inventory").transform;
        // The window starts below the screen and has slid to (1020, 120) by 0.6 s.
        Assert.True(window.position.y < 0f);

        Wait(0.6f);
        Assert.True(Vector3.Distance(new Vector3(1020f, 120f, 0f), window.position) < 0.01f);
        Assert.Equal("5", Host.Find("World/Canvas/Inventory/Slots/Slot0/Count").GetComponent<Text>().text);

        // The Consumable tab shows stacks of 3 apples and 1 of a second item.
        Host.Exec("click World/Canvas/Inventory/Tabs/Consumable");
        Wait(0.1f);
        Assert.Equal("Apple", Host.Find("World/Canvas/Inventory/Slots/Slot0/Icon").GetComponent<Image>().sprite.name);
        Assert.Equal("3", Host.Find("World/Canvas/Inventory/Slots/Slot0/Count").GetComponent<Text>().text);
        Assert.Equal("1", Host.Find("World/Canvas/Inventory/Slots/Slot1/Count").GetComponent<Text>().text);

        // Closing slides the window out: it still exists at 0.2 s and is destroyed by 0.6 s.
        Host.Exec("click World/Canvas/Inventory/Close");
        Wait(0.2f);
        Assert.NotNull(Host.Find("World/Canvas/Inventory"));
        Wait(0.4f);
        Assert.Null(Host.Find("World/Canvas/Inventory"));
    }

    [Fact]
    public void TheRemoteCopyFollowsTheOwnerAFractionOfASecondBehind()
    {
        Start();
        Tap(new Vector3(8f, 0f, -4f));
        var track = new List<KeyValuePair<float, Vector3>>();
        // Records real time and the owner's position each frame, to look up where the owner was
        // 0.15 s ago.
        for (int i = 0; i < 60; i++)
        {
            Engine.Step(1);
            track.Add(new KeyValuePair<float, Vector3>(Time.realtimeSinceStartup, Player.transform.position));
        }

        float then = Time.realtimeSinceStartup - 0.15f;
        // The latest sample at or before 0.15 s ago, with 1 ms of slack for timing.
        Vector3 expected = track.Last(p => p.Key <= then + 0.001f).Value;
        Assert.True(Vector3.Distance(expected, Remote.transform.position) < 0.15f);
        // More than half a unit behind the owner, so the lag is real and not a copy of the current
        // position.
        Assert.True(Vector3.Distance(Player.transform.position, Remote.transform.position) > 0.5f);
        Assert.Equal(Player.transform.rotation.eulerAngles.y, Remote.transform.rotation.eulerAngles.y, 0);
        Assert.Equal(Player.GetComponent<Animator>().GetFloat("Speed"), Remote.GetComponent<Animator>().GetFloat("Speed"), 0);
        // The copy is not steered by its own navigator, and the owner does not run the receiving
        // side.
        Assert.False(Remote.GetComponent<CharacterNavigator>().enabled);
        Assert.False(Player.GetComponent<NetworkPlayer>().enabled);
    }

    [Fact]
    public void AnimationHelpersPickVariantsSwitchPropsAndRunTheirEvents()
    {
        Start();
        Animator animator = Player.GetComponent<Animator>();
        // Variant picks: RandomIdle in 1-3, RandomIndex in 0-4.
        Assert.InRange(animator.GetInteger("RandomIdle"), 1, 3);
        Assert.InRange(animator.GetInteger("RandomIndex"), 0, 4);
        Func<string, bool> shown = name => Player.transform.Find("Props/" + name) != null && Player.transform.Find("Props/" + name).gameObject.activeSelf;

        // Prop timeline: umbrella by 0.3 s, broom and sparkle by 0.8 s, sparkle removed by 1.4 s,
        // broom and umbrella hidden by 1.9 s.
        Wait(0.3f);
        Assert.True(shown("Umbrella"));
        Assert.False(shown("Broom"));
        Wait(0.5f);
        Assert.True(shown("Broom"));
        Assert.True(shown("Sparkle(Clone)"));
        Wait(0.6f);
        Assert.Null(Player.transform.Find("Props/Sparkle(Clone)"));
        Wait(0.5f);
        Assert.False(shown("Broom"));
        Assert.False(shown("Umbrella"));
    }

    [Fact]
    public void TheRemoteCopysStatesSwitchItsOwnProps()
    {
        Start();
        // With the owner's animator off, only the remote copy's own states can show its broom.
        Player.GetComponent<Animator>().enabled = false;

        Wait(0.65f);

        Assert.True(Remote.transform.Find("Props/Broom").gameObject.activeSelf);
        Assert.False(Player.transform.Find("Props/Broom").gameObject.activeSelf);
    }

    [Fact]
    public void TheEyesFixRestoresTheEyesAndClearsTheFaceOnDisable()
    {
        Start();
        var head = Player.transform.Find("Head").GetComponent<SkinnedMeshRenderer>();
        Transform eye = Player.transform.Find("Head/LeftEye");
        Vector3 rest = eye.localPosition;
        Assert.Equal(0f, Remote.transform.Find("Head").GetComponent<SkinnedMeshRenderer>().GetBlendShapeWeight(0));

        // Disturbs the eye, then disabling that component must put it back at rest, reset its
        // rotation and clear blend shape 0.
        eye.localPosition += Vector3.up;
        eye.localRotation = Quaternion.Euler(30f, 0f, 0f);
        Player.GetComponent<CharacterEyesFix>().enabled = false;

        Assert.Equal(rest, eye.localPosition);
        Assert.Equal(Quaternion.identity, eye.localRotation);
        Assert.Equal(0f, head.GetBlendShapeWeight(0));
    }

    [Fact]
    public void TheDoorOpensForOthersButNotThePlayerAndTheGasPlaysOnEntry()
    {
        Start();
        Transform door1 = Host.Find("World/Door/Door1").transform;
        // With the player's PhotonView off the door stays shut (0°); once it is on, Door1 opens to
        // 270° and Door2 to 90°.
        Player.GetComponent<PhotonView>().enabled = false;
        Tap(new Vector3(-6f, 0f, -4f));
        Wait(2.5f);
        Assert.Equal(0f, door1.localEulerAngles.y, 1);

        Player.GetComponent<PhotonView>().enabled = true;
        Wait(1f);
        Assert.Equal(270f, door1.localEulerAngles.y, 1);
        Assert.Equal(90f, Host.Find("World/Door/Door2").transform.localEulerAngles.y, 1);

        // Walking to (6, 0, -4) shuts Door1 again and starts the gas particles and sound; walking
        // away to (0, 0, -8) stops the particles.
        Tap(new Vector3(6f, 0f, -4f));
        Wait(3f);
        Assert.Equal(0f, door1.localEulerAngles.y, 1);
        var gas = Host.Find("World/Gas");
        Assert.True(gas.GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.NotEmpty(gas.GetComponent<AudioSource>().Played);

        Tap(new Vector3(0f, 0f, -8f));
        Wait(3f);
        Assert.False(gas.GetComponentInChildren<ParticleSystem>().isPlaying);
    }
    #endregion

    #region Rules
    /// <summary>
    /// The runner is lifted 3 units, is falling within 3 frames, and by 1.5 s has landed near y = 0
    /// with gravity off. It lands idle with no input and running with full Vertical input.
    /// </summary>
    [Theory]
    [InlineData(0f, "IdleState")]
    [InlineData(1f, "RunningState")]
    public void ADroppedRunnerFallsThenLandsIdleOrRunningByItsInput(float input, string landed)
    {
        Start();
        Runner.transform.position += Vector3.up * 3f;
        Host.Exec("axis Vertical " + input.ToString(CultureInfo.InvariantCulture));
        Engine.Step(3);
        Assert.Equal("FallingState", RunnerState());

        Wait(1.5f);

        Assert.Equal(landed, RunnerState());
        Assert.True(Math.Abs(Runner.transform.position.y) < 0.05f);
        Assert.False(Runner.GetComponent<Rigidbody>().useGravity);
    }

    /// <summary>
    /// Apples already stand at 3, so two adds reach the limit of 5 and a third is refused. Seven
    /// starting stones still show as one Basic stack of 5.
    /// </summary>
    [Fact]
    public void StacksHoldFiveOfAnItemAndVanishWhenEmptied()
    {
        Start();
        InventoryManager inventory = InventoryManager.Instance;
        var apple = new ItemDTO(1, "Apple", ITEM_TYPE.Consumable, null);

        Assert.True(inventory.AddItem(apple));
        Assert.True(inventory.AddItem(apple));
        Assert.False(inventory.AddItem(apple));
        Assert.Equal(5, inventory.GetItemsOfType(ITEM_TYPE.Consumable).First(st => st.item.id == 1).count);
        Assert.Equal(7, inventory.startingItems.Count(i => i.id == 3));
        Assert.Equal(5, inventory.GetItemsOfType(ITEM_TYPE.Basic).Single().count);

        var tab = new ItemTab(new[] { apple, apple });
        // RemoveItem returns how many are left: 1, then 0 and the entry is gone; an unknown id
        // returns 0.
        Assert.Equal(1, tab.RemoveItem(1));
        Assert.Equal(0, tab.RemoveItem(1));
        Assert.False(tab.Contains(1));
        Assert.Equal(0, tab.RemoveItem(99));
        Assert.Null(tab.GetItem(1));
    }

    /// <summary>
    /// InGame shows three tabs and opens on Basic (Stone), Shop shows only Consumable (Apple,
    /// Potion), and Equip shows only Equipable (Cap).
    /// </summary>
    [Theory]
    [InlineData(InventoryManager.INVENTORY_STATE.InGame, "Basic,Consumable,Equipable", "Stone")]
    [InlineData(InventoryManager.INVENTORY_STATE.Shop, "Consumable", "Apple,Potion")]
    [InlineData(InventoryManager.INVENTORY_STATE.Equip, "Equipable", "Cap")]
    public void EachInventoryModeShowsItsTabsAndOpensOnTheFirst(InventoryManager.INVENTORY_STATE mode, string tabs, string icons)
    {
        Start();
        GameObject window = Host.Find("World/Canvas/Inventory");

        // Setup gets the view's ChangeTab as its callback; one frame step lets the slots refresh.
        window.GetComponentInChildren<InventoryTabPanel>().Setup(mode, window.GetComponent<InventoryView>().ChangeTab);
        Engine.Step(1);

        Assert.Equal(tabs, string.Join(",", window.transform.Find("Tabs").Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name)));
        Assert.Equal(icons, string.Join(",", window.transform.Find("Slots").Cast<Transform>().Select(t => t.Find("Icon").GetComponent<Image>().sprite.name)));
    }

    [Fact]
    public void SlotsTakeOnlyTheirKindAndGiveBackWhatTheyHeld()
    {
        Start();
        var equipment = Player.GetComponent<CharacterEquipment>();

        Assert.Null(equipment.GetItems());
        // Gloves have no Hands slot and Crown has no model; both are refused with a logged reason.
        Assert.Contains("Unable to find suitable equip slot", CaptureLog(() => Assert.False(equipment.Equip(new EquipableItem(20, "Gloves", EQUIP_SLOT.Hands)))));
        Assert.Contains("No model named Crown", CaptureLog(() => Assert.False(equipment.Equip(new EquipableItem(21, "Crown", EQUIP_SLOT.Head)))));
        Assert.True(equipment.Equip(new EquipableItem(11, "Cap", EQUIP_SLOT.Head)));
        Assert.True(equipment.Equip(new EquipableItem(14, "Boots", EQUIP_SLOT.Feet)));

        // Only Cap comes back because Body was empty, and Cap's model is hidden.
        List<EquipableItem> removed = equipment.RemoveItemsInSlots(new[] { EQUIP_SLOT.Head, EQUIP_SLOT.Body });

        Assert.Equal("Cap", removed.Single().title);
        Assert.False(Player.transform.Find("Models/Cap").gameObject.activeSelf);
        Assert.Equal("Feet=Boots", Worn());
        // Removing from slots that are all empty returns null, not an empty list.
        Assert.Null(equipment.RemoveItemsInSlots(new[] { EQUIP_SLOT.Head }));
    }

    static string CaptureLog(Action action)
    {
        var output = new System.IO.StringWriter();
        var old = Console.Out;
        Console.SetOut(output);
        // Console is restored in finally even when the action's assert throws.
        try { action(); }
        finally { Console.SetOut(old); }
        return output.ToString();
    }

    /// <summary>
    /// With no saved colour the default male tint is used. "#336699" is read without the '#' and
    /// gets a full alpha, giving "336699FF"; eight digits come back as they are. Channels must
    /// match within half of one 1/255 step.
    /// </summary>
    [Theory]
    [InlineData(null, null)]
    [InlineData("#336699", "336699FF")]
    [InlineData("10203040", "10203040")]
    public void SavedColoursRoundTripThroughHexAndDefaultToTheMaleTint(string saved, string shown)
    {
        PlayerPrefs.DeleteAll();
        if (saved != null)
            PlayerPrefs.SetString("MainColor", saved);
        Host.Start("character");

        Color main = Player.transform.Find("Body").GetComponent<Renderer>().sharedMaterial.GetColor("_MainColor");
        Color expected = shown == null ? TintColor.DefaultMaleTint.mainColor : Utils.HexToColor(shown);
        Assert.Equal(shown ?? Utils.ColorToHex(TintColor.DefaultMaleTint.mainColor), Utils.ColorToHex(main));
        Assert.True(Math.Abs(expected.r - main.r) < 0.5f / 255f && Math.Abs(expected.b - main.b) < 0.5f / 255f);
    }

    [Theory]
    [InlineData(GENDER.male, "Blue,Green,Red")]
    [InlineData(GENDER.female, "Yellow,Pink")]
    public void TheTintCatalogueGivesIndexedNamedAndRandomTintsPerGender(GENDER gender, string names)
    {
        Start();
        ColorDatabase catalogue = ColorDatabase.Instance;
        string[] expected = names.Split(',');

        // Tints are indexed in catalogue order per gender; an index past the end, or -1, gives
        // Magenta.
        Assert.Equal(expected, Enumerable.Range(0, expected.Length).Select(i => catalogue.GetColor(i, gender).name));
        Assert.Equal("Magenta", catalogue.GetColor(expected.Length, gender).name);
        Assert.Equal("Magenta", catalogue.GetColor(-1, gender).name);
        // Lookup by name gives the same tint as its index, an unknown name gives Magenta, and a
        // random pick comes only from that gender's list.
        Assert.Equal(expected[1], catalogue.GetColor(expected[1], gender).name);
        Assert.Equal(catalogue.GetColor(1, gender).mainColor, catalogue.GetColor(expected[1], gender).mainColor);
        Assert.Equal("Magenta", catalogue.GetColor("Purple", gender).name);
        Assert.Contains(catalogue.GetRandom(gender).name, expected);
    }

    /// <summary>
    /// A Wave state whose items start at 0.25 s has its prop on at 0.5 s and off again by 1.1 s,
    /// whether activateOnStart is set or not.
    /// </summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AnItemStateWithTheDefaultExitTimeKeepsItsItemsOnUntilTheStateExits(bool activateOnStart)
    {
        Start();
        var prop = new GameObject("Prop");
        prop.SetActive(false);
        var animator = new GameObject("Waver").AddComponent<Animator>();
        animator.DefineState("Idle");
        animator.DefineState("Wave", 1f);
        var state = ScriptableObject.CreateInstance<AnimationItemState>();
        state.activateOnStart = activateOnStart;
        state.activateStartTime = 0.25f;
        state.items = new[] { prop };
        animator.AddBehaviour(state, "Wave");
        animator.Play("Wave");

        Wait(0.5f);
        Assert.True(prop.activeSelf);
        Wait(0.6f);
        Assert.False(prop.activeSelf);
    }

    [Fact]
    public void TheRemoteCopyKeepsGoingAtItsLastSpeedWhenUpdatesStop()
    {
        Start();
        Tap(new Vector3(8f, 0f, -4f));
        Wait(0.6f);
        // Cutting the owner's updates leaves the copy to move on its own.
        Player.GetComponent<PhotonView>().enabled = false;
        Engine.Step(1);
        Vector3 last = Remote.transform.position;
        Wait(0.5f);
        Vector3 moved = Remote.transform.position - last;

        // 1.5-3.5 units in 0.5 s is 3-7 units/s, heading toward the tap target within a dot
        // product of 0.9.
        Assert.True(moved.magnitude > 1.5f && moved.magnitude < 3.5f);
        Assert.True(Vector3.Dot(moved.normalized, (new Vector3(8f, 0f, -4f) - last).normalized) > 0.9f);
    }

    [Fact]
    public void TwoPacketsInOneFrameKeepTheRemoteCopysLastSpeed()
    {
        Start();
        Player.GetComponent<PhotonView>().enabled = false;
        // Calls the private receive method directly with a reading stream whose first value is the
        // position.
        var receive = typeof(NetworkPlayer).GetMethod("OnPhotonSerializeView", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        Action<float> packet = x => receive.Invoke(Remote.GetComponent<NetworkPlayer>(), new object[]
            { new PhotonStream(false, new object[] { new Vector3(x, 0f, 0f), Quaternion.identity, Vector3.one, 0f, 0f, 1f }), new PhotonMessageInfo(PhotonNetwork.time) });

        packet(0f);
        Wait(0.1f);
        // From x = 0 to 0.5 in 0.1 s is 5 units/s. The duplicate packet in the same frame must not
        // reset that, so 0.5 s later x is around 0.5 + 2.5 = 3, accepted between 1.5 and 3.
        packet(0.5f);
        packet(0.5f);
        Wait(0.5f);

        Assert.InRange(Remote.transform.position.x, 1.5f, 3f);
    }
    /// <summary>
    /// In the disco scene, multiplier 2 makes every one of 200 picks 6. Multiplier 1 gives every
    /// value 0-9 except 6.
    /// </summary>
    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void TheDanceVariantIsSixFromADoubleMultiplierAndNeverSixBelow(int multiplier)
    {
        PlayerPrefs.DeleteAll();
        Host.Start("disco");
        SingletonMonoBehaviour<DiscoGameController>.Instance.multiplier = multiplier;
        var dancer = new GameObject("Dancer");
        var animator = dancer.AddComponent<Animator>();
        animator.DefineState("Dance");
        var picker = ScriptableObject.CreateInstance<RandomAnimationPicker>();
        animator.AddBehaviour(picker);
        var picks = new List<int>();

        for (int i = 0; i < 200; i++)
        {
            // Rebind restarts the state so each step makes a fresh pick.
            animator.Rebind();
            Engine.Step(1);
            picks.Add(animator.GetInteger("RandomIdle"));
        }

        if (multiplier >= 2)
            Assert.All(picks, p => Assert.Equal(6, p));
        else
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 7, 8, 9 }, picks.Distinct().OrderBy(p => p));
    }
    #endregion

    #region Movement and climbing
    /// <summary>
    /// Ground and crate are moved by level; the runner stands at x = -4 + side, z = -6.18. Lowered
    /// 3 units it still finds the crate at height 1; moved 0.68 sideways it finds nothing. The
    /// largest value over 5 frames is kept.
    /// </summary>
    [Theory]
    [InlineData(-3f, 0f, 1f)]
    [InlineData(0f, 0.68f, 0f)]
    public void TheLedgeProbeFindsTheCrateOnAnyLevelButNotOneBesideItsShape(float level, float side, float height)
    {
        Start();
        Host.Find("World/Ground").transform.position += Vector3.up * level;
        Host.Find("World/Crate").transform.position += Vector3.up * level;
        Runner.transform.position = new Vector3(-4f + side, level, -6.18f);

        float found = 0f;
        for (int i = 0; i < 5; i++)
        {
            Engine.Step(1);
            found = Math.Max(found, Runner.GetComponent<Animator>().GetFloat("ObstacleHeight"));
        }

        Assert.Equal(height, found, 2);
    }

    [Fact]
    public void HoldingShiftKeepsTheRunnerAtHalfSpeed()
    {
        Start();
        Host.Exec("axis Horizontal 1");
        Host.Exec("down LeftShift");
        Wait(0.3f);

        // Holding LeftShift with full input gives a MoveInput of 5.
        Assert.Equal(5f, Runner.GetComponent<CharacterAgentSM>().MoveInput, 2);
    }

    [Fact]
    public void ClimbingHighUpTurnsTheRunnerLevelTowardTheLedge()
    {
        Start();
        var agent = Runner.GetComponent<CharacterAgentSM>();
        Runner.transform.position = new Vector3(0f, 5f, 0f);
        agent.currentClimbData.ledgePoint = new Vector3(2f, 5.5f, 0f);
        // Runs the climbing state by hand: one enter and 30 updates, with the ledge 2 units along
        // x and 0.5 up.
        var climb = new ClimbingState();

        climb.OnStateEnter(agent);
        for (int i = 0; i < 30; i++)
            climb.OnStateUpdate(agent);

        // The facing ends level (y = 0) and points along +x toward the ledge.
        Assert.Equal(0f, Runner.transform.forward.y, 3);
        Assert.True(Runner.transform.forward.x > 0.9f);
    }

    [Fact]
    public void APausedFrameGivesTheWalkersAgentNoBrokenVelocity()
    {
        Start();
        Tap(new Vector3(4f, 0f, -3f));
        Wait(0.5f);
        // A zero timeScale makes a zero-length frame; OnAnimatorMove is sent by hand during it,
        // and the time scale is set back before the assert.
        Time.timeScale = 0f;
        Engine.Step(1);
        Player.SendMessage("OnAnimatorMove");
        Time.timeScale = 1f;

        Assert.False(float.IsNaN(Player.GetComponent<NavMeshAgent>().velocity.x));
    }

    [Fact]
    public void TheRigidbodyControllerSeesLedgesTurnsInDegreesAndJumpsOffADrop()
    {
        Start();
        Wait(1f);
        Runner.GetComponent<CharacterNavigatorEx>().enabled = false;
        var agent = Runner.AddComponent<CharacterAgentEx>();
        // Ground checks use layer 0 only, through bit mask 1.
        agent.groundCheckMask = 1;
        Animator animator = Runner.GetComponent<Animator>();

        Runner.transform.position = new Vector3(-4f, 0f, -6.18f);
        Engine.Step(1);
        // From the crate spot, moving right sees a ledge of height 1 and a turn of 90 degrees.
        agent.Move(Vector3.right, false);
        Assert.Equal(1f, animator.GetFloat("ObstacleHeight"), 2);
        Assert.Equal(90f, animator.GetFloat("Direction"), 1);

        // The pit's top is at -3 + 2 / 2 = -2, and it spans z 15 to 19, just ahead of the runner
        // at z = 14.8 facing +z.
        var pit = new GameObject("Pit").AddComponent<BoxCollider>();
        pit.transform.position = new Vector3(0f, -3f, 17f);
        pit.size = new Vector3(4f, 2f, 4f);
        Runner.transform.position = new Vector3(0f, 0f, 14.8f);
        Runner.transform.rotation = Quaternion.identity;
        agent.Move(Vector3.zero, false);
        float slope;
        bool jump;
        Runner.GetComponent<CharacterAgentSM>().JumpSlopeCheck(out slope, out jump);

        // Standing still at the drop, the vertical speed is set to jumpPower and the slope check
        // reports a jump.
        Assert.Equal(agent.jumpPower, Runner.GetComponent<Rigidbody>().velocity.y);
        Assert.True(jump);
    }
    #endregion
}
