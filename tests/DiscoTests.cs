/*
 * These tests drive the disco rhythm scene from outside. Host starts scenes, finds objects by path
 * and runs click, wait and key commands, and Engine steps frames and sets key states. Most tests
 * begin with StartScene, which clears PlayerPrefs so saved stars and the sound setting from one
 * test never reach the next. Play stands in for a player: each frame it looks at every note on the
 * runway and presses that note's lane key as the note nears its end point. Controller, TextOf and
 * Active look objects up again on every call, so they always refer to the scene most recently
 * started.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DiscoTests
{
    /// <summary>
    /// The index is the lane number stored in DiscoMoveNote.position. Play and the tutorial test
    /// use it to turn a note into a key, so lane 1 is DownArrow, the key the long-note test presses
    /// for its lane-1 note.
    /// </summary>
    static readonly KeyCode[] LaneKeys = { KeyCode.LeftArrow, KeyCode.DownArrow, KeyCode.RightArrow };
    /// <summary>
    /// The order matches the song indices: entry 0 is "Disco Fever" with clip Song0 and entry 1 is
    /// "Night Groove" with clip Song1, as PickingASongSetsItsClip shows.
    /// </summary>
    static readonly string[] SongNames = { "Disco Fever", "Night Groove" };

    static DiscoGameController Controller
    {
        // The object is looked up on every access rather than cached. A test that calls Host.Start
        // again therefore gets the new scene's controller.
        get { return Host.Find("Canvas/Game").GetComponent<DiscoGameController>(); }
    }

    static string TextOf(string path)
    {
        return Host.Find(path).GetComponent<Text>().text;
    }

    static bool Active(string path)
    {
        return Host.Find(path).activeInHierarchy;
    }

    static void StartScene(int starsColected = 0)
    {
        // DeleteAll runs first so no song stars, sound flag or star total survive from an earlier
        // test. The star total is then written before Host.Start, because the menu's track counts
        // are checked right after the scene starts.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("starsColected", starsColected);
        Host.Start("disco");
    }

    static void ChooseAndPlay(string difficulty, int index)
    {
        // The clicks must come in this order. The difficulty opens the song list, the song entry
        // selects the clip, and Play starts the game. The 0.2 second wait lets the game begin
        // before the caller looks at it.
        Host.Exec("click Canvas/Menu/" + difficulty);
        Host.Exec("click Canvas/Songs/List/" + SongNames[index]);
        Host.Exec("click Canvas/Songs/Play");
        Host.Exec("wait 0.2");
    }

    static AudioSource Song
    {
        get { return Host.Find("World/Runway").GetComponent<AudioSource>(); }
    }

    static DiscoMoveNote SpawnNote(int lane, int type, float duration)
    {
        // The note is created with an empty letter and a last argument of 0. One frame is stepped
        // so the new object sits under World/Runway/Notes, and it is taken to be the last such
        // child.
        Controller.runway.SpawnNote(lane, type, duration, string.Empty, 0);
        Engine.Step(1);
        return NotesOnRunway().Last();
    }

    static List<DiscoMoveNote> NotesOnRunway()
    {
        var notes = new List<DiscoMoveNote>();
        foreach (Transform child in Host.Find("World/Runway/Notes").transform)
        {
            // Only note heads are collected: children tagged Note or NoteLongHead. Every other
            // child of the Notes object is skipped, so a long note counts once.
            if (child.tag == "Note" || child.tag == "NoteLongHead")
                notes.Add(child.GetComponent<DiscoMoveNote>());
        }
        return notes;
    }

    /// <summary>
    /// Plays for the given time the way a player on the arrow keys would: the lane's key goes down
    /// as a note is about to reach its button (and stays down for a long note's duration), unless
    /// <paramref name="hit"/> says to let the note go by.
    /// </summary>
    static void Play(float seconds, Func<DiscoMoveNote, bool> hit = null)
    {
        // Both arrays are indexed by lane. releaseFrame holds the loop frame on which a pressed
        // lane's key goes up, and held stops a lane from being pressed again while its key is
        // down.
        var releaseFrame = new int[3];
        var held = new bool[3];
        // The time is turned into a whole number of Engine frames, so the loop length follows
        // Engine.FrameTime and not real time.
        int frames = Mathf.RoundToInt(seconds / Engine.FrameTime);
        for (int frame = 0; frame < frames; frame++)
        {
            for (int lane = 0; lane < 3; lane++)
            {
                // Releases are handled before new presses. A lane freed on this frame can
                // therefore press for the next note on the same frame.
                if (held[lane] && frame >= releaseFrame[lane])
                {
                    Engine.SetKey(LaneKeys[lane], false);
                    held[lane] = false;
                }
            }
            foreach (var note in NotesOnRunway())
            {
                // This is how far the note still is above its end point, so it shrinks toward zero
                // as the note falls.
                float distance = note.transform.position.y - note.positionEnd.position.y;
                // A note is skipped in four cases: it has moved less than 0.01 from its start
                // point, its lane is already held, it is at or past its end point, or it is more
                // than 0.3 above the end point. A press therefore lands only inside that last 0.3
                // of the note's travel.
                if (note.positionStart.position.y - note.transform.position.y < 0.01f || held[note.position] || distance <= 0 || distance > 0.3f)
                    continue;
                // A hit filter that returns false leaves the note alone so it falls past. Tests
                // use this to cause misses, or to record each note as it is pressed.
                if (hit != null && !hit(note))
                    continue;
                Engine.SetKey(LaneKeys[note.position], true);
                held[note.position] = true;
                // A tap holds the key for 2 frames. A long note (type 1) adds its duration in
                // frames, rounded up. For example, if FrameTime were 0.02, a 1.5 second long note
                // would be released 2 + 75 = 77 frames after the press.
                releaseFrame[note.position] = frame + 2 + (note.type == 1 ? Mathf.CeilToInt(note.duration / Engine.FrameTime) : 0);
            }
            Engine.Step(1);
        }
        // Any key still down when the time runs out is released, and one more frame is stepped so
        // the release is seen. Each call therefore leaves all three lanes up for whatever runs
        // next.
        for (int lane = 0; lane < 3; lane++)
        {
            if (held[lane])
                Engine.SetKey(LaneKeys[lane], false);
        }
        Engine.Step(1);
    }

    [Fact]
    public void ChoosingADifficultyOpensItsSongListAndCountsTheUnlockedTracks()
    {
        // With 3 stars, both Easy songs, one Medium song and no Hard song are unlocked. This
        // matches the requirements traced in the unlock theory and the song-list test.
        StartScene(3);

        Assert.Equal("2/2\nTRACKS", TextOf("Canvas/Menu/Easy/Tracks"));
        Assert.Equal("1/2\nTRACKS", TextOf("Canvas/Menu/Medium/Tracks"));
        Assert.Equal("0/2\nTRACKS", TextOf("Canvas/Menu/Hard/Tracks"));
        Host.Exec("click Canvas/Menu/Medium");
        Assert.True(Active("Canvas/Songs"));
        Assert.Equal("Medium", TextOf("Canvas/Songs/Difficulty"));
        Assert.True(Active("Canvas/Songs/Play"));
    }

    [Fact]
    public void PickingASongSetsItsClipAndShowsPlayOnlyWhenItIsUnlocked()
    {
        // With 0 stars, Night Groove on Easy is locked and Disco Fever is not. Selecting a locked
        // song still sets its clip but hides the Play button.
        StartScene(0);
        Host.Exec("click Canvas/Menu/Easy");

        Host.Exec("click Canvas/Songs/List/Night Groove");
        Assert.Equal("Song1", Song.clip.name);
        Assert.False(Active("Canvas/Songs/Play"));
        Host.Exec("click Canvas/Songs/List/Disco Fever");
        Assert.Equal("Song0", Song.clip.name);
        Assert.True(Active("Canvas/Songs/Play"));
    }

    [Theory]
    [InlineData(2, "Easy", "2/2", true, true)]
    [InlineData(4, "Medium", "1/2", true, false)]
    [InlineData(5, "Medium", "2/2", true, true)]
    [InlineData(5, "Hard", "0/2", false, false)]
    [InlineData(7, "Hard", "1/2", true, false)]
    public void ASongUnlocksOnceTheCollectedStarsReachItsRequirement(int stars, string difficulty, string count, bool firstPlayable, bool secondPlayable)
    {
        // Each row checks the star total against each song's requirement. Easy's second song opens
        // at 2, Medium's songs at 5 and at 3 or 4 for the first, and Hard's first song is still
        // shut at 5 but open at 7.
        StartScene(stars);

        Assert.Equal(count + "\nTRACKS", TextOf("Canvas/Menu/" + difficulty + "/Tracks"));
        Host.Exec("click Canvas/Menu/" + difficulty);
        Host.Exec("click Canvas/Songs/List/Disco Fever");
        Assert.Equal(firstPlayable, Active("Canvas/Songs/Play"));
        Host.Exec("click Canvas/Songs/List/Night Groove");
        Assert.Equal(secondPlayable, Active("Canvas/Songs/Play"));
    }

    [Fact]
    public void TheSongListIsBuiltFromTheSongsOfTheChosenDifficulty()
    {
        StartScene(1);
        // Easy0 is written after the scene has started, yet it shows on the list. The list is
        // built when a difficulty is clicked, not when the scene starts.
        PlayerPrefs.SetInt("Easy0", 1);
        // Each entry is rendered as its name, then how many of its three star images are enabled,
        // then "locked" and the required stars if its Lock object is active. Entries are joined
        // with " | ".
        Func<string> list = () => string.Join(" | ", Host.Find("Canvas/Songs/List").transform.Cast<Transform>().Select(entry =>
            entry.Find("Name").GetComponent<Text>().text + " " + new[] { "Star1", "Star2", "Star3" }.Count(star => entry.Find(star).GetComponent<Image>().enabled)
            + (entry.Find("Lock").gameObject.activeSelf ? " locked " + entry.Find("Lock/StarsRequired").GetComponent<Text>().text : "")));

        Host.Exec("click Canvas/Menu/Easy");
        Assert.Equal("Disco Fever 1 | Night Groove 0 locked 2", list());
        Host.Exec("click Canvas/Songs/Back");
        Host.Exec("click Canvas/Menu/Medium");
        Assert.Equal("Disco Fever 0 locked 3 | Night Groove 0 locked 5", list());
    }

    [Fact]
    public void PlayingASongSpawnsItsNotesInTimeAndScoresHitsAndMisses()
    {
        StartScene();
        ChooseAndPlay("Easy", 0);

        Play(2.7f);
        // The lowest note on screen is the one closest to its button, which makes it the first
        // note of the song.
        var first = NotesOnRunway().OrderBy(note => note.transform.position.y).First();
        Assert.Equal(3f, first.transform.position.x);
        float height = first.transform.position.y;
        Assert.InRange(height, 4f, 6f);
        Play(0.6f);
        // Destroyed Unity objects compare equal to null, so this shows the note was removed by the
        // hit.
        Assert.True(first == null);
        // One perfect hit is worth 4 points, the same as rating 3 in the press-rating theory.
        Assert.Equal("4", Controller.scoreText.text);
        Assert.Equal("1", Controller.comboText.text);
        Assert.NotNull(Host.Find("RatingLabel(Clone)"));

        // Every note in this stretch is let through. Exactly one passes, which counts one miss and
        // resets the combo to zero.
        Play(1.2f, note => false);
        Assert.Equal(1, Controller.miss);
        Assert.Equal("0", Controller.comboText.text);

        Play(12f);
        var controller = Controller;
        Assert.True(controller.combo >= 10);
        Assert.Equal("x2", controller.multiplierText.text);
        Assert.Equal("MultiplierX2", Host.Find("Canvas/Game/MultiplierStatus").GetComponent<Image>().sprite.name);
        // The expected fill is score over target times 1.6, clamped to 0 to 1. The first star
        // shows once that value reaches 0.33.
        float progress = controller.score / controller.targetScore * 1.6f;
        Assert.Equal(Mathf.Clamp01(progress), controller.progressBar.fillImage.fillAmount, 3);
        Assert.Equal(progress >= 0.33f, controller.star1.enabled);
    }

    [Fact]
    public void HittingTheLettersOnTheNotesCollectsTheWordAndDoublesTheMultiplier()
    {
        StartScene();
        ChooseAndPlay("Easy", 0);
        var controller = Controller;
        var letters = new List<string>();
        // Each note pressed is hit, and its letter, if it has one, is recorded. The recorded
        // letters can later be compared with the word.
        Func<DiscoMoveNote, bool> everyNote = note =>
        {
            if (note.text3d.text != string.Empty) letters.Add(note.text3d.text);
            return true;
        };

        // After 25 seconds only the first letter has been collected. The first letter of the word
        // is fully opaque, the second is still hidden, and the CollectedLetter popup shows that
        // first letter.
        Play(25f, everyNote);
        Assert.Equal(1, controller.letterCount);
        Assert.Equal(1f, controller.wordText[0].color.a);
        Assert.Equal(0f, controller.wordText[1].color.a);
        var collected = Host.Find("Canvas/Game/Word/CollectedLetter").GetComponent<Text>();
        Assert.True(collected.gameObject.activeSelf);
        Assert.Equal(controller.wordToDisplay.Substring(0, 1), collected.text);
        Assert.Equal(1f, collected.color.a);

        // By 62 seconds in, all five letters have come in word order. Completing the word doubles
        // the x5 multiplier to x10, and the popup has started to fade.
        Play(37f, everyNote);
        Assert.Equal(controller.wordToDisplay, string.Concat(letters));
        Assert.Equal(5, controller.letterCount);
        Assert.Equal("x10", controller.multiplierText.text);
        Assert.True(controller.bonusMultiplierGlowLeft.activeSelf);
        Assert.True(collected.color.a < 1f);
    }

    [Fact]
    public void TheSongEndShowsTheResultsAndSavesTheStars()
    {
        StartScene();
        ChooseAndPlay("Easy", 0);

        // The song lasts under 66 seconds and has 54 notes. A run that hits all of them perfectly
        // ends with three stars, and those stars are saved to both Easy0 and the total.
        Play(66f);
        Assert.True(Active("Canvas/GameOver"));
        Assert.False(Active("Canvas/Game"));
        Assert.Equal(Controller.score.ToString(), TextOf("Canvas/GameOver/Score"));
        Assert.Equal("54 / 54", TextOf("Canvas/GameOver/Hits"));
        Assert.Equal("54", TextOf("Canvas/GameOver/MaxCombo"));
        Assert.Equal("100%", TextOf("Canvas/GameOver/Perfect"));
        Assert.Equal("Easy", TextOf("Canvas/GameOver/Difficulty"));
        Assert.Equal("Party Animal!", TextOf("Canvas/GameOver/Inspiration"));
        Assert.Equal("DifficultyEasy", Host.Find("Canvas/GameOver/DifficultyImage").GetComponent<Image>().sprite.name);
        Assert.All(Controller.gameOver.starImages, star => Assert.True(star.enabled));
        Assert.Equal(3, PlayerPrefs.GetInt("Easy0"));
        Assert.Equal(3, PlayerPrefs.GetInt("starsColected"));
    }

    [Fact]
    public void APerfectReplayRightAfterAPerfectRunScoresTheSame()
    {
        StartScene();
        ChooseAndPlay("Easy", 0);
        Play(66f);
        string first = TextOf("Canvas/GameOver/Score");

        // The replay must reproduce the first run's score exactly. It therefore has to start from
        // the same score, combo and multiplier state as the first run.
        Host.Exec("click Canvas/GameOver/Replay");
        Play(66f);
        Assert.Equal("54 / 54", TextOf("Canvas/GameOver/Hits"));
        Assert.Equal(first, TextOf("Canvas/GameOver/Score"));
    }

    [Fact]
    public void PauseCountsDownBeforeResumingAndReplayAndExitRestart()
    {
        StartScene();
        ChooseAndPlay("Easy", 0);
        Play(4f);

        Host.Exec("click Canvas/InGameElements/Pause");
        // Pausing sets timeScale to 0. Over a 2 second wait, neither the song position nor the
        // first note's height changes.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Active("Canvas/PauseMenu"));
        float songTime = Song.time;
        float noteHeight = NotesOnRunway()[0].transform.position.y;
        Host.Exec("wait 2");
        Assert.Equal(songTime, Song.time);
        Assert.Equal(noteHeight, NotesOnRunway()[0].transform.position.y);

        Host.Exec("click Canvas/PauseMenu/Resume");
        // The countdown starts after Resume. It shows 3 at 0.5 s, 2 at 1.5 s and 1 at 2.5 s, and
        // time stays stopped throughout. Play resumes by 3.1 s, with the song within 0.3 s of
        // where it was paused.
        Host.Exec("wait 0.5");
        Assert.Equal("3", TextOf("Canvas/FadeAfterPause/Count"));
        Host.Exec("wait 1");
        Assert.Equal("2", TextOf("Canvas/FadeAfterPause/Count"));
        Host.Exec("wait 1");
        Assert.Equal("1", TextOf("Canvas/FadeAfterPause/Count"));
        Assert.Equal(0f, Time.timeScale);
        Host.Exec("wait 0.6");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Active("Canvas/FadeAfterPause"));
        Assert.True(Song.isPlaying);
        Assert.InRange(Song.time, songTime, songTime + 0.3f);

        Host.Exec("click Canvas/InGameElements/Pause");
        // Replay from the pause menu restarts at normal speed. The score is back to 0, the song is
        // near its start, the runway is empty and the get-ready prompt is shown.
        Host.Exec("click Canvas/PauseMenu/Replay");
        Host.Exec("wait 0.2");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("0", Controller.scoreText.text);
        Assert.InRange(Song.time, 0.1f, 0.3f);
        Assert.Empty(NotesOnRunway());
        Assert.True(Active("Canvas/Game/GetReady"));

        Host.Exec("click Canvas/InGameElements/Pause");
        // Exit returns to the menu and stops the song.
        Host.Exec("click Canvas/PauseMenu/Exit");
        Host.Exec("wait 0.5");
        Assert.True(Active("Canvas/Menu"));
        Assert.False(Active("Canvas/Game"));
        Assert.False(Song.isPlaying);
    }

    [Fact]
    public void TheTutorialMovesOnAsThePlayerHitsItsNotesAndClosesAfterTheLastStage()
    {
        StartScene();
        // The tutorial starts at stage 1 with a single note in lane 1.
        Host.Exec("click Canvas/Menu/HowToPlay");
        var howToPlay = Controller.howToPlay;
        Assert.True(Controller.isHowToPlay);
        Assert.Equal(1, howToPlay.tutorialStage);
        Assert.Equal(1, NotesOnRunway().Single().position);

        // Hitting the stage-1 note moves the tutorial to stage 2, which sends notes in lanes 0 and
        // 1 together and shows a hint to press both.
        Play(6.5f);
        Assert.Equal(2, howToPlay.tutorialStage);
        Assert.Equal(new[] { 0, 1 }, NotesOnRunway().Select(note => note.position).OrderBy(lane => lane));
        Assert.Equal("Tap the yellow and red buttons\n at the same time.", TextOf("Canvas/HowToPlay/Hint"));

        // Four more seconds of hits take the tutorial to stage 4, which has one long note.
        Play(4f);
        Assert.Equal(4, howToPlay.tutorialStage);
        var longNote = NotesOnRunway().Single();
        Assert.Equal(1, longNote.type);

        // Pressed a little late: the note reaches its own end point before the hold is up.
        while (longNote.transform.position.y > longNote.positionEnd.position.y - 0.4f)
            Engine.Step();
        // The key is held for 2.1 seconds of scene time from this late press and then released.
        Engine.SetKey(LaneKeys[longNote.position], true);
        Host.Exec("wait 2.1");
        Engine.SetKey(LaneKeys[longNote.position], false);
        Engine.Step();
        // Finishing the long note moves the tutorial to stage 5 with its progress bar full. Five
        // seconds later the tutorial has closed back to the menu.
        Assert.Equal(5, howToPlay.tutorialStage);
        Assert.Equal(1f, howToPlay.progressBar.fillImage.fillAmount);
        Host.Exec("wait 5");
        Assert.False(Active("Canvas/HowToPlay"));
        Assert.True(Active("Canvas/Menu"));
        Assert.False(Controller.isHowToPlay);
    }

    [Fact]
    public void ATutorialNoteThatGetsByComesAgain()
    {
        StartScene();
        Host.Exec("click Canvas/Menu/HowToPlay");
        var first = NotesOnRunway().Single();

        // The stage-1 note is let go by. It is removed and a new lane-1 note replaces it, the
        // tutorial stays at stage 1, and the miss count is not raised.
        Play(5f, note => false);
        Assert.True(first == null);
        Assert.Equal(1, NotesOnRunway().Single().position);
        Assert.Equal(1, Controller.howToPlay.tutorialStage);
        Assert.Equal(0, Controller.miss);
    }

    [Fact]
    public void TheSoundToggleMutesAndIsSavedForTheScene()
    {
        StartScene();

        Host.Exec("click Canvas/Menu/Sound");
        // Muting sets the listener volume to 0, swaps the button sprite and stores 0 under
        // "disco". The read uses a default of 1, so a missing key would fail the check.
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("SoundOff", Host.Find("Canvas/Menu/Sound").GetComponent<Image>().sprite.name);
        Assert.Equal(0, PlayerPrefs.GetInt("disco", 1));

        // The volume is forced back to 1 and the scene is restarted without StartScene, which
        // would clear the saved flag. The scene must then mute itself again from the saved
        // setting.
        AudioListener.volume = 1;
        Host.Start("disco");
        Assert.Equal(0f, AudioListener.volume);
        Host.Exec("click Canvas/Menu/Sound");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("SoundOn", Host.Find("Canvas/Menu/Sound").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void TheChartConverterWritesTheChartInTheFormTheGameReads()
    {
        // A unique temporary folder is used because the converter writes its output file to the
        // current directory. The working directory is restored in finally even if the scene start
        // throws.
        string folder = Path.Combine(Path.GetTempPath(), "disco-converter-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        string current = Directory.GetCurrentDirectory();
        Directory.SetCurrentDirectory(folder);
        try
        {
            Host.Start("disco-converter");
        }
        finally
        {
            Directory.SetCurrentDirectory(current);
        }

        // The output is XML with a Chapters root holding one Note element per note. Its type,
        // duration, runway and time attributes are text, and time has three decimals.
        var notes = XDocument.Load(Path.Combine(folder, "gosho")).Element("Chapters").Elements("Note").ToList();
        Directory.Delete(folder, true);
        Assert.Equal(4, notes.Count);
        Assert.Equal(new[] { "0", "0", "1", "3.000" }, new[] { "type", "duration", "runway", "time" }.Select(name => notes[0].Attribute(name).Value));
        Assert.Equal(new[] { "1", "1.5", "3", "4.000" }, new[] { "type", "duration", "runway", "time" }.Select(name => notes[2].Attribute(name).Value));
    }

    [Fact]
    public void TheMenuAsksTheAdServiceForItsInterstitial()
    {
        // Console output is captured so the ad request's log line can be checked. The original
        // writer is restored in finally, so later tests still write to the console.
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            StartScene();
        }
        finally
        {
            Console.SetOut(console);
        }

        Assert.Contains("interstitial requested at MainMenu", output.ToString());
    }

    [Theory]
    [InlineData(9, "x1")]
    [InlineData(10, "x2")]
    [InlineData(37, "x4")]
    [InlineData(49, "x5")]
    [InlineData(80, "x5")]
    public void TheMultiplierRisesEveryTenComboUpToFive(int combo, string multiplier)
    {
        StartScene();
        var controller = Controller;

        // Each call adds one to the combo. The expected text follows min(1 + combo / 10, 5): 9
        // gives x1, 10 gives x2, 37 gives x4, and both 49 and 80 give x5.
        for (int i = 0; i < combo; i++)
            controller.ComboIncrease(1);

        Assert.Equal(multiplier, controller.multiplierText.text);
        Assert.Equal(combo, controller.maxCombo);
    }

    [Fact]
    public void TheBonusDoublesTheMultiplierForFifteenSeconds()
    {
        StartScene();
        var controller = Controller;
        // A combo of 25 gives x3, and the bonus doubles it to x6. Ten more hits make the base x4,
        // shown as x8. A broken combo drops the base to 1, shown as 2. Fifteen hits bring the base
        // to x2, shown as x4.
        for (int i = 0; i < 25; i++)
            controller.ComboIncrease(1);

        controller.DoubleMultiplier();
        Assert.Equal("x6", controller.multiplierText.text);
        for (int i = 0; i < 10; i++)
            controller.ComboIncrease(1);
        Assert.Equal("x8", controller.multiplierText.text);
        controller.ComboFailed();
        Assert.Equal(2, controller.multiplier);
        for (int i = 0; i < 15; i++)
            controller.ComboIncrease(1);
        Assert.Equal("x4", controller.multiplierText.text);

        // The doubling still holds at 14.8 seconds and has ended by 15.1 seconds. At that point
        // the base x2 shows and the word collection is marked finished.
        Host.Exec("wait 14.8");
        Assert.Equal(4, controller.multiplier);
        Host.Exec("wait 0.3");
        Assert.Equal("x2", controller.multiplierText.text);
        Assert.True(controller.isWordColecionFinnished);
    }

    [Fact]
    public void ABrokenComboDuringAShakeLeavesTheCameraWhereItWas()
    {
        StartScene();
        var controller = Controller;
        var camera = Host.Find("World/CameraRig/MainCamera").transform;
        Vector3 place = camera.localPosition;

        // Each broken combo is meant to shake the camera. Only 5 frames pass between the two, so
        // the second shake begins while the first is still running. A second later the camera must
        // be back at its starting local position.
        for (int i = 0; i < 2; i++)
        {
            controller.ComboIncrease(1);
            controller.ComboFailed();
            Engine.Step(5);
        }
        Host.Exec("wait 1");
        Assert.Equal(place, camera.localPosition);
    }

    [Theory]
    [InlineData(32, 0)]
    [InlineData(34, 1)]
    [InlineData(65, 1)]
    [InlineData(67, 2)]
    [InlineData(100, 3)]
    [InlineData(250, 3)]
    public void StarsFollowTheScoreAgainstTheTarget(int score, int stars)
    {
        StartScene();
        ChooseAndPlay("Easy", 0);
        var controller = Controller;
        // With a target of 160, the fill is score / 160 × 1.6 = score / 100. So 32 gives 0.32 and
        // no star, 34 gives 0.34 and one star, 65 still gives one, 67 gives two, and 100 or more
        // fills the bar and gives three.
        controller.targetScore = 160;

        for (int i = 0; i < score; i++)
            controller.AddScore(1, 1);
        Assert.Equal(Mathf.Min(score / 100f, 1f), controller.progressBar.fillImage.fillAmount, 3);
        Assert.Equal(new[] { stars >= 1, stars >= 2, stars >= 3 }, new[] { controller.star1.enabled, controller.star2.enabled, controller.star3.enabled });
        controller.LevelComplete();
        Host.Exec("wait 1");
        // The scene started with no saved stars, so the song's stars and the star total both equal
        // the stars this run earned.
        Assert.Equal(stars, PlayerPrefs.GetInt("Easy0"));
        Assert.Equal(stars, PlayerPrefs.GetInt("starsColected"));
        Assert.Equal(stars, controller.gameOver.starImages.Count(star => star.enabled));
    }

    [Theory]
    [InlineData(0, "0%", "Okay!")]
    [InlineData(18, "33%", "Okay!")]
    [InlineData(19, "35%", "Nice job!")]
    [InlineData(36, "67%", "Party Animal!")]
    public void ThePerfectPercentageIsPerfectHitsOverAllNotes(int perfectHits, string percent, string inspiration)
    {
        StartScene();
        ChooseAndPlay("Easy", 0);
        var controller = Controller;

        // Perfect hits are rated 3 and are added before one rating-2 label. The percentage is
        // perfect hits over the song's 54 notes, rounded: 18/54 is 33%, 19/54 is 35%, and 36/54 is
        // 67%. The inspiration text changes between 18 and 19 and again by 36.
        for (int i = 0; i < perfectHits; i++)
            controller.AddProgressLabel(3, controller.runway.yellowButton);
        controller.AddProgressLabel(2, controller.runway.yellowButton);
        controller.LevelComplete();
        Host.Exec("wait 1");

        Assert.Equal(percent, TextOf("Canvas/GameOver/Perfect"));
        Assert.Equal(inspiration, TextOf("Canvas/GameOver/Inspiration"));
    }

    [Fact]
    public void OnlyABetterRunRaisesTheSongsStarsAndOnlyNewStarsAreAdded()
    {
        foreach (int stars in new[] { 1, 3 })
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt("Easy0", 2);
            PlayerPrefs.SetInt("starsColected", 2);
            Host.Start("disco");
            ChooseAndPlay("Easy", 0);
            Controller.targetScore = 160;
            // Each pass starts with 2 stars saved for the song and 2 in total. A score of 34 earns
            // 1 star and leaves both values at 2. A score of 102 earns 3 stars, which raises the
            // song to 3 and adds only the 1 new star to the total.
            Controller.AddScore(stars * 34, 1);
            Controller.LevelComplete();

            Assert.Equal(Math.Max(stars, 2), PlayerPrefs.GetInt("Easy0"));
            Assert.Equal(Math.Max(stars, 2), PlayerPrefs.GetInt("starsColected"));
        }
    }

    [Fact]
    public void AReplayFromThePauseMenuForgetsTheAbandonedAttempt()
    {
        StartScene();
        ChooseAndPlay("Easy", 0);
        Play(6f);
        Controller.targetScore = 160;
        // Score is added during the attempt that is then abandoned through Replay. The level
        // completed afterwards must save no stars and report a max combo of 0.
        Controller.AddScore(60, 0);

        Host.Exec("click Canvas/InGameElements/Pause");
        Host.Exec("click Canvas/PauseMenu/Replay");
        Controller.LevelComplete();
        Host.Exec("wait 1");

        Assert.Equal(0, PlayerPrefs.GetInt("Easy0"));
        Assert.Equal("0", TextOf("Canvas/GameOver/MaxCombo"));
    }

    [Theory]
    [InlineData(0.2f, 3, 4)]
    [InlineData(-0.7f, 2, 3)]
    [InlineData(1.2f, 1, 2)]
    [InlineData(1.9f, 0, 1)]
    [InlineData(2.5f, -1, 0)]
    public void APressIsRatedByHowFarTheNoteIsFromTheButton(float distance, int rating, int points)
    {
        StartScene();
        Host.Exec("click Canvas/Menu/Easy");
        var note = SpawnNote(1, 0, 0);
        var button = Controller.runway.yellowButton;
        // The note is placed the given distance above the button; a negative value puts it below.
        // The press is sent straight to the button's handler, and one frame is stepped for the
        // rating label to spawn.
        note.transform.position = button.position + new Vector3(0, distance, 0);

        button.GetComponent<DiscoButtonPressed>().BtnPressed();
        Engine.Step(1);

        // Points are the rating plus one. Offsets of 0.2, -0.7, 1.2 and 1.9 give ratings 3, 2, 1
        // and 0. An offset of 2.5 is out of range, so the note stays, no label spawns and no
        // points are scored.
        Assert.Equal(points, Controller.score);
        var label = Host.Find("RatingLabel(Clone)");
        Assert.Equal(rating >= 0, note == null);
        Assert.Equal(rating >= 0, label != null);
        if (label != null)
            Assert.Equal(rating, label.GetComponent<DiscoStatusInspirationLabel>().index);
    }

    [Theory]
    [InlineData(1.2f, 6)]
    [InlineData(0.5f, 4)]
    public void ALongNoteHeldForItsDurationEarnsTheHoldBonus(float hold, int points)
    {
        StartScene();
        Host.Exec("click Canvas/Menu/Easy");
        // A long note of 1 second is spawned in lane 1. The loop waits until it falls to a height
        // of 0.3, then DownArrow is pressed.
        var note = SpawnNote(1, 1, 1f);
        while (note.transform.position.y > 0.3f)
            Engine.Step(1);

        Host.Exec("down DownArrow");
        Engine.Advance(hold);
        Host.Exec("up DownArrow");

        // Holding 1.2 seconds covers the 1 second duration and scores 6. Releasing after 0.5
        // seconds scores 4, the same as a perfect tap. Either way the note counts as one hit and
        // is removed.
        Assert.Equal(points, Controller.score);
        Assert.Equal(1f, Controller.hits);
        Assert.True(note == null);
    }
}
