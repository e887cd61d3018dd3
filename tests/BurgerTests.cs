/*
 * Plays the burger scene through Host.Exec text commands (click, drag, wait, key, toggle) and
 * reads the UI back by hierarchy path. StartDay clears saved prefs, loads the scene and presses
 * Begin. Customer states are read by reflection from the private stateMachine field and compared
 * by the state type's name. WaitFor polls for a state, Build drags ingredients onto the plate,
 * Serve drags the plate to a customer, and EndDay adds coins and waits out the day. The first
 * group plays the game as a player would; the second checks the rules those jobs rest on.
 */
using System;
using System.Linq;
using System.Reflection;
using Example;
using Lanvano.BurgerMaker;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BurgerTests
{
    const string Plate = "Canvas/InGame/Plate";
    const string Ingredients = "Canvas/InGame/Ingredients/";
    /// <summary>
    /// Flags for reading the customer's private fields by reflection.
    /// </summary>
    const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

    static BurgerGameController Game { get { return BurgerGameController.Instance; } }

    /// <summary>
    /// Expects the path to exist; Active is the helper that tolerates a missing object.
    /// </summary>
    static T Get<T>(string path) where T : Component
    {
        return Host.Find(path).GetComponent<T>();
    }

    static string Text(string path)
    {
        return Get<Text>(path).text;
    }

    static bool Active(string path)
    {
        // False both for a missing object and for one under an inactive parent.
        GameObject go = Host.Find(path);
        return go != null && go.activeInHierarchy;
    }

    static void StartDay()
    {
        PlayerPrefs.DeleteAll();
        Host.Start("burger");
        Host.Exec("click Canvas/StartMenu/Begin");
    }

    static string State(BurgerCustomerController customer)
    {
        // Returns the current state's type name, for example "BMCWaitForOrder".
        object machine = typeof(BurgerCustomerController).GetField("stateMachine", Private).GetValue(customer);
        return machine.GetType().GetProperty("CurrentState").GetValue(machine).GetType().Name;
    }

    static Ingredient[] Order(BurgerCustomerController customer)
    {
        return Bubble(customer).GetOrder();
    }

    static BurgerCustomerController[] Customers(string state)
    {
        // Sorted by name so that "first" is the same customer on every run.
        return UnityEngine.Object.FindObjectsOfType<BurgerCustomerController>().Where(c => State(c) == state).OrderBy(c => c.name).ToArray();
    }

    static BurgerCustomerController WaitFor(string state, float seconds = 30f)
    {
        // Checks every half second. With seconds = 10 that is 21 checks at t = 0, 0.5 … 10, with a
        // wait after each miss, so up to 10.5 s pass before it throws.
        for (float t = 0f; t <= seconds; t += 0.5f)
        {
            BurgerCustomerController customer = Customers(state).FirstOrDefault();
            if (customer != null)
                return customer;
            Host.Exec("wait 0.5");
        }
        throw new Exception("No customer reached " + state);
    }

    static void Build(params Ingredient[] burger)
    {
        // The enum name is the child's name, e.g. "drag Canvas/InGame/Ingredients/Patty
        // Canvas/InGame/Plate".
        foreach (Ingredient ingredient in burger)
            Host.Exec("drag " + Ingredients + ingredient + " " + Plate);
    }

    static string Serve(BurgerCustomerController customer)
    {
        // Returns the command's output so callers can look for printed analytics lines.
        return Host.Exec("drag " + Plate + " \"" + customer.name + "\"");
    }

    static int Price(Ingredient[] order)
    {
        // Leaves out the last ingredient, the closing bun. With the day-one prices shown on the
        // start screen, WhiteBun Patty Cheese WhiteBun gives 2 + 5 + 3 = 10.
        return order.Take(order.Length - 1).Sum(i => IngredientDatabase.Instance.GetPriceForIngredient(i));
    }

    static OrderBubble Bubble(BurgerCustomerController customer)
    {
        return (OrderBubble)typeof(BurgerCustomerController).GetField("currentOrder", Private).GetValue(customer);
    }

    static AudioSource Effects { get { return Get<AudioSource>("Scripts/Effects"); } }

    static string EndDay(int coins)
    {
        // The 121-second wait outlasts the 2:00 day timer, so the day ends with these coins added.
        Game.AddCoins(coins);
        return Host.Exec("wait 121");
    }

    // Jobs, as a player runs them from the start

    [Fact]
    public void DayStartScreenShowsTheDayTheTargetAndTheNewIngredientsWithPrices()
    {
        PlayerPrefs.DeleteAll();
        Host.Start("burger");

        Assert.Equal("Day 1", Text("Canvas/StartMenu/Day"));
        Assert.Equal("50 coins", Text("Canvas/StartMenu/Target"));
        Assert.Equal("Starting with", Text("Canvas/StartMenu/StartWith"));
        Assert.Equal("2", Text("Canvas/StartMenu/Icons/WhiteBun(Clone)/Price(Clone)/Text"));
        Assert.Equal("5", Text("Canvas/StartMenu/Icons/Patty(Clone)/Price(Clone)/Text"));
        Assert.Equal("3", Text("Canvas/StartMenu/Icons/Cheese(Clone)/Price(Clone)/Text"));
        // Day one offers exactly three ingredients.
        Assert.Equal(3, Host.Find("Canvas/StartMenu/Icons").transform.childCount);

        Host.Exec("click Canvas/StartMenu/Begin");
        EndDay(50);
        Host.Exec("click Canvas/CompleteMenu/Next");

        Assert.Equal("Day 2", Text("Canvas/StartMenu/Day"));
        Assert.Equal("70 coins", Text("Canvas/StartMenu/Target"));
        Assert.Equal("New today", Text("Canvas/StartMenu/StartWith"));
        // Only images whose parent is Icons are kept, so the nested price badges don't show up in
        // the list.
        Assert.Equal(new[] { "Lettuce(Clone)", "KetchupTop(Clone)" },
            Host.Find("Canvas/StartMenu/Icons").GetComponentsInChildren<Image>().Where(i => i.transform.parent.name == "Icons").Select(i => i.name));
    }

    [Fact]
    public void BeginningADaySeatsCustomersWhoOrderGrowImpatientAndLeaveAngry()
    {
        StartDay();

        Assert.True(Active(Ingredients + "Cheese"));
        Assert.False(Active(Ingredients + "Lettuce"));
        // The timer starts at 2:00 and the target matches day one's 50 coins.
        Assert.Equal("2:00", Text("Canvas/InGame/Timer"));
        Assert.Equal("50", Text("Canvas/InGame/Target"));

        BurgerCustomerController customer = WaitFor("BMCWaitForOrder", 10f);
        Assert.Equal("Seat1", customer.TargetSeat.name);
        Assert.True(Vector3.Distance(new Vector3(-2.25f, 0f, 0.6f), customer.transform.position) <= 0.05f);
        Assert.True(Bubble(customer).gameObject.activeInHierarchy);
        Ingredient[] order = Order(customer);
        Assert.True(BurgerUtils.IsBun(order[0]) && order[0] == order[order.Length - 1]);

        // Impatience shows between 14 and 16 seconds after the order: no question mark at 14, one
        // at 16, along with one of the two impatient animations.
        Host.Exec("wait 14");
        Assert.Null(customer.transform.Find("Question(Clone)"));
        Host.Exec("wait 2");
        Assert.NotNull(customer.transform.Find("Question(Clone)"));
        AnimatorStateInfo state = customer.Animator.GetCurrentAnimatorStateInfo(0);
        Assert.True(state.IsName("E_Impatient_1") || state.IsName("E_Impatient_2"));

        // 31 seconds in, the customer is angry, plays the Angry clip and hides the order bubble.
        Host.Exec("wait 15");
        Assert.Equal("BMCAngryWithOrder", State(customer));
        Assert.Contains(customer.GetComponent<AudioSource>().Played, c => c.name == "Angry");
        Assert.False(Bubble(customer).gameObject.activeSelf);

        // 8 seconds later the seat is given up.
        Host.Exec("wait 8");
        Assert.Equal("BMCWaitForEmptyBarPosition", State(customer));
        Assert.Null(customer.TargetSeat);
    }

    [Fact]
    public void DraggingIngredientsOntoThePlateBuildsABurgerAndTheBoardSumsThePrices()
    {
        StartDay();
        Get<DragMorphObject>(Ingredients + "Patty").prefab3D = null;

        // A patty with no bun under it is refused: the stack stays empty, the Locked clip plays
        // and the button is tinted.
        Build(Ingredient.Patty);
        Assert.Equal(0, Host.Find(Plate + "/Stack").transform.childCount);
        Assert.Contains(Effects.Played, c => c.name == "Locked");
        Assert.NotEqual(Color.white, Get<Image>(Ingredients + "Patty").color);

        Build(Ingredient.WhiteBun, Ingredient.Patty);
        Assert.True(Active(Plate + "/TopBun"));
        // The board adds running totals: bun 2 plus patty 5 gives 7.
        Assert.Equal("2 + 5 =\n= 7 ", Text("Canvas/InGame/Board/Text"));

        // Cheese adds 3, making 10; the closing bun adds nothing, shows as WhiteBunTop and hides
        // the TopBun preview.
        Build(Ingredient.Cheese, Ingredient.WhiteBun);
        Assert.Equal("2 + 5 =\n= 7 + 3 =\n= 10 ", Text("Canvas/InGame/Board/Text"));
        Assert.False(Active(Plate + "/TopBun"));
        Assert.Equal(new[] { "WhiteBun", "Patty", "Cheese", "WhiteBunTop" },
            Host.Find(Plate + "/Stack").GetComponentsInChildren<Image>().Select(i => i.sprite.name));

        // A finished burger takes nothing more, so the stack stays at four.
        Build(Ingredient.Cheese);
        Assert.Equal(4, Host.Find(Plate + "/Stack").transform.childCount);
    }

    [Fact]
    public void ServingTheOrderedBurgerMakesTheCustomerEatAndPayAndTheBinThrowsABurgerAway()
    {
        StartDay();
        BurgerCustomerController customer = WaitFor("BMCWaitForOrder", 10f);
        Ingredient[] order = Order(customer);

        Build(Ingredient.WhiteBun, Ingredient.Cheese, Ingredient.WhiteBun);
        // Dragging the plate onto Trash empties it and plays the dust, without touching the
        // waiting customer.
        Host.Exec("drag " + Plate + " Canvas/InGame/Trash");
        Assert.Equal(0, Host.Find(Plate + "/Stack").transform.childCount);
        Assert.True(Get<ParticleSystem>("Canvas/InGame/Trash/Dust").isPlaying);
        Assert.Equal("BMCWaitForOrder", State(customer));

        // Reversed, the order still has the same ingredients and the same bun at both ends, so it
        // still matches.
        Build(order.Reverse().ToArray());
        string output = Serve(customer);

        Assert.Contains("Analytics: Total Burgers", output);
        Assert.Equal("BMCHappyWithOrder", State(customer));
        Assert.True(customer.eatingCloud.isPlaying);
        // The coin pile holds the order's price, the closing bun not counted.
        Assert.Equal(Price(order), Get<BurgerCoins>("Canvas/Customers/CoinPile(Clone)").quantity);
        Assert.Equal(0, Host.Find(Plate + "/Stack").transform.childCount);

        Host.Exec("wait 8");
        Assert.Equal("BMCWaitForEmptyBarPosition", State(customer));
    }

    [Fact]
    public void AWrongBurgerMakesTheCustomerAngryAndPaysNothing()
    {
        StartDay();
        BurgerCustomerController customer = WaitFor("BMCWaitForOrder", 10f);
        // Picks a filling that cannot match: if the order has cheese, three patties differ from
        // it; if not, three cheeses do.
        Ingredient filling = Order(customer).Contains(Ingredient.Cheese) ? Ingredient.Patty : Ingredient.Cheese;

        Build(Ingredient.WhiteBun, filling, filling, filling, Ingredient.WhiteBun);
        Serve(customer);

        Assert.Equal("BMCAngryWithOrder", State(customer));
        Assert.Null(Host.Find("Canvas/Customers/CoinPile(Clone)"));
    }

    [Fact]
    public void TappingACoinPileAddsItsCoinsToTheCounterAndTheBar()
    {
        StartDay();
        BurgerCustomerController customer = WaitFor("BMCWaitForOrder", 10f);
        Ingredient[] order = Order(customer);
        Build(order);
        Serve(customer);
        Assert.True(Get<Image>("Canvas/InGame/Board/Label").enabled);
        // An exact match shows the Excellent label on the board.
        Assert.Equal("Excellent", Get<Image>("Canvas/InGame/Board/Label").sprite.name);

        Host.Exec("click \"Canvas/Customers/CoinPile(Clone)\"");
        Assert.Equal("+" + Price(order), Text("Canvas/CoinText(Clone)"));
        Assert.Null(Host.Find("Canvas/Customers/CoinPile(Clone)"));
        Assert.Contains(Effects.Played, c => c.name == "CoinsGet");
        Host.Exec("wait 1");

        Assert.Equal(Price(order).ToString(), Text("Canvas/InGame/Coins"));
        // The progress bar fills by coins over day one's target: 10 coins give 10 / 50 = 0.2.
        Assert.Equal(Price(order) / 50f, Get<Image>("Canvas/InGame/Progress/Fill").fillAmount, 3);
    }

    [Fact]
    public void ReachingTheTargetCompletesTheDayAndMissingItCostsAChance()
    {
        StartDay();
        string output = EndDay(60);

        Assert.Contains("Analytics: Level Completed {Level: Level 1}", output);
        // 60 coins fall in the 41-60 score range.
        Assert.Contains("Analytics: Scores Level 1 {Scores: 41-60}", output);
        Assert.Equal("Day 1", Text("Canvas/CompleteMenu/Day"));
        Assert.Equal("60", Text("Canvas/CompleteMenu/Earned"));
        Assert.Equal("60", Text("Canvas/CompleteMenu/Total"));
        Assert.Equal(2, Game.CurrentLevel);

        Host.Exec("click Canvas/CompleteMenu/Next");
        Host.Exec("click Canvas/StartMenu/Begin");
        output = EndDay(10);

        Assert.Contains("Analytics: Level Failed {Level: Level 2}", output);
        Assert.True(Active("Canvas/FailedMenu"));
        Assert.False(Active("Canvas/CompleteMenu"));
        // Day two's target is 70, so 10 coins fail it; one chance is used and the level stays at
        // 2.
        Assert.Equal("70", Text("Canvas/FailedMenu/Target"));
        Assert.Equal("10", Text("Canvas/FailedMenu/Earned"));
        Assert.Equal("2 chances left", Text("Canvas/FailedMenu/Chances"));
        Assert.Equal(2, Game.CurrentLevel);
    }

    [Fact]
    public void EscapeTheMenuButtonAndGoingToTheBackgroundPauseTheDay()
    {
        StartDay();
        Host.Exec("wait 1");

        Host.Exec("key Escape");
        // The timer text is taken right after Escape and must not change during 5 paused seconds.
        string paused = Text("Canvas/InGame/Timer");
        Host.Exec("wait 5");
        Assert.True(Game.Paused);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Active("Canvas/PauseMenu/Resume"));
        Assert.Equal(paused, Text("Canvas/InGame/Timer"));

        Host.Exec("click Canvas/PauseMenu/Resume");
        Host.Exec("wait 1");
        Assert.False(Game.Paused);
        Assert.False(Active("Canvas/PauseMenu"));
        Assert.NotEqual(paused, Text("Canvas/InGame/Timer"));

        Host.Exec("click Canvas/Menu");
        Host.Exec("wait 1");
        Assert.True(Game.Paused);
        Assert.True(Active("Canvas/PauseMenu/Resume"));
        Host.Exec("click Canvas/PauseMenu/Resume");
        Host.Exec("wait 1");
        Assert.False(Game.Paused);

        // Engine.Pause(true) sends the app to the background, which pauses the day as well.
        Engine.Pause(true);
        Host.Exec("wait 1");
        Assert.True(Game.Paused);
        Assert.True(Active("Canvas/PauseMenu"));
    }

    [Fact]
    public void MusicAndSoundButtonsMuteAndAreSavedShareSendsTheStoreTextAndHowToPlayFitsTheScreen()
    {
        StartDay();
        Host.Exec("toggle Canvas/Music off");
        Host.Exec("toggle Canvas/Sound off");
        Assert.True(Get<AudioSource>("Scripts/Jukebox").mute);
        // Turning music off mutes the Jukebox source and turns the game's music button off.
        Assert.False(Game.musicButton.IsOn());

        string shared = Host.Exec("click Canvas/Share");
        Assert.Contains("Make burgers and count coins in Math Burger! " + StoreGlobals.storeURL + ", Math Burger", shared);

        // A 4:3 screen (1024 / 768 ≈ 1.33) picks the Narrow how-to-play panel.
        Engine.SetScreen(1024, 768);
        try
        {
            Host.Start("burger");
            Assert.True(Active("Canvas/StartMenu/HowToPlay/Narrow"));
            Assert.False(Active("Canvas/StartMenu/HowToPlay/Wide"));
        }
        finally
        {
            // Restored in finally so later tests get the 1280×720 screen even if an assert fails.
            Engine.SetScreen(1280, 720);
        }
        // The restart did not clear prefs, so these off states come from the saved values.
        Assert.False(Get<Toggle>("Canvas/Music").isOn);
        Assert.False(Get<Toggle>("Canvas/Sound").isOn);
        Assert.True(Get<AudioSource>("Scripts/Jukebox").mute);

        Host.Exec("toggle Canvas/Music on");
        Assert.False(Get<AudioSource>("Scripts/Jukebox").mute);
        Assert.True(Game.musicButton.IsOn());
    }

    // Rules the jobs rest on

    [Fact]
    public void AStateIsFirstUpdatedTheTickAfterItIsEnteredAndTheHappyCheckComesFirst()
    {
        StartDay();
        BurgerCustomerController customer = WaitFor("BMCWaitForOrder", 10f);

        customer.currentWaitTime = 0f;
        customer.GiveBurger(Order(customer));
        Host.Exec("wait 0.05");
        Assert.Equal("BMCHappyWithOrder", State(customer));

        BurgerCustomerController other = WaitFor("BMCWaitForOrder", 20f);
        other.currentWaitTime = 0f;
        Host.Exec("wait 0.1");
        Assert.Equal("BMCAngryWithOrder", State(other));
        Host.Exec("wait 1");
        Assert.Equal("BMCAngryWithOrder", State(other));
    }

    /// <summary>
    /// Cases: a lone patty is refused; a bun of another kind does not close the burger and is
    /// dropped; a second bun right after the first closes it, so a later patty is dropped; of six
    /// patties only five are kept.
    /// </summary>
    [Theory]
    [InlineData("Patty", false, "")]
    [InlineData("SesameBun Patty WhiteBun", false, "SesameBun Patty")]
    [InlineData("SesameBun Patty SesameBun", true, "SesameBun Patty SesameBun")]
    [InlineData("WhiteBun WhiteBun Patty", true, "WhiteBun WhiteBun")]
    [InlineData("WhiteBun Patty Patty Patty Patty Patty Patty WhiteBun", true, "WhiteBun Patty Patty Patty Patty Patty WhiteBun")]
    public void ThePlateTakesABunFirstAndTheMatchingBunClosesIt(string dropped, bool finished, string kept)
    {
        PlayerPrefs.DeleteAll();
        Host.Start("burger");
        BurgerPlate plate = Game.burgerPlate;

        foreach (string name in dropped.Split(' '))
            plate.AddIngredient(Get<IngredientObject>(Ingredients + name));

        Assert.Equal(finished, plate.IsBurgerFinished());
        Assert.Equal(kept, string.Join(" ", plate.BurgerIngredients()));
    }

    /// <summary>
    /// Compares ingredient counts, not order: swapping fillings still matches, but a different
    /// count or another kind of bun does not.
    /// </summary>
    [Theory]
    [InlineData("WhiteBun Patty Cheese WhiteBun", "WhiteBun Patty Cheese WhiteBun", true)]
    [InlineData("WhiteBun Patty Cheese WhiteBun", "WhiteBun Cheese Patty WhiteBun", true)]
    [InlineData("WhiteBun Patty Patty WhiteBun", "WhiteBun Patty Cheese WhiteBun", false)]
    [InlineData("WhiteBun Patty WhiteBun", "WhiteBun Patty Patty WhiteBun", false)]
    [InlineData("WhiteBun Patty WhiteBun", "SesameBun Patty SesameBun", false)]
    public void AnOrderMatchesABurgerWithTheSameIngredientsInAnyOrder(string order, string burger, bool match)
    {
        // Enum.Parse throws on a name that isn't an Ingredient.
        Func<string, Ingredient[]> parse = s => s.Split(' ').Select(n => (Ingredient)Enum.Parse(typeof(Ingredient), n)).ToArray();

        Assert.Equal(match, BurgerUtils.CompareOrders(parse(order), parse(burger)));
    }

    [Theory]
    [InlineData(49, false)]
    [InlineData(50, true)]
    public void ADayIsWonWithCoinsAtOrAboveTheTarget(int coins, bool won)
    {
        StartDay();
        EndDay(coins);

        Assert.Equal(won, Active("Canvas/CompleteMenu"));
        Assert.Equal(!won, Active("Canvas/FailedMenu"));
        Assert.Equal(won ? 2 : 1, Game.CurrentLevel);
    }

    [Fact]
    public void ThreeFailedDaysInARowStartTheGameAgainFromDayOneAndAWinRefillsTheChances()
    {
        // A failed day one followed by a win refills the chances, which is why day two's first
        // failure still shows two left.
        StartDay();
        EndDay(0);
        Host.Exec("click Canvas/FailedMenu/TryAgain");
        Host.Exec("click Canvas/StartMenu/Begin");
        EndDay(50);
        Host.Exec("click Canvas/CompleteMenu/Next");

        for (int day = 1; day <= 2; day++)
        {
            Host.Exec("click Canvas/StartMenu/Begin");
            EndDay(0);
            Assert.Equal(day == 1 ? "2 chances left" : "1 chance left", Text("Canvas/FailedMenu/Chances"));
            Host.Exec("click Canvas/FailedMenu/TryAgain");
        }
        Host.Exec("click Canvas/StartMenu/Begin");
        string output = EndDay(0);

        // The third failure in a row ends the game: the level goes back to 1, TryAgain is disabled
        // and greyed, and Home shows day 1.
        Assert.Contains("Analytics: Game Over {Level: Level 2}", output);
        Assert.Equal("No chances left: back to day 1", Text("Canvas/FailedMenu/Chances"));
        Assert.False(Get<Button>("Canvas/FailedMenu/TryAgain").interactable);
        Assert.Equal(Color.grey, Get<Text>("Canvas/FailedMenu/TryAgain/Text").color);
        Assert.Equal(1, Game.CurrentLevel);

        Host.Exec("click Canvas/FailedMenu/Home");
        Assert.Equal("Day 1", Text("Canvas/StartMenu/Day"));
    }

    /// <summary>
    /// Cases: seats 1 and 2 taken with no last seat gives 0; seats 0-2 taken and last 3 gives 3,
    /// because the last seat handed out is checked again and is free; seats 0-3 taken gives null
    /// whatever the last seat was.
    /// </summary>
    [Theory]
    [InlineData(new[] { 1, 2 }, -1, 0)]
    [InlineData(new[] { 0, 1, 2 }, 3, 3)]
    [InlineData(new[] { 0, 1, 2, 3 }, 1, -1)]
    [InlineData(new[] { 0, 1, 2, 3 }, -1, -1)]
    public void SeatsAreHandedOutInTurnAndTheLastOneHandedOutIsCheckedToo(int[] taken, int last, int expected)
    {
        PlayerPrefs.DeleteAll();
        Host.Start("burger");
        foreach (int seat in taken)
            Game.barSeatPositions[seat].TakeSeat(Host.Find("Bar"));
        // Writes the private barSeatIndex field by name.
        Host.Set(Game, "barSeatIndex", last);

        BurgerSeatPosition handed = Game.GetSequentialBarSeatPosition();

        Assert.Equal(expected < 0 ? null : Game.barSeatPositions[expected], handed);
    }

    [Fact]
    public void EachResetAddsOnlyThePlayTimeSinceTheLastOne()
    {
        StartDay();
        Host.Exec("wait 30");
        Game.ResetLevel();
        Host.Exec("wait 20");
        Game.ResetLevel();

        // 30 + 20 seconds adds up to about 50, with one second of slack each way, and the session
        // count is still 1 after two resets.
        Assert.InRange(PlayerPrefs.GetInt(BurgerUtils.bmPlayTimeKey), 49, 51);
        Assert.Equal(1, PlayerPrefs.GetInt(BurgerUtils.bmSessionCountKey));
    }

    [Fact]
    public void AtLevelOneNoMoreThanTwoCustomersSitAtTheBar()
    {
        StartDay();
        // Samples every 5 seconds for 60 seconds; the number of taken seats is total seats minus
        // free ones.
        for (int i = 0; i < 12; i++)
        {
            Host.Exec("wait 5");
            Assert.True(Game.NumBarSeats() - Game.FreeBarPositions() <= 2);
        }
        // At least one customer must have arrived, or the two-seat limit was never tested.
        Assert.True(Customers("BMCWaitForOrder").Length + Customers("BMCAngryWithOrder").Length > 0);
    }

    /// <summary>
    /// Scores are logged by range bucket: 0 in 0-20, 250 in 241-280, 600 in 561-600, and 601 or
    /// more as 601+.
    /// </summary>
    [Theory]
    [InlineData(0, "0-20")]
    [InlineData(250, "241-280")]
    [InlineData(600, "561-600")]
    [InlineData(601, "601+")]
    public void ScoresAreLoggedInTheirRange(int coins, string range)
    {
        var output = new System.IO.StringWriter();
        System.IO.TextWriter console = Console.Out;
        // Analytics lines go to Console, so output is captured and restored in finally.
        Console.SetOut(output);
        try
        {
            new GameObject("Analytics").AddComponent<BurgerAnalytics>().LogScoresEvent(3, coins);
        }
        finally
        {
            Console.SetOut(console);
        }

        Assert.Contains("Analytics: Scores Level 3 {Scores: " + range + "}", output.ToString());
    }
}
