/*
 * Tests drive the exploration scene through `Host` commands (click, wait, key) and then check UI
 * state, the game manager's fields and the saved `PlayerPrefs`. The helpers open the level select
 * for a language, find the pad that holds the current word's picture, answer a round right or
 * wrong, and play a whole five-round level. Every test first clears `PlayerPrefs`, so it sees only
 * the progress it seeds itself. Unlocks are saved under "level1:<n><code>" and star counts under
 * "level1:<n>stars<Code>", and many assertions depend on those two key formats.
 */
using System;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using QuizManager = Lanvano.ExplorationGame.GameManager;

public class ExplorationTests
{
    /// <summary>
    /// Ends in a slash, so a tile name such as "Level4" can be appended directly.
    /// </summary>
    const string Tiles = "Canvas/LevelSelect/Scroll/Content/";
    /// <summary>
    /// The test sorts both lists before comparing them to this one, so the order in which words are
    /// asked does not matter.
    /// </summary>
    static readonly string[] Level1English = { "Apple", "Banana", "Orange", "Grape", "Strawberry" };

    /// <summary>
    /// The manager is looked up again on each access, so it always comes from the scene that is
    /// currently running.
    /// </summary>
    static QuizManager Manager
    {
        get { return Host.Find("Canvas/GameManager").GetComponent<QuizManager>(); }
    }

    /// <summary>
    /// Looks up by bare object name and reads `Graphic.enabled`, not the object's active flag, so
    /// names like "LockImage3" or "1star3" must be unique in the scene.
    /// </summary>
    static bool Shown(string name)
    {
        return GameObject.Find(name).GetComponent<Graphic>().enabled;
    }

    static string TextOf(string path)
    {
        return Host.Find(path).GetComponent<Text>().text;
    }

    static void OpenLevelSelect(string language)
    {
        Host.Start("exploration");
        Host.Exec("click Canvas/MainMenu/Play");
        Host.Exec("click Canvas/LevelSelect/LanguagePanel/Holder/" + language);
        Host.Exec("wait 0.1");
    }

    /// <summary>
    /// The current round's word is the name attribute of the Item element in `generateWord`.
    /// </summary>
    static string Word(QuizManager gm)
    {
        return gm.generateWord.Element("Item").Attribute("name").Value;
    }

    /// <summary>
    /// Gives the index in `takenSprites` whose item name equals the current word, or -1 if there is
    /// none; pad PictureN is taken to show `takenSprites[N]`.
    /// </summary>
    static int CorrectSlot(QuizManager gm)
    {
        return Array.FindIndex(gm.takenSprites, t => t.itemName == Word(gm));
    }

    static void Answer(bool right)
    {
        int slot = CorrectSlot(Manager);
        // A wrong answer clicks the next pad, wrapping at 4: correct slot 3 gives pad 0. With four
        // pads this is never the correct one.
        Host.Exec("click Canvas/TheGame/Pads/Picture" + (right ? slot : (slot + 1) % 4));
        // 0.6 s is long enough for the round to advance; the round test sees "2/5" after this same
        // wait.
        Host.Exec("wait 0.6");
    }

    static void PlayLevel(int level, int correct)
    {
        Host.Exec("click " + Tiles + "Level" + level);
        // The first `correct` rounds are answered right and the rest wrong. For example, correct =
        // 4 gives rounds 0–3 right and round 4 wrong.
        for (int round = 0; round < 5; round++)
        {
            Answer(round < correct);
        }
        // Gives the summary time to appear after the fifth answer.
        Host.Exec("wait 0.5");
    }

    [Fact]
    public void ChoosingAFlagShowsThatLanguagesStarsAndLocks()
    {
        PlayerPrefs.DeleteAll();
        // Seeds Chinese progress: levels 2 and 3 unlocked, with 3 stars on level 1 and 2 on level
        // 2, for a total of 5. Level 4 needs 6 stars, so its lock stays shown.
        PlayerPrefs.SetInt("level1:2zh", 1);
        PlayerPrefs.SetInt("level1:1starsZh", 3);
        PlayerPrefs.SetInt("level1:3zh", 1);
        PlayerPrefs.SetInt("level1:2starsZh", 2);

        OpenLevelSelect("Chinese");

        Assert.Equal("Chinese", Host.Find("Canvas/LevelSelect/Language").GetComponent<Image>().sprite.name);
        Assert.False(Shown("LockImage3"));
        Assert.True(Shown("LockImage4"));
        Assert.True(Shown("1star3"));
        Assert.True(Shown("2star2"));
        Assert.Equal("5", TextOf(Tiles + "Level4/upperPart4/TotalStars4"));
        Assert.Equal("6", TextOf(Tiles + "Level4/upperPart4/StarsNeeded4"));

        // English has nothing saved, so switching shows a total of 0, level 2 locked, and no
        // Chinese stars.
        Host.Exec("click Canvas/LevelSelect/LanguagePanel/Holder/English");
        Host.Exec("wait 0.1");

        Assert.False(Shown("LockImage1"));
        Assert.True(Shown("1star0"));
        Assert.False(Shown("1star3"));
        Assert.True(Shown("LockImage2"));
        Assert.Equal("0", TextOf(Tiles + "Level4/upperPart4/TotalStars4"));

        // a single call of a language's entry point unlocks by that language's own total
        Host.Find("Canvas/ChangeLanguage").GetComponent<Lanvano.ExplorationGame.ChangeLanguage>().LanguageChinese();
        Assert.False(Shown("LockImage3"));
        Assert.True(Shown("LockImage4"));
    }

    [Fact]
    public void ALevelAsksItsFiveWordsOnceEachWithFourDifferentPictures()
    {
        PlayerPrefs.DeleteAll();
        OpenLevelSelect("English");
        Host.Exec("click " + Tiles + "Level1");
        var gm = Manager;
        var asked = new System.Collections.Generic.List<string>();

        for (int round = 1; round <= 5; round++)
        {
            // Each round shows "n/5", four different pictures, and exactly one image that matches
            // the asked word.
            Assert.Equal(round + "/5", TextOf("Canvas/TheGame/Rounds"));
            asked.Add(TextOf("Canvas/TheGame/Word"));
            Assert.Equal(4, gm.img.Select(i => i.sprite.name).Distinct().Count());
            Assert.Single(gm.img, i => i.sprite.name == Word(gm));
            Answer(true);
        }

        Assert.Equal(Level1English.OrderBy(w => w), asked.OrderBy(w => w));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ARoundMarksThePickScoresOnlyTheRightOneAndMovesOn(bool right)
    {
        PlayerPrefs.DeleteAll();
        OpenLevelSelect("English");
        Host.Exec("click " + Tiles + "Level1");
        var gm = Manager;
        // `picked` is the correct pad, or for a wrong answer the next pad modulo 4.
        int correct = CorrectSlot(gm), picked = right ? correct : (correct + 1) % 4;
        string firstWord = Word(gm);
        var audio = gm.GetComponent<AudioSource>();

        Host.Exec("click Canvas/TheGame/Pads/Picture" + picked);

        Assert.Equal(right ? "Correct" : "Wrong", Host.Find("Canvas/TheGame/Pads/Picture" + picked + "/Mark").GetComponent<Image>().sprite.name);
        // The correct pad is marked "Correct" even when the player picked another pad.
        Assert.Equal("Correct", Host.Find("Canvas/TheGame/Pads/Picture" + correct + "/Mark").GetComponent<Image>().sprite.name);
        Assert.Equal(right ? "Correct" : "Wrong", audio.Played.Last().name);
        // Counts the spawned particle clones by their instance name; one appears only for a right
        // pick.
        Assert.Equal(right ? 1 : 0, UnityEngine.Object.FindObjectsOfType<ParticleSystem>().Count(p => p.name == "CorrectParticles(Clone)"));
        Assert.Equal(right ? 1 : 0, gm.correctWords);

        // A second click in the same round must not change the score.
        Host.Exec("click Canvas/TheGame/Pads/Picture" + picked);
        Assert.Equal(right ? 1 : 0, gm.correctWords);

        // After the round delay the next word is asked and the earlier marks are hidden.
        Host.Exec("wait 0.6");
        Assert.Equal("2/5", TextOf("Canvas/TheGame/Rounds"));
        Assert.NotEqual(firstWord, Word(gm));
        Assert.False(Host.Find("Canvas/TheGame/Pads/Picture" + correct + "/Mark").GetComponent<Image>().enabled);
    }

    [Fact]
    public void GenerateImagesNeverShowsAPictureTwice()
    {
        PlayerPrefs.DeleteAll();
        OpenLevelSelect("English");
        Host.Exec("click " + Tiles + "Level1");
        var gm = Manager;
        // Only four entries: the word's own and three others, so every slot's picture is forced.
        gm.usedImages = gm.usedImages.Take(5).Where(w => w.itemName == Word(gm)).Concat(gm.usedImages.Skip(5).Take(3)).ToArray();

        // Repeated 200 times, so any single run that repeats a picture or drops the word fails the
        // test.
        for (int i = 0; i < 200; i++)
        {
            gm.GenerateImages();
            Assert.Equal(4, gm.takenSprites.Select(t => t.itemName).Distinct().Count());
            Assert.Contains(gm.takenSprites, t => t.itemName == Word(gm));
        }
    }

    [Fact]
    public void LevelEndShowsTheSummaryUnlocksTheNextLevelAndKeepsTheBestStars()
    {
        PlayerPrefs.DeleteAll();
        OpenLevelSelect("English");

        // Four right answers give a summary of 4/5, unlock level 2 for English, and save 2 stars
        // for level 1.
        PlayLevel(1, 4);

        Assert.True(Host.Find("Canvas/Summary").activeSelf);
        Assert.Equal("4/5", TextOf("Canvas/Summary/Panel/CorrectWords"));
        Assert.Equal("Level: 1", TextOf("Canvas/Summary/Panel/Level"));
        Assert.Equal(1, PlayerPrefs.GetInt("level1:2us"));
        Assert.Equal(2, PlayerPrefs.GetInt("level1:1starsUs"));

        Host.Exec("click Canvas/Summary/Panel/Continue");
        Host.Exec("wait 1.2");
        Assert.True(Shown("1star2"));
        Assert.False(Shown("LockImage2"));
        Assert.True(Shown("LockImage3"));

        // Replaying with 3 right answers would earn 1 star, but the saved count stays at 2 because
        // the best result is kept.
        PlayLevel(1, 3);
        Assert.Equal(2, PlayerPrefs.GetInt("level1:1starsUs"));
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(2, 0)]
    [InlineData(3, 1)]
    [InlineData(4, 2)]
    [InlineData(5, 3)]
    public void TheSummaryShowsStarsForTheScore(int correct, int stars)
    {
        PlayerPrefs.DeleteAll();
        OpenLevelSelect("English");

        PlayLevel(1, correct);

        Assert.Equal(correct + "/5", TextOf("Canvas/Summary/Panel/CorrectWords"));
        for (int star = 0; star <= 3; star++)
        {
            // Star0 shows only when no stars are earned, and Star1..Star3 show up to the count.
            // For stars = 2: Star0 off, Star1 and Star2 on, Star3 off.
            Assert.Equal(star == 0 ? stars == 0 : star <= stars, Host.Find("Canvas/Summary/Panel/Star" + star).GetComponent<Image>().enabled);
        }
        Assert.Equal(stars, PlayerPrefs.GetInt("level1:1starsUs"));
        Assert.Equal(1, PlayerPrefs.GetInt("level1:2us"));
    }

    [Theory]
    [InlineData("English", "us", "Us")]
    [InlineData("Chinese", "zh", "Zh")]
    [InlineData("German", "de", "De")]
    [InlineData("Spanish", "es", "Es")]
    [InlineData("French", "fr", "Fr")]
    [InlineData("Russian", "rus", "Rus")]
    public void ProgressIsKeptPerLanguage(string language, string code, string starsCode)
    {
        PlayerPrefs.DeleteAll();
        OpenLevelSelect(language);

        PlayLevel(3, 5);

        Assert.Equal(1, PlayerPrefs.GetInt("level1:4" + code));
        // The sequence comparison is order-sensitive. Finishing level 3 must write exactly two
        // "level" keys, the stars for level 3 followed by the unlock of level 4.
        Assert.Equal(new[] { "level1:3stars" + starsCode, "level1:4" + code }, PlayerPrefs.All().Where(p => p.Key.StartsWith("level")).Select(p => p.Key));
    }

    [Theory]
    [InlineData("English", "apple")]
    [InlineData("Chinese", "apple")]
    [InlineData("Russian", "apple")]
    [InlineData("German", null)]
    [InlineData("Spanish", null)]
    [InlineData("French", null)]
    public void HearPlaysTheWordsClipWhereTheLanguageHasClips(string language, string key)
    {
        PlayerPrefs.DeleteAll();
        OpenLevelSelect(language);
        Host.Exec("click " + Tiles + "Level1");
        var gm = Manager;
        var audio = gm.GetComponent<AudioSource>();

        Host.Exec("click Canvas/TheGame/Hear");

        if (key == null)
        {
            Assert.False(audio.isPlaying);
            return;
        }
        int index = Array.IndexOf(ExplorationScene.Keys, Word(gm));
        Assert.True(audio.isPlaying);
        // The clip name is the word's index in `ExplorationScene.Keys`, as two digits, then "_"
        // and the word. Index 7 gives "07_" followed by the word.
        Assert.Equal(index.ToString("00") + "_" + Word(gm), audio.clip.name);

        Host.Exec("wait 0.5");
        // Clicking Hear again 0.5 s later must not restart the clip, so playback time is past 0.5.
        Host.Exec("click Canvas/TheGame/Hear");
        Assert.True(audio.time > 0.5f);
    }

    [Fact]
    public void MuteSilencesTheSourceAndUnmuteRestoresIt()
    {
        PlayerPrefs.DeleteAll();
        OpenLevelSelect("English");
        Host.Exec("click " + Tiles + "Level1");
        var audio = Manager.GetComponent<AudioSource>();
        Host.Exec("click Canvas/TheGame/Hear");

        // Mute sets the volume to 0, stops playback and swaps in the SoundOff sprite; unmuting
        // restores volume 1 and SoundOn.
        Host.Exec("click Canvas/MuteButton");
        Assert.Equal(0f, audio.volume);
        Assert.False(audio.isPlaying);
        Assert.Equal("SoundOff", Host.Find("Canvas/MuteButton").GetComponent<Image>().overrideSprite.name);

        Host.Exec("click Canvas/MuteButton");
        Assert.Equal(1f, audio.volume);
        Assert.Equal("SoundOn", Host.Find("Canvas/MuteButton").GetComponent<Image>().overrideSprite.name);
    }

    [Fact]
    public void ReplayBackContinueAndEscapeNavigate()
    {
        PlayerPrefs.DeleteAll();
        OpenLevelSelect("English");
        var gm = Manager;

        PlayLevel(2, 5);
        Host.Exec("click Canvas/Summary/Panel/Replay");
        // Straight after the first Replay click the game is not yet active.
        Assert.False(gm.theGame.activeSelf);
        Host.Exec("wait 2");
        Host.Exec("click Canvas/Summary/Panel/Replay");
        Host.Exec("wait 0.5");
        Assert.False(Host.Find("Canvas/Summary").activeSelf);
        // After the second Replay and the waits, the summary is gone and level 2 starts over at
        // round 1/5.
        Assert.True(gm.theGame.activeSelf && gm.muteButton.activeSelf);
        Assert.Equal(2, gm.currentLevel);
        Assert.Equal("1/5", TextOf("Canvas/TheGame/Rounds"));

        // Escape during play goes back to the level select.
        Host.Exec("key Escape");
        Assert.True(gm.levelSelectMenu.activeSelf);
        Assert.False(gm.theGame.activeSelf);

        PlayLevel(2, 1);
        // Escape on the summary returns to the level select within 1.2 s and resets `currentLevel`
        // to 0.
        Host.Exec("key Escape");
        Host.Exec("wait 1.2");
        Assert.False(Host.Find("Canvas/Summary").activeSelf);
        Assert.True(gm.levelSelectMenu.activeSelf);
        Assert.Equal(0, gm.currentLevel);

        // Escape on the level select opens the main menu; Escape on the main menu unloads the
        // scene, so no Canvas is left.
        Host.Exec("key Escape");
        Assert.True(gm.mainMenu.activeSelf);
        Assert.False(gm.levelSelectMenu.activeSelf);

        Host.Exec("key Escape");
        Assert.Null(Host.Find("Canvas"));
    }

    [Fact]
    public void DebugResetWipesTheSavedProgress()
    {
        PlayerPrefs.DeleteAll();
        // Seeds an English unlock so the reset visibly removes it.
        PlayerPrefs.SetInt("level1:2us", 1);
        PlayerPrefs.SetInt("level1:1starsUs", 3);
        OpenLevelSelect("English");
        Assert.False(Shown("LockImage2"));

        Host.Exec("click Canvas/LevelSelect/DebugReset");

        Assert.Empty(PlayerPrefs.All());
    }

    [Fact]
    public void CloudsWrapAndTilesGrowNearTheScrollCentre()
    {
        PlayerPrefs.DeleteAll();
        OpenLevelSelect("English");
        Transform cloud1 = Host.Find("Canvas/Clouds/Cloud1").transform, start2 = Host.Find("Canvas/Clouds/Start2").transform;
        Transform level1 = Host.Find(Tiles + "Level1").transform, level2 = Host.Find(Tiles + "Level2").transform;

        // After 4 s, Cloud1 has wrapped back near the Start2 marker. The tile at the scroll centre
        // scales to 1.3 and its neighbour sits between 1.01 and 1.2.
        Host.Exec("wait 4");
        Assert.True(cloud1.position.x - start2.position.x < 1f);
        Assert.Equal(1.3f, level1.localScale.x, 3);
        Assert.InRange(level2.localScale.x, 1.01f, 1.2f);

        // Moving the content one unit left brings Level2 to the centre, so the two scales swap.
        Host.Find(Tiles).transform.localPosition += new Vector3(-1f, 0f, 0f);
        Host.Exec("wait 0.1");
        Assert.Equal(1.3f, level2.localScale.x, 3);
        Assert.InRange(level1.localScale.x, 1.01f, 1.2f);
    }
}
