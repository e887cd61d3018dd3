/*
 * Runs one round of a rhythm game: it starts the song timer and the dancers, scores note hits into
 * a star-rated progress bar, tracks combos and a score multiplier, and ends, replays or leaves the
 * round. The note runway, how-to-play screen and UI call the public methods, for example AddScore,
 * ComboIncrease, ComboFailed and AddProgressLabel on each hit. Timed steps use Invoke and
 * InvokeRepeating, so they follow Time.timeScale and stop while the game is paused. Star results
 * and unlock flags are kept in PlayerPrefs under keys built from the difficulty name and song
 * index. A round needs StarsAdjustment, through StartTheGame, before scoring, because that sets
 * the stars already owned for the song.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DiscoGameController : SingletonMonoBehaviour<DiscoGameController>
{
    #region Variables


    #region WordCollection
    public GameObject letterToAnimate;
    public GameObject getReadyTextHolder;
    public Button pauseButtonInGame;
    public GameObject fadeImageAfterPause;
    public Text pauseCountLabel;
    public double timeToAddLetter;
    public Animator throwAnimatorEgg;
    public Animator throwAnimatorTomato;
    /// <summary>
    /// Cleared to 0 in ExitGame.
    /// </summary>
    public int letterCount;
    public GameObject wordHolder;
    /// <summary>
    /// Set to false at game start and on replay.
    /// </summary>
    public string wordToDisplay;
    /// <summary>
    /// Set to false when a game starts and to true when the doubled multiplier ends or the game is
    /// exited.
    /// </summary>
    public bool isWordColecionFinnished;
    public bool isWordColected;
    public bool shouldShowWords;
    public GameObject bonusMultiplierGlowLeft;
    public GameObject bonusMultiplierGlowRight;
    public int speedForMovingNotes;
    public ParticleSystem starsParticleWord;
    public Text[] wordText;
    public Animator lightAnimator;
    public Animator lightAnimatorLeft;
    public Animator smallLightAnimator;
    #endregion
    public Animator albetixFemaleDanceAnimator;
    public Animator[] albetixCrowdDanceAnimator;

    // reference to the scripts

    public DiscoInGameCamera inGameCamera;

    public DiscoHowToPlay howToPlay;

    public DiscoStatusLabel multiplierStatusLabel;



    public GameObject Songs;
    public DiscoGameOver gameOver;

    public DiscoInGameElements inGameElements;
    public ProgressBar progressBar;
    public ProgressBar howToPlayProgressBar;


    public DiscoRunway runway;



    public ParticleSystem starsParticle;
    public float targetScore;
    public GameObject playButton;

    public DiscoStatusInspirationLabel discoStatusLabel;
    public DiscoShakeGamePlayCamera shakeCamera;

    // audioManager
    public AudioSource audioS;
    public AudioClip[] audioFiles;

    // labels

    public Image star1, star2, star3;
    public Text scoreText, multiplierText, comboText, difficultyLabel;
    public float audioDuration; // audio length as seconds
    public int score;

    public float hits;
    public int miss;
    public int maxCombo;
    public int perfectPercent;
    public int perfectHitsCount;
    public string levelDiff;
    public int songIndex;
    /// <summary>
    /// While true, AddScore returns at once, so tutorial hits never change score, stars or the
    /// progress bar.
    /// </summary>
    public bool isHowToPlay;

    public Image dimViewHowToPlay;

    /// <summary>
    /// Seconds from StartTheGame until the lead dancer starts, and one more second until the crowd
    /// joins in.
    /// </summary>
    public float timeOffsetForStartNotes;

    /// <summary>
    /// Used both to set the target score and as the divisor for the perfect-hit percentage.
    /// </summary>
    public float allNotesCount;

    public bool isGameStarted;

    public int combo;
    public int multiplier;

    /// <summary>
    /// Seconds of play counted in 0.1 steps by CheckForEndOfSong and compared with the clip length.
    /// </summary>
    private float currentTime;

    private EnableDisableMenus enableDisable;

    private SongsDatabase songsDatabase;
    private int starsReached;
    /// <summary>
    /// Highest star already animated in this round. It starts at the stars owned before the round,
    /// so only newly earned stars play the pop-in effect.
    /// </summary>
    private int countStarsToShowInProgressBar;


    private string keyForSong;
    /// <summary>
    /// Best stars saved for this song and difficulty, read by StarsAdjustment.
    /// </summary>
    private int starsCountAtLevelStart;
    private bool isLightAnimationOn;
    private bool isSmallLighAnimationPlayed;

    public Animator playerAnim;

    public Projector projector;
    /// <summary>
    /// 1 normally and 2 while the doubled multiplier is active. It scales the multiplier in
    /// ComboIncrease and ComboFailed.
    /// </summary>
    private int multiplierExtra;

    //play looser animation
    private float timeSinceLastLooserAnimation;
    #endregion

    #region MonoBehaviour
    private void Start()
    {
        enableDisable = GetComponent<EnableDisableMenus>();
        // The animator on the camera's follow target is used for the break dance and idle changes.
        playerAnim = inGameCamera.target.GetComponent<Animator>();
        projector.enabled = true;
    }

    private void OnEnable()
    {
        // Counters reset each time the object is enabled. The star counter goes back to the stars
        // known at the last level start, not to 0.
        starsReached = 0;
        countStarsToShowInProgressBar = starsCountAtLevelStart;
        miss = 0;
        score = 0;
        hits = 0;
        maxCombo = 0;
        perfectPercent = 0;
        multiplier = 1;
        albetixFemaleDanceAnimator.speed = 1;
        perfectHitsCount = 0;
        multiplierExtra = 1;
    }

    private void Update()
    {

    }
    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            if (isGameStarted)
            {
                // Clicking the pause button in code makes leaving the app go through the same
                // pause handling as a tap.
                pauseButtonInGame.onClick.Invoke();
            }
        }
    }
    #endregion

    #region HowToPlay
    public void StartHowToPlay()
    {
        isHowToPlay = true;
        // Spawns one note for the tutorial.
        runway.SpawnNote(1, 0, 0, string.Empty, 0);
    }

    public void StopHowToPlay()
    {
        isHowToPlay = false;
        // Sets the tutorial back to stage 1 for the next time it is opened.
        howToPlay.tutorialStage = 1;
        howToPlayProgressBar.ResetBar();
    }
    #endregion

    #region Tutorial
    public void TutorialNextStage()
    {
        // Stage 3 is sent back to 2 before the call, so NextTutorialStage gets 2 instead of 3.
        if (howToPlay.tutorialStage == 3)
        {
            howToPlay.tutorialStage = 2;
        }
        howToPlay.NextTutorialStage(howToPlay.tutorialStage);
    }
    #endregion

    #region GameStuff

    public void StartTheGame()
    {
        // Reads the saved stars first, because the star counter and star images must be set before
        // AddScore runs.
        StarsAdjustment();
        shouldShowWords = false;
        wordHolder.SetActive(true);
        foreach (var letter in wordText)
        {
            letter.gameObject.SetActive(true);
        }
        isWordColecionFinnished = false;
        progressBar.ResetBar();
        isGameStarted = true;
        // Score that counts as a full bar once scaled. For example 140 notes give (140 - 40) * 15
        // = 1500. Fewer than 40 notes make it zero or negative.
        targetScore = (allNotesCount - 40) * 15;
        currentTime = 0;
        audioDuration = audioS.clip.length;
        // Any earlier timer is cancelled first, so a restart never runs two timers that would
        // count double speed, nor the end of an earlier run's bonus.
        CancelInvoke("CheckForEndOfSong");
        CancelInvoke("StopDoubleMultiplier");
        // Ticks at once and then every 0.1 s of scaled time until LevelComplete or ExitGame
        // cancels it.
        InvokeRepeating("CheckForEndOfSong", 0, 0.1f);
        Invoke("StartAlbetixAnimation", timeOffsetForStartNotes);
        inGameCamera.StartRotateCamera();
        inGameCamera.SetDefoultCamera();
        inGameCamera.TurnOnSwitchCamera();
        // Reset, so no boo can play in the first 20 seconds of a round.
        timeSinceLastLooserAnimation = 0;
    }
    private void StartAlbetixAnimation()
    {
        albetixFemaleDanceAnimator.SetBool("Dance", true);
        Invoke("StartBotsAnimation", 1f);

        EnableDisableMenus getReadyHolder = getReadyTextHolder.GetComponent<EnableDisableMenus>();
        // The get-ready text is hidden when the lead dancer starts, so the delay in
        // timeOffsetForStartNotes also sets how long it shows.
        getReadyHolder.Disable();
    }
    private void StartBotsAnimation()
    {
        foreach (var botAnimator in albetixCrowdDanceAnimator)
        {
            botAnimator.SetBool("Dance", true);
        }
    }
    /// <summary>
    /// Adds 0.1 per tick rather than reading a clock, so paused time is not counted. A 180 s clip
    /// ends the level after 1800 ticks.
    /// </summary>
    private void CheckForEndOfSong()
    {
        currentTime += 0.1f;
        timeSinceLastLooserAnimation += 0.1f;
        // isGameStarted keeps a replayed or exited round from finishing the level while the timer
        // still runs.
        if (currentTime >= audioDuration && isGameStarted)
        {
            LevelComplete();
        }
    }
    public void LevelComplete()
    {
        // Ends any doubled-multiplier bonus. With no bonus the division is by 1 and the multiplier
        // stays the same.
        StopDoubleMultiplier();
        // Shows an interstitial ad before the results screen.
        ChartboostController.Instance.ShowInterstitialNoRestrictions(AdUtils.AdLocation.GameOver.ToString());
        isGameStarted = false;
        if (isLightAnimationOn)
        {
            lightAnimator.CrossFade("LightEndAnimation", 0);
            lightAnimatorLeft.CrossFade("LightEndAnimation", 0);
            isLightAnimationOn = false;
        }
        albetixFemaleDanceAnimator.speed = 1;
        albetixFemaleDanceAnimator.SetBool("Dance", false);
        foreach (var botAnimator in albetixCrowdDanceAnimator)
        {
            botAnimator.SetBool("Dance", false);
        }
        CancelInvoke("CheckForEndOfSong");
        inGameCamera.TurnOffSwitchCamera();

        progressBar.Fill(0);
        enableDisable.Disable();
        inGameElements.Hide();

        // Key for the best stars, such as "Hard" with song 2 giving "Hard2". A missing key reads
        // as 0.
        keyForSong = levelDiff + songIndex;
        if (starsReached > PlayerPrefs.GetInt(keyForSong))
        {
            PlayerPrefs.SetInt(keyForSong, starsReached);
        }
        // Only an improvement over the saved best adds to the total. For example a best of 1 and a
        // result of 3 add 2, and a result of 1 adds 0.
        int starsColectedNow;
        if (starsReached >= starsCountAtLevelStart)
        {
            starsColectedNow = starsReached - starsCountAtLevelStart;
        }
        else
        {
            starsColectedNow = 0;
        }
        int starsColected = PlayerPrefs.GetInt("starsColected");
        int starsFinal = starsColected + starsColectedNow;
        PlayerPrefs.SetInt("starsColected", starsFinal);
        gameOver.Show(starsReached);

    }
    public int CalculatePerfectPercent()
    {
        // For example 45 perfect hits out of 60 notes give 75. The float cast keeps the integer
        // count from being truncated.
        float appeariance = ((float)perfectHitsCount / allNotesCount) * 100;
        perfectPercent = Mathf.RoundToInt(appeariance);
        return perfectPercent;
    }

    public void NoteMissed()
    {
        miss++;
    }


    public void AddScore(int count, int hitsCount)
    {
        // Tutorial hits give no score.
        if (isHowToPlay)
        {
            return;
        }

        // After ComboFailed slows the lead dancer to 0.4, each hit speeds her up by 0.1, so about
        // six hits bring her back to normal speed.
        if (albetixFemaleDanceAnimator.speed < 1)
        {
            albetixFemaleDanceAnimator.speed += 0.1f;
        }
        Vector3 scale = new Vector3(50, 50, 50);
        hits = hits + hitsCount;
        // The score gain is the hit value times the current multiplier, for example 10 points at
        // x3 give 30.
        score += count * multiplier;
        scoreText.text = score.ToString();
        float targetScoreModifier = 1.6f;

        // score is divided as a float by targetScore. The 1.6 factor makes the bar full at 62.5%
        // of the target. With a target of 1500, the stars come at scores of about 309, 619 and
        // 928.
        float percentageDone = (score / targetScore) * targetScoreModifier;
        progressBar.Fill(percentageDone);
        keyForSong = levelDiff + songIndex;
        // Each band sets starsReached. Its pop-in effect plays only when the animated counter is
        // exactly the star before, so owned stars are not animated again.
        if (percentageDone >= 0.33 && percentageDone < 0.66)
        {
            if (countStarsToShowInProgressBar == 0)
            {
                SingletonMonoBehaviour<DiscoAudioManager>.Instance.PlayStar1();
                Color color = star1.color;
                color.a = 0.01f;

                star1.enabled = true;
                star1.color = color;
                // The image starts almost fully clear and fades in while the tween scales it down
                // from 50 to its set size.
                star1.GetComponent<Image>().CrossFadeAlpha(255, 2.0f, false);
                GoTweenConfig starTweenConfig = new GoTweenConfig().setEaseType(GoEaseType.QuadOut);
                starTweenConfig.scale(scale);
                Go.from(star1.transform, 0.3f, starTweenConfig);
                starsParticle.transform.position = star1.transform.position;
                starsParticle.Play();
                countStarsToShowInProgressBar = 1;
            }
            starsReached = 1;
        }
        else if (percentageDone >= 0.66 && percentageDone < 0.99)
        {
            if (countStarsToShowInProgressBar == 1)
            {
                SingletonMonoBehaviour<DiscoAudioManager>.Instance.PlayStar2();
                Color color = star2.color;
                color.a = 0.01f;
                star2.enabled = true;
                star2.color = color;
                star2.GetComponent<Image>().CrossFadeAlpha(255, 2.0f, false);
                GoTweenConfig starTweenConfig = new GoTweenConfig().setEaseType(GoEaseType.QuadOut);
                starTweenConfig.scale(scale);
                Go.from(star2.transform, 0.3f, starTweenConfig);
                starsParticle.transform.position = star2.transform.position;
                starsParticle.Play();
                countStarsToShowInProgressBar = 2;
            }
            starsReached = 2;
        }
        else if (percentageDone >= 0.99)
        {
            if (countStarsToShowInProgressBar == 2)
            {
                SingletonMonoBehaviour<DiscoAudioManager>.Instance.PlayStar3();
                Color color = star3.color;
                color.a = 0.01f;
                star3.enabled = true;
                star3.color = color;
                star3.GetComponent<Image>().CrossFadeAlpha(255, 2.0f, false);
                GoTweenConfig starTweenConfig = new GoTweenConfig().setEaseType(GoEaseType.QuadOut);
                starTweenConfig.scale(scale);
                Go.from(star3.transform, 0.3f, starTweenConfig);
                starsParticle.transform.position = star3.transform.position;
                starsParticle.Play();
                countStarsToShowInProgressBar = 3;
            }
            starsReached = 3;
        }
    }

    /// <summary>
    /// Makes one floating label per call. progress value 3 also counts as a perfect hit for
    /// CalculatePerfectPercent.
    /// </summary>
    public void AddProgressLabel(int progress, Transform position)
    {
        DiscoStatusInspirationLabel inspirationLabel = Instantiate(discoStatusLabel);
        inspirationLabel.index = progress;
        inspirationLabel.position = position;
        if (progress == 3)
        {
            perfectHitsCount++;
        }
    }

    public void ComboIncrease(int count)
    {
        combo += count;

        if (combo > maxCombo)
        {
            maxCombo = combo;
        }

        // Without the bonus, the multiplier is combo / 10 + 1 until it reaches 5. For example
        // combo 25 gives x3, and combo 40 gives x5, which then stays.
        if (multiplier < 5 && multiplierExtra == 1)
        {
            if (multiplier != (combo / 10) + 1)
            {
                multiplier = (combo / 10) + 1;
                // Only a change in the multiplier updates the label and lights. Every hit still
                // refreshes the combo text.
                MultiplierIncrease(multiplier);
            }
        }
        else if (multiplier < 10 && multiplierExtra == 2)
        {
            // With the bonus, the same step is doubled until it reaches 10. For example combo 23
            // gives (2 + 1) * 2 = 6.
            if (multiplier != (combo / 10 + 1) * multiplierExtra)
            {
                multiplier = (combo / 10 + 1) * multiplierExtra;
                MultiplierIncrease(multiplier);
            }
        }




        comboText.text = combo.ToString();
        comboText.transform.localScale = new Vector3(1, 1, 1);
        GoTweenConfig comboTextAnim = new GoTweenConfig().setEaseType(GoEaseType.QuadOut);
        comboTextAnim.scale(new Vector3(1.5f, 1.5f, 1.5f));
        Go.from(comboText.transform, 0.2f, comboTextAnim);
    }


    /// <summary>
    /// The parameter hides the field of the same name. The cases map the multiplier values 2, 3, 4,
    /// 5, 6, 8 and 10 to status label indices 0 to 6. Other values change only the text.
    /// </summary>
    private void MultiplierIncrease(int multiplier)
    {
        switch (multiplier)
        {
            case 1:
                break;
            case 2:
                multiplierStatusLabel.ChangeLabel(0);
                break;
            case 3:
                multiplierStatusLabel.ChangeLabel(1);
                // The small light plays once at x3 until a combo break clears the flag. At x4 it
                // plays again each time.
                if (!isSmallLighAnimationPlayed)
                {
                    smallLightAnimator.CrossFade("LightSmallAnimation", 0);
                    isSmallLighAnimationPlayed = true;
                }
                break;
            case 4:
                multiplierStatusLabel.ChangeLabel(2);
                smallLightAnimator.CrossFade("LightSmallAnimation", 0);

                break;
            case 5:
                multiplierStatusLabel.ChangeLabel(3);
                // At x5 and at x10 the main lights start only if they are off. The left light
                // follows 0.05 s later through StartLeftAnimation.
                if (!isLightAnimationOn)
                {
                    SingletonMonoBehaviour<DiscoAudioManager>.Instance.PlayLightingSound();
                    lightAnimator.CrossFade("LightStartAnimation", 0);
                    Invoke("StartLeftAnimation", 0.05f);
                    isLightAnimationOn = true;
                }
                break;
            case 6:
                multiplierStatusLabel.ChangeLabel(4);
                break;
            case 8:
                multiplierStatusLabel.ChangeLabel(5);
                break;
            case 10:
                multiplierStatusLabel.ChangeLabel(6);
                if (!isLightAnimationOn)
                {
                    playerAnim.SetInteger("RandomIdle", 6);
                    lightAnimator.CrossFade("LightStartAnimation", 0);
                    Invoke("StartLeftAnimation", 0.05f);
                    isLightAnimationOn = true;
                }
                break;
            default:
                break;
        }


        multiplierText.text = "x" + multiplier;

        GoTweenConfig multiplierTextAnim = new GoTweenConfig().setEaseType(GoEaseType.QuadOut);
        multiplierTextAnim.scale(new Vector3(2f, 2f, 2f));
        Go.from(multiplierText.transform, 0.3f, multiplierTextAnim);
    }

    private void StartLeftAnimation()
    {
        playerAnim.CrossFade("BreakDance", 0.2f);
        lightAnimatorLeft.CrossFade("LightStartAnimation", 0);
        lightAnimatorLeft.speed = 1.1f;
    }

    /// <summary>
    /// Slows the lead dancer, resets the combo and sets the multiplier to 1, or to 2 while the
    /// bonus runs. It also stops the lights and hides the status label.
    /// </summary>
    public void ComboFailed()
    {
        albetixFemaleDanceAnimator.speed = 0.4f;
        if (combo > 0)
        {
            // Boos need a song longer than 25 seconds and at least 20 seconds since the last boo.
            if (audioDuration > 25 && timeSinceLastLooserAnimation > 20)
            {
                PlayLooserAnimation();
                timeSinceLastLooserAnimation = 0;
            }
            // The shake and boo happen only when a combo is broken, not for misses in a row.
            shakeCamera.PlayShake(0.3f, 0.08f);
        }
        if (isLightAnimationOn)
        {
            lightAnimator.CrossFade("LightEndAnimation", 0);
            lightAnimatorLeft.CrossFade("LightEndAnimation", 0);
            isLightAnimationOn = false;
        }
        isSmallLighAnimationPlayed = false;
        combo = 0;
        multiplier = multiplierExtra;
        comboText.text = combo.ToString();
        multiplierText.text = "X" + multiplier.ToString();
        multiplierStatusLabel.HideLabel();
    }

    private void PlayLooserAnimation()
    {
        // Range with integers leaves out the upper bound, giving 0 to 100. That is 51 even values
        // for the egg and 50 odd values for the tomato.
        int value = Random.Range(0, 101);
        if (value % 2 == 0)
        {
            SingletonMonoBehaviour<DiscoAudioManager>.Instance.PlayBoo();
            // The hit sound is delayed 0.9 s to match the throw animation.
            Invoke("PlayEggSound", 0.9f);
            throwAnimatorEgg.Play("EggAnimation");
        }
        else
        {
            SingletonMonoBehaviour<DiscoAudioManager>.Instance.PlayBoo();
            Invoke("PlayTomatoSound", 0.9f);
            throwAnimatorTomato.Play("TomatoAnimation");
        }
    }
    private void PlayEggSound()
    {
        SingletonMonoBehaviour<DiscoAudioManager>.Instance.PlayEggSound();
    }
    private void PlayTomatoSound()
    {
        SingletonMonoBehaviour<DiscoAudioManager>.Instance.PlayTomato();
    }
    public void pauseTheGame()
    {
        runway.Pause();
        // A time scale of 0 also freezes the end-of-song timer and the bonus countdown, because
        // both use Invoke.
        Time.timeScale = 0;
        shakeCamera.duration = 0;
        fadeImageAfterPause.SetActive(true);
    }
    public void resumeTheGame()
    {
        StartCoroutine(TimeScaleIndependentUpdate());
    }

    /// <summary>
    /// Counts 3 seconds of real time, because Time.deltaTime is zero while the time scale is 0. The
    /// label shows 3, 2 and 1, and a frame exactly on a whole second leaves it as it was.
    /// </summary>
    private IEnumerator TimeScaleIndependentUpdate()
    {
        float time = Time.realtimeSinceStartup;
        float t = 3f;
        while (t > 0)
        {
            float elapsed = Time.realtimeSinceStartup - time;
            time = Time.realtimeSinceStartup;
            if (t < 3 && t > 2)
            {
                pauseCountLabel.text = "3";
            }
            else if (t < 2 && t > 1)
            {
                pauseCountLabel.text = "2";
            }
            else if (t < 1)
            {
                pauseCountLabel.text = "1";
            }
            t -= elapsed;
            yield return null;
        }
        pauseCountLabel.text = string.Empty;
        // Time and the runway restart only after the countdown ends.
        Time.timeScale = 1;
        fadeImageAfterPause.SetActive(false);
        runway.Resume();
    }
    public void ResetAudioAndIndex()
    {
        songIndex = 0;
        // Picks the first clip so it matches the song index of 0.
        audioS.clip = audioFiles[0];
    }

    /// <summary>
    /// Resets the round in place and plays the music again from the start. The pending dance start
    /// is cancelled, but the end-of-song timer keeps ticking from 0, and with isGameStarted false
    /// it cannot finish the level until a start sets the flag again.
    /// </summary>
    public void ReplayGameFromPauseMenu()
    {
        letterToAnimate.SetActive(false);
        wordHolder.gameObject.GetComponent<Image>().color = new Color(255f, 255f, 255f, 0f);
        wordHolder.SetActive(false);
        shouldShowWords = false;
        foreach (var letter in wordText)
        {
            letter.color = new Color(letter.color.r, letter.color.g, letter.color.b, 0f);
        }
        EnableDisableMenus getReadyHolder = getReadyTextHolder.GetComponent<EnableDisableMenus>();
        getReadyHolder.Enable();
        CancelInvoke("StartAlbetixAnimation");
        Time.timeScale = 1;
        pauseCountLabel.text = string.Empty;
        isGameStarted = false;
        if (isLightAnimationOn)
        {
            lightAnimator.CrossFade("LightEndAnimation", 0);
            lightAnimatorLeft.CrossFade("LightEndAnimation", 0);
            isLightAnimationOn = false;
        }
        albetixFemaleDanceAnimator.speed = 1;
        albetixFemaleDanceAnimator.SetBool("Dance", false);

        foreach (var botAnimator in albetixCrowdDanceAnimator)
        {
            botAnimator.SetBool("Dance", false);
        }
        inGameCamera.TurnOffSwitchCamera();

        progressBar.Fill(0);

        audioS.Stop();
        audioS.Play();
        fadeImageAfterPause.SetActive(false);

        currentTime = 0;
        score = 0;
        combo = 0;
        hits = 0;
        miss = 0;
        starsReached = 0;
        maxCombo = 0;
        multiplier = 1;
        perfectPercent = 0;
        albetixFemaleDanceAnimator.speed = 1;
        perfectHitsCount = 0;
        multiplierExtra = 1;
        bonusMultiplierGlowLeft.gameObject.SetActive(false);
        bonusMultiplierGlowRight.gameObject.SetActive(false);
        scoreText.text = score.ToString();
        comboText.text = combo.ToString();
        multiplierText.text = "x" + multiplier;

        runway.DestroyNotes();
        // Reads the saved stars again, because the star images may show stars earned in the round
        // that was cut short.
        StarsAdjustment();

    }
    /// <summary>
    /// Stops every timer and animation of the round, hides the stars and the word, and puts the
    /// counters and camera back to their start state.
    /// </summary>
    public void ExitGame()
    {
        letterCount = 0;
        letterToAnimate.SetActive(false);
        CancelInvoke("StartAlbetixAnimation");
        if (isLightAnimationOn)
        {
            lightAnimator.CrossFade("LightEndAnimation", 0);
            lightAnimatorLeft.CrossFade("LightEndAnimation", 0);
            isLightAnimationOn = false;
        }
        StopAlbetixDances();
        Image star1Image = star1.GetComponent<Image>();
        Color tempColor = star1Image.color;
        tempColor.a = 0f;
        // The three stars share one colour taken from star1 with alpha 0, so all of them become
        // clear.
        star1.GetComponent<Image>().color = tempColor;
        star2.GetComponent<Image>().color = tempColor;
        star3.GetComponent<Image>().color = tempColor;
        progressBar.ResetBar();
        Time.timeScale = 1;
        runway.Exit();
        score = 0;
        combo = 0;
        hits = 0;
        miss = 0;
        multiplier = 1;
        fadeImageAfterPause.SetActive(false);
        isGameStarted = false;
        scoreText.text = score.ToString();
        comboText.text = combo.ToString();
        multiplierText.text = multiplier.ToString();
        CancelInvoke("CheckForEndOfSong");
        inGameCamera.TurnOffSwitchCamera();
        inGameCamera.SetDefoultCamera();
        inGameCamera.StopRotatingCamera();
        wordHolder.SetActive(false);
        StopDoubleMultiplier();
        isWordColecionFinnished = true;
        isWordColected = false;
        foreach (var letter in wordText)
        {
            letter.gameObject.SetActive(true);
        }
        CancelInvoke("StopDoubleMultiplier");
    }
    public void StopAlbetixDances()
    {
        albetixFemaleDanceAnimator.speed = 1;
        albetixFemaleDanceAnimator.SetBool("Dance", false);

        foreach (var botAnimator in albetixCrowdDanceAnimator)
        {
            botAnimator.SetBool("Dance", false);
        }
    }

    public void ResetSongIndex()
    {
        songIndex = 0;
    }

    public void ChangeDifficulty(string difficulty)
    {
        // The song database is looked up on the first call and kept for later calls.
        if (!songsDatabase)
        {
            songsDatabase = SingletonMonoBehaviour<SongsDatabase>.Instance;
        }

        // An empty string keeps the current difficulty, so the song list can be loaded again as it
        // is.
        if (difficulty != string.Empty)
            levelDiff = difficulty;

        songsDatabase.Load(levelDiff);

        this.Songs.SetActive(true);

        difficultyLabel.text = levelDiff;
        // A value of 1 means unlocked. A missing key reads as 0, so the play button stays hidden.
        int lockStatus = PlayerPrefs.GetInt(levelDiff + songIndex + "isUnlocked");
        if (lockStatus == 1)
        {
            playButton.SetActive(true);
        }
        else
        {
            playButton.SetActive(false);
        }
    }
    /// <summary>
    /// Loads the best stars for the current song and difficulty, and shows that many stars at full
    /// alpha. With 0 stars all three are hidden and almost fully clear, ready for the fade-in in
    /// AddScore.
    /// </summary>
    public void StarsAdjustment()
    {
        keyForSong = levelDiff + songIndex;
        starsCountAtLevelStart = PlayerPrefs.GetInt(keyForSong);
        countStarsToShowInProgressBar = starsCountAtLevelStart;

        Image star1Image = star1.GetComponent<Image>();
        Color tempColor = star1Image.color;
        tempColor.a = 1f;
        Debug.Log("STars count" + starsCountAtLevelStart);
        switch (starsCountAtLevelStart)
        {
            case 0:

                tempColor.a = 0.01f;
                star1.GetComponent<Image>().color = tempColor;
                star2.GetComponent<Image>().color = tempColor;
                star3.GetComponent<Image>().color = tempColor;
                star1.enabled = false;
                star2.enabled = false;
                star3.enabled = false;
                break;
            case 1:
                star1.enabled = true;
                star1.GetComponent<Image>().color = tempColor;


                break;
            case 2:

                star1.enabled = true;
                star2.enabled = true;
                star1.GetComponent<Image>().color = tempColor;
                star2.GetComponent<Image>().color = tempColor;

                break;
            case 3:

                star1.enabled = true;
                star2.enabled = true;
                star3.enabled = true;
                Debug.Log("Alpha: " + tempColor.a);
                Debug.Log("STAR ALPHA" + star1.GetComponent<Image>().color.a);
                star1.GetComponent<Image>().color = tempColor;
                star2.GetComponent<Image>().color = tempColor;
                star3.GetComponent<Image>().color = tempColor;
                break;
            default:
                break;
        }

    }
    /// <summary>
    /// index must be a valid index into audioFiles, or the clip lookup throws.
    /// </summary>
    public void SongSelected(int index)
    {
        songIndex = index;
        audioS.clip = audioFiles[index];

        int lockStatus = PlayerPrefs.GetInt(levelDiff + index + "isUnlocked");
        if (lockStatus == 1)
        {
            playButton.SetActive(true);
        }
        else
        {
            playButton.SetActive(false);
        }
    }
    #endregion
    #region BounderyEvents

    /// <summary>
    /// Doubles the current multiplier at once, for example x3 becomes x6. ComboIncrease then keeps
    /// it on the doubled steps.
    /// </summary>
    public void DoubleMultiplier()
    {
        multiplierExtra = 2;
        // The bonus lasts 15 seconds of scaled time, so a pause also pauses it. ExitGame and the
        // next game's start cancel this pending call.
        Invoke("StopDoubleMultiplier", 15f);
        multiplier *= multiplierExtra;
        multiplierText.text = "x" + multiplier;
        bonusMultiplierGlowLeft.gameObject.SetActive(true);
        bonusMultiplierGlowRight.gameObject.SetActive(true);
        SingletonMonoBehaviour<DiscoAudioManager>.Instance.PlayCollectedWord();
        SingletonMonoBehaviour<DiscoAudioManager>.Instance.PlayYeah();

    }
    private void StopDoubleMultiplier()
    {
        // Only a running bonus is taken off the multiplier, so x1 stays x1 when no bonus was active.
        multiplier /= multiplierExtra;
        multiplierExtra = 1;
        allLettersAlpha = 1;
        // Fades the word letters out after the bonus ends.
        InvokeRepeating("DecrementAllLettersALpha", 0, 0.02f);

        multiplierText.text = "x" + multiplier;
        bonusMultiplierGlowLeft.gameObject.SetActive(false);
        bonusMultiplierGlowRight.gameObject.SetActive(false);
        isWordColecionFinnished = true;
        isWordColected = false;
    }
    private float allLettersAlpha;
    /// <summary>
    /// Lowers the alpha of every letter by 0.015 every 0.02 s, so they go from 1 to clear in about
    /// 67 ticks, or 1.34 s. It stops once the first letter is no longer visible.
    /// </summary>
    private void DecrementAllLettersALpha()
    {
        if (wordText[0].color.a > 0)
        {
            allLettersAlpha -= 0.015f;
            foreach (var letter in wordText)
            {
                letter.color = new Color(letter.color.r, letter.color.g, letter.color.b, allLettersAlpha);
            }
        }
        else
        {
            CancelInvoke("DecrementAllLettersALpha");
        }
    }
    /// <summary>
    /// The word must be no longer than wordText. Extra slots are hidden from the end. StartTheGame
    /// and ExitGame set every letter active again, so this hiding lasts only until one of them
    /// runs.
    /// </summary>
    public void SetupWord(string word)
    {

        for (int i = 0; i < word.Length; i++)
        {
            wordText[i].text = word.Substring(i, 1);
        }
        int lettersToTurnOff = wordText.Length - word.Length;
        if (lettersToTurnOff > 0)
        {
            for (int i = 0; i < lettersToTurnOff; i++)
            {
                wordText[wordText.Length - (1 + i)].gameObject.SetActive(false);
            }
        }
    }
    public void ProjectorState(bool projectorState)
    {
        projector.enabled = projectorState;
    }
    #endregion
}
