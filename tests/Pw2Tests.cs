/*
 * Drives the PW2 word game and its VR language mode through Host, then checks the resulting
 * objects, components and PlayerPrefs. Each test starts a scene and sends click, key and wait
 * commands. Every test first calls PlayerPrefs.DeleteAll, so unlocks and scores saved by one test
 * cannot affect another. The helpers reach the level menu, find the right picture and play whole
 * levels with a chosen number of right answers. Language-mode unlocks are keyed by level and
 * language code, as in VR_LangModeLevel3es. Best scores use a zero-based level, so level 1 in
 * English is stored under level0correctWordsUS.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Language = VR_LanguageSelect.VR_Language;

public class Pw2Tests
{
    /// <summary>
    /// Level 3's five words, listed in the same order for every language, so index i names the same
    /// item in each. The English word at that index plus the index forms the picture sprite name,
    /// as in "3_bag".
    /// </summary>
    static readonly Dictionary<Language, string[]> Level3 = new Dictionary<Language, string[]>
    {
        { Language.English, new[] { "pencil", "teacher", "desk", "bag", "map" } },
        { Language.Spanish, new[] { "lápiz", "profesor", "pupitre", "mochila", "mapa" } },
        { Language.Chinese, new[] { "铅笔", "老师", "课桌", "书包", "地图" } },
    };

    /// <summary>
    /// Looked up on each access rather than cached, so it refers to whatever scene Host last
    /// started.
    /// </summary>
    static PW2_GameManager Manager
    {
        get { return Host.Find("Canvas/GameManager").GetComponent<PW2_GameManager>(); }
    }

    static VR_LanguageSelect LanguageSelect
    {
        get { return Host.Find("ChangeLanguage").GetComponent<VR_LanguageSelect>(); }
    }

    /// <summary>
    /// Reads the Graphic's enabled flag, not whether the GameObject is active, because the menu
    /// tiles toggle their images this way.
    /// </summary>
    static bool Shown(string path)
    {
        return Host.Find(path).GetComponent<Graphic>().enabled;
    }

    static string TextOf(string path)
    {
        return Host.Find(path).GetComponent<Text>().text;
    }

    /// <summary>Starts PW2, opens the level menu and chooses a language on the language panel.</summary>
    static void OpenLevelMenu(Language language = Language.English)
    {
        // The order matters: Play opens the level select, and only then can the language button be
        // clicked. The enum value becomes the button name, so Spanish clicks "Holder/Spanish".
        Host.Start("pw2");
        Host.Exec("click Canvas/MainMenu/Play");
        Host.Exec("click Canvas/LevelSelect/LanguagePanel/Holder/" + language);
    }

    static int CorrectSlot(PW2_GameManager gm)
    {
        // Gives the pad index whose item matches the asked word, or -1 if none does. Answer and
        // the round tests click Picture plus this index.
        return Array.FindIndex(gm.takenSprites, t => t.itemName == gm.pickedWord);
    }

    static void Answer(bool right)
    {
        int slot = CorrectSlot(Manager);
        // A wrong answer clicks the next pad, wrapping with % 4, so a correct slot of 3 gives
        // Picture0; it never matches the right pad. The 0.6 second wait lets the game move to the
        // next round.
        Host.Exec("click Canvas/TheGame/Pads/Picture" + (right ? slot : (slot + 1) % 4));
        Host.Exec("wait 0.6");
    }

    /// <summary>
    /// Plays all five rounds, with the first `correct` rounds right and the rest wrong; correct = 3
    /// answers rounds 0–2 right and rounds 3–4 wrong.
    /// </summary>
    static void PlayLevel(int level, int correct)
    {
        Host.Exec("click Canvas/LevelSelect/Level" + level + "/upperPart" + level);
        for (int round = 0; round < 5; round++)
        {
            Answer(round < correct);
        }
        Host.Exec("wait 0.2");
    }

    [Fact]
    public void AnsweringTheNearestSignFlipsItAndUnlocksThatLevel()
    {
        PlayerPrefs.DeleteAll();
        Host.Start("VR_LanguageMode");

        // Answer1 opens the answer pad with its text after the 0.7 second fade. Only Sign1's
        // answer button turns on, because that sign is the nearest one.
        Host.Exec("click World/UI/Answers/Answer1");
        Host.Exec("wait 0.7");
        Assert.Equal(1f, Host.Find("World/UI/AnswerPad").GetComponent<CanvasGroup>().alpha);
        Assert.Equal("the park", TextOf("World/UI/AnswerPad/Pad/PlayerAnswer"));
        Assert.True(Host.Find("World/Signs/Sign1/Canvas/AnswerButton").activeSelf);
        Assert.False(Host.Find("World/Signs/Sign2/Canvas/AnswerButton").activeSelf);

        // Answering the sign swaps its question mark for the answered mark, fills in the full
        // sentence and plays it. It also opens BusStop1 and marks NPC1's question answered, while
        // sign 2, its stop and its NPC stay untouched.
        Host.Exec("click World/Signs/Sign1/Canvas/AnswerButton");
        Host.Exec("wait 0.4");

        Assert.False(Shown("World/Signs/Sign1/Canvas/QuestionMark"));
        Assert.True(Shown("World/Signs/Sign1/Canvas/Answered"));
        Assert.Equal(Vector3.one, Host.Find("World/Signs/Sign1/Canvas/Answered").transform.localScale);
        Assert.True(Shown("World/Signs/Sign2/Canvas/QuestionMark"));
        Assert.Equal("This bus goes to the park.", TextOf("World/UI/AnswerPad/Pad/PlayerAnswer"));
        var sentence = Host.Find("World/UI/AnsweredButton").GetComponent<AudioSource>();
        Assert.True(sentence.isPlaying);
        Assert.Equal("Sentence", sentence.clip.name);
        Assert.True(Host.Find("World/BusStops/BusStop1").GetComponent<BoxCollider>().enabled);
        Assert.True(Host.Find("World/BusStops/BusStop1/Icon").GetComponent<SpriteRenderer>().enabled);
        Assert.False(Host.Find("World/BusStops/BusStop2").GetComponent<BoxCollider>().enabled);
        Assert.True(Host.Find("World/NPCs/NPC1").GetComponent<LanguageMode_IsQuestionAnswered>().isQuestionAnswered);
        Assert.False(Host.Find("World/NPCs/NPC2").GetComponent<LanguageMode_IsQuestionAnswered>().isQuestionAnswered);
        // Level 1 in English is unlocked by writing 1 under its key.
        Assert.Equal(1, PlayerPrefs.GetInt("VR_LangModeLevel1us"));
    }

    /// <summary>
    /// Each row sets a question index and the player's distance. Index 0 gives level 1, index 2
    /// gives level 3 and index 9 gives level 10, so the saved key is the index plus one followed by
    /// the language code.
    /// </summary>
    [Theory]
    [InlineData(Language.English, 0, 0f, "VR_LangModeLevel1us")]
    [InlineData(Language.Spanish, 2, 25f, "VR_LangModeLevel3es")]
    [InlineData(Language.Chinese, 9, 25f, "VR_LangModeLevel10zh")]
    public void TheSignAnswerUnlocksTheQuestionsLevelInTheCurrentLanguage(Language language, int questionIndex, float playerZ, string key)
    {
        PlayerPrefs.DeleteAll();
        Host.Start("VR_LanguageMode");
        LanguageSelect.VR_CurrentLanguage = language;
        // Overrides which question Answer2 stands for, so one button can test any level.
        Host.Find("World/UI/Answers/Answer2").GetComponent<AnswerCheck>().questionIndex = questionIndex;
        Host.Find("World/Player").transform.position = new Vector3(0f, 0f, playerZ);
        // The player is placed at z = 0 near Sign1 or at z = 25 near Sign2, and the test answers
        // that sign.
        string sign = playerZ > 0f ? "Sign2" : "Sign1";

        Host.Exec("click World/UI/Answers/Answer2");
        Host.Exec("click World/Signs/" + sign + "/Canvas/AnswerButton");

        // Comparing the full key list proves that exactly one pref was written and that it carries
        // the current language's code.
        Assert.Equal(new[] { key }, PlayerPrefs.All().Select(p => p.Key));
        Assert.True(Shown("World/Signs/" + sign + "/Canvas/Answered"));
        // Substring(4) drops "Sign", so "Sign2" opens BusStop2.
        Assert.True(Host.Find("World/BusStops/BusStop" + sign.Substring(4)).GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void OneSummaryClickPlaysTheAnswerOnceHoweverManyAnswersWereGiven()
    {
        PlayerPrefs.DeleteAll();
        Host.Start("VR_LanguageMode");
        // Gives three answers on the same sign before asking for the summary.
        for (int i = 1; i <= 3; i++)
        {
            Host.Exec("click World/UI/Answers/Answer" + i);
            Host.Exec("click World/Signs/Sign1/Canvas/AnswerButton");
        }
        var source = Host.Find("World/UI/SummaryAnswers").GetComponent<AudioSource>();

        Host.Exec("click World/UI/SummaryAnswers");

        // Counts the AnswerWord clips that were played and expects exactly one for a single click.
        Assert.Equal(1, source.Played.Count(c => c.name == "AnswerWord"));
    }

    [Theory]
    [InlineData(Language.English, new[] { 1, 3 })]
    [InlineData(Language.Spanish, new[] { 2 })]
    [InlineData(Language.Chinese, new int[0])]
    public void TheLevelMenuOpensOnlyTheLevelsUnlockedForTheLanguageWithTheirBest(Language language, int[] open)
    {
        // English has levels 1 and 3 unlocked and Spanish has level 2, while Chinese has none.
        // Best scores are 4 for English level 1 and 2 for Spanish level 2.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("VR_LangModeLevel1us", 1);
        PlayerPrefs.SetInt("VR_LangModeLevel3us", 1);
        PlayerPrefs.SetInt("VR_LangModeLevel2es", 1);
        PlayerPrefs.SetInt("level0correctWordsUS", 4);
        PlayerPrefs.SetInt("level1correctWordsES", 2);

        OpenLevelMenu(language);

        // For each of the ten tiles, either the playable part with its stars shows or the lock
        // with its label shows, never both.
        for (int level = 1; level <= 10; level++)
        {
            string tile = "Canvas/LevelSelect/Level" + level;
            bool isOpen = open.Contains(level);
            Assert.Equal(isOpen, Shown(tile + "/upperPart" + level));
            Assert.Equal(isOpen, Shown(tile + "/upperPart" + level + "/TotalStars" + level));
            Assert.Equal(!isOpen, Shown(tile + "/LockImage" + level));
            Assert.Equal(!isOpen, Shown(tile + "/LockImage" + level + "/LockedLevel" + level));
        }
        // A tile without a saved score for the current language shows "0", even when it is locked.
        Assert.Equal(language == Language.English ? "4" : "0", TextOf("Canvas/LevelSelect/Level1/upperPart1/TotalStars1"));
        Assert.Equal(language == Language.Spanish ? "2" : "0", TextOf("Canvas/LevelSelect/Level2/upperPart2/TotalStars2"));
    }

    [Fact]
    public void TheChosenLanguageLastsIntoTheLanguageModeAndTheNextStart()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("VR_LangModeLevel1es", 1);
        OpenLevelMenu(Language.Spanish);

        // Entering the language mode keeps Spanish as the current language.
        Host.Exec("click Canvas/LevelSelect/LanguageMode");
        Assert.Equal(Language.Spanish, LanguageSelect.VR_CurrentLanguage);
        // After a fresh start, the language button shows the Spanish sprite and Spanish level 1 is
        // still open, so the choice was saved.
        Host.Start("pw2");
        Host.Exec("click Canvas/MainMenu/Play");

        Assert.Equal("Spanish", Host.Find("Canvas/LevelSelect/Language").GetComponent<Image>().sprite.name);
        Assert.True(Shown("Canvas/LevelSelect/Level1/upperPart1"));
        Host.Exec("click Canvas/LevelSelect/Level3/upperPart3");
        // The word asked in level 3 comes from the Spanish list.
        Assert.Contains(TextOf("Canvas/TheGame/Word"), Level3[Language.Spanish]);
    }

    [Fact]
    public void TappingALockedLevelShowsTheUnlockHintForThreeSeconds()
    {
        PlayerPrefs.DeleteAll();
        OpenLevelMenu();
        const string lockImage = "Canvas/LevelSelect/Level2/LockImage2";

        // Taps the same lock twice on purpose.
        Host.Exec("click " + lockImage);
        Host.Exec("click " + lockImage);

        Assert.Equal("Unlock by completing more signboards on this language.", TextOf(lockImage + "/UnlockHint(Clone)/Text"));
        // Only one Text lies under the lock, so a second tap while the hint is showing adds no
        // second hint.
        Assert.Single(Host.Find(lockImage).GetComponentsInChildren<Text>());
        Assert.Equal("LockPressed", Host.Find(lockImage).GetComponent<Image>().sprite.name);

        // After three seconds the hint clone is destroyed and the lock sprite goes back from
        // LockPressed to Lock.
        Host.Exec("wait 3");
        Assert.Null(Host.Find(lockImage + "/UnlockHint(Clone)"));
        Assert.Equal("Lock", Host.Find(lockImage).GetComponent<Image>().sprite.name);
    }

    [Theory]
    [InlineData(Language.English)]
    [InlineData(Language.Spanish)]
    [InlineData(Language.Chinese)]
    public void ALevelAsksItsWordsInTheLanguageWithThatLevelsPictures(Language language)
    {
        PlayerPrefs.DeleteAll();
        OpenLevelMenu(language);
        Host.Exec("click Canvas/LevelSelect/Level3/upperPart3");
        var gm = Manager;
        var asked = new List<string>();

        for (int round = 1; round <= 5; round++)
        {
            string word = TextOf("Canvas/TheGame/Word");
            // The word's place in its own language's list picks the English sprite name to look
            // for.
            int index = Array.IndexOf(Level3[language], word);
            asked.Add(word);
            Assert.Equal(round + "/5", TextOf("Canvas/TheGame/Rounds"));
            // Each round shows four different pictures, and exactly one of them is the asked item,
            // such as "3_bag" for "mochila".
            Assert.Equal(4, gm.img.Select(i => i.sprite.name).Distinct().Count());
            Assert.Single(gm.img, i => i.sprite.name == index + "_" + Level3[Language.English][index]);
            Answer(true);
        }

        // Sorting both lists shows that all five words were asked once each, in any order.
        Assert.Equal(Level3[language].OrderBy(w => w), asked.OrderBy(w => w));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ARoundMarksThePickScoresOnlyTheRightOneAndMovesOn(bool right)
    {
        PlayerPrefs.DeleteAll();
        OpenLevelMenu();
        Host.Exec("click Canvas/LevelSelect/Level1/upperPart1");
        var gm = Manager;
        // A wrong pick is the pad after the correct one, wrapping at 4.
        int correct = CorrectSlot(gm), picked = right ? correct : (correct + 1) % 4;
        string first = gm.pickedWord;

        // Clicks the same pad twice; the score check below shows the second click counts for
        // nothing.
        Host.Exec("click Canvas/TheGame/Pads/Picture" + picked);
        Host.Exec("click Canvas/TheGame/Pads/Picture" + picked);

        Assert.Equal(right ? "Correct" : "Wrong", Host.Find("Canvas/TheGame/Pads/Picture" + picked + "/Mark").GetComponent<Image>().sprite.name);
        // The correct pad is marked Correct even when the player picked another one, and the last
        // clip played matches the outcome.
        Assert.Equal("Correct", Host.Find("Canvas/TheGame/Pads/Picture" + correct + "/Mark").GetComponent<Image>().sprite.name);
        Assert.Equal(right ? "Correct" : "Wrong", gm.audioSource.Played.Last().name);
        Assert.Equal(right ? 1 : 0, gm.correctWords);
        // After 0.6 seconds the counter shows round 2 and a different word is asked.
        Host.Exec("wait 0.6");
        Assert.Equal("2/5", TextOf("Canvas/TheGame/Rounds"));
        Assert.NotEqual(first, gm.pickedWord);
    }

    [Fact]
    public void GenerateImagesNeverShowsAPictureTwice()
    {
        PlayerPrefs.DeleteAll();
        OpenLevelMenu();
        Host.Exec("click Canvas/LevelSelect/Level1/upperPart1");
        var gm = Manager;
        // Removes one entry other than the asked word from usedImages before generating pictures
        // again.
        gm.usedImages.Remove(gm.usedImages.First(w => w.itemName != gm.pickedWord));

        // Picking at random is repeated 200 times; each set must hold four different items,
        // including the asked word.
        for (int i = 0; i < 200; i++)
        {
            gm.GenerateImages();
            Assert.Equal(4, gm.takenSprites.Select(t => t.itemName).Distinct().Count());
            Assert.Contains(gm.takenSprites, t => t.itemName == gm.pickedWord);
        }
    }

    /// <summary>
    /// The score picks the message and the number of star bursts: 2 gives none, 3 gives "Nice try!"
    /// with 1, 4 gives "Very good!" with 2 and 5 gives "Excellent!" with 3.
    /// </summary>
    [Theory]
    [InlineData(2, "", 0)]
    [InlineData(3, "Nice try!", 1)]
    [InlineData(4, "Very good!", 2)]
    [InlineData(5, "Excellent!", 3)]
    public void TheSummaryShowsTheScoreWithItsWordBurstsShakeAndSound(int correct, string word, int bursts)
    {
        PlayerPrefs.DeleteAll();
        OpenLevelMenu();
        var gm = Manager;
        Vector3 panel = gm.summeryScreenRect.position;

        PlayLevel(1, correct);
        Host.Exec("wait 0.4");

        Assert.Equal(correct + "/5", TextOf("Canvas/Summary/Panel/CorrectWords"));
        Assert.Equal("Level: 1", TextOf("Canvas/Summary/Panel/Level"));
        Assert.Equal(word, TextOf("Canvas/Summary/Panel/Congratulation"));
        Assert.Equal(bursts, UnityEngine.Object.FindObjectsOfType<ParticleSystem>().Count(p => p.name == "SummaryStarParticles(Clone)"));
        // The summary panel moves from its starting position, a shake, only when there is at least
        // one burst; the StarEffect sound plays in every case.
        Assert.Equal(bursts > 0, gm.summeryScreenRect.position != panel);
        Assert.Contains(gm.audioSource.Played, c => c.name == "StarEffect");
        // The score of level 1 in English is saved under the zero-based key.
        Assert.Equal(correct, PlayerPrefs.GetInt("level0correctWordsUS"));
    }

    [Fact]
    public void LevelEndKeepsTheBestScoreAndTheMenuShowsIt()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("VR_LangModeLevel1us", 1);
        OpenLevelMenu();

        // A score of 4 followed by a replay scoring 1 must leave the best score at 4, both in
        // PlayerPrefs and on the menu tile after Continue.
        PlayLevel(1, 4);
        Host.Exec("wait 0.5");
        Host.Exec("click Canvas/Summary/Panel/Replay");
        PlayLevel(1, 1);
        Host.Exec("wait 0.5");
        Host.Exec("click Canvas/Summary/Panel/Continue");
        Host.Exec("wait 1.2");

        Assert.Equal(4, PlayerPrefs.GetInt("level0correctWordsUS"));
        Assert.Equal("4", TextOf("Canvas/LevelSelect/Level1/upperPart1/TotalStars1"));
        Assert.True(Shown("Canvas/LevelSelect/Level1/upperPart1"));
    }

    [Fact]
    public void HearMuteAndTheClickSound()
    {
        PlayerPrefs.DeleteAll();
        OpenLevelMenu();
        var gm = Manager;
        var ui = Host.Find("Main Camera").GetComponent<AudioSource>();
        // Opening the menu played the UI click sound on the camera's AudioSource.
        Assert.Equal("Click", ui.Played.Last().name);
        Host.Exec("click Canvas/LevelSelect/Level1/upperPart1");
        // The asked word's position in level 1's list gives the expected clip name, such as
        // "2_cheese".
        int index = Array.IndexOf(new[] { "bread", "milk", "cheese", "egg", "meat" }, gm.pickedWord);

        Host.Exec("click Canvas/TheGame/Hear");
        Assert.True(gm.audioSource.isPlaying);
        Assert.Equal(index + "_" + gm.pickedWord, gm.audioSource.clip.name);

        // Mute sets the volume to 0, stops the current clip and shows SoundOff; a second click
        // sets the volume back to 1 and shows SoundOn.
        Host.Exec("click Canvas/MuteButton");
        Assert.Equal(0f, gm.audioSource.volume);
        Assert.False(gm.audioSource.isPlaying);
        Assert.Equal("SoundOff", Host.Find("Canvas/MuteButton").GetComponent<Image>().overrideSprite.name);
        Host.Exec("click Canvas/MuteButton");
        Assert.Equal(1f, gm.audioSource.volume);
        Assert.Equal("SoundOn", Host.Find("Canvas/MuteButton").GetComponent<Image>().overrideSprite.name);
    }

    [Fact]
    public void ReplayBackContinueEscapeLanguagePanelAndLanguageModeNavigate()
    {
        PlayerPrefs.DeleteAll();
        OpenLevelMenu();
        var gm = Manager;

        // The language button stays disabled while the panel opens and is enabled again after 0.2
        // seconds.
        Host.Exec("click Canvas/LevelSelect/Language");
        Assert.True(gm._animatorLanguage.GetBool("LanguagePanel"));
        Assert.False(gm.languageButtonOnOff.enabled);
        Host.Exec("wait 0.2");
        Assert.True(gm.languageButtonOnOff.enabled);

        PlayLevel(2, 3);
        // Replay restarts the same level at round 1 with the game and mute button showing.
        Host.Exec("click Canvas/Summary/Panel/Replay");
        Host.Exec("wait 0.5");
        Assert.True(gm.theGame.activeSelf && gm.muteButton.activeSelf);
        Assert.Equal("1/5", TextOf("Canvas/TheGame/Rounds"));
        Assert.Equal(2, gm.currentLevel);

        // Escape leaves the game for the level select. From the summary it also returns there
        // after 1.2 seconds, and a further Escape goes to the main menu.
        Host.Exec("key Escape");
        Assert.True(gm.levelSelectMenu.activeSelf);
        PlayLevel(2, 0);
        Host.Exec("key Escape");
        Host.Exec("wait 1.2");
        Assert.True(gm.levelSelectMenu.activeSelf);
        Assert.False(gm.summeryScreen.activeSelf);
        Host.Exec("key Escape");
        Assert.True(gm.mainMenu.activeSelf);

        Host.Exec("click Canvas/MainMenu/Play");
        // LanguageMode loads the sign world.
        Host.Exec("click Canvas/LevelSelect/LanguageMode");
        Assert.NotNull(Host.Find("World/Signs/Sign1"));

        Host.Start("pw2");
        // Escape on a freshly started main menu leaves the PW2 scene, so its Canvas is gone.
        Host.Exec("key Escape");
        Assert.Null(Host.Find("Canvas"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheTutorialShowsItsCutoutUntilEnglishLevel2IsUnlocked(bool unlocked)
    {
        PlayerPrefs.DeleteAll();
        // The tutorial is shown only while English level 2 is still locked.
        if (unlocked) PlayerPrefs.SetInt("VR_LangModeLevel2us", 1);

        OpenLevelMenu();

        var tutorial = Host.Find("Canvas/LevelSelect/Tutorial");
        Assert.Equal(!unlocked, tutorial.activeSelf);
        if (unlocked) return;
        var image = tutorial.GetComponent<Image>();
        Vector3 target = Host.Find("Canvas/LevelSelect/LanguageMode").transform.position;
        Assert.True(image.enabled);
        // The cutout centre is the LanguageMode button's position divided by the screen size,
        // checked to three decimal places.
        Assert.Equal(target.x / Screen.width, image.material.GetFloat("_X"), 3);
        Assert.Equal(target.y / Screen.height, image.material.GetFloat("_Y"), 3);
        Assert.Equal(0.92f, image.material.GetFloat("_FracX"), 3);
    }

    [Fact]
    public void DebugResetWipesTheSavedProgressAndTheCloudsWrap()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("VR_LangModeLevel1us", 1);
        PlayerPrefs.SetInt("level0correctWordsUS", 5);
        OpenLevelMenu();
        Transform cloud1 = Host.Find("Canvas/Clouds/Cloud1").transform, start2 = Host.Find("Canvas/Clouds/Start2").transform;

        // The debug reset removes every saved pref. The four-second wait also lets the clouds
        // move, and Cloud1 must end up less than 1 unit right of Start2, past the point where it
        // wraps.
        Host.Exec("click Canvas/LevelSelect/DebugReset");
        Host.Exec("wait 4");

        Assert.Empty(PlayerPrefs.All());
        Assert.True(cloud1.position.x - start2.position.x < 1f);
    }
}
