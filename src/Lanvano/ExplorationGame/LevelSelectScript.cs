/*
 * Drives the star-based unlocking of a world's level-select tiles, keeping one independent star
 * tally for each suffix (US, ZH, DE, ES, FR, RUS). Start fills the threshold labels, works out the
 * world number from the loaded scene name, and asks the LockLevel component on the same GameObject
 * to put the tiles into their locked look. Each CheckLockedLevel method then reads completion
 * flags and star counts from PlayerPrefs and sums the stars. While summing, it hides the lock
 * graphics of every tile whose threshold the running sum reaches. It ends by calling its
 * TotalStars method, which publishes the sum to totalStars, clears that suffix's counters and
 * refreshes the labels. All UI is reached by GameObject name, so the scene must contain every
 * object named in these lookups.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lanvano.ExplorationGame
{
    public class LevelSelectScript : MonoBehaviour
    {

        /// <summary>
        /// Scratch state rewritten on every loop pass: worldIndex is fixed by Start, while
        /// levelIndex and stars hold the level currently being examined by a CheckLockedLevel
        /// method.
        /// </summary>
        private int worldIndex;
        private int levelIndex;
        private int stars;

        /// <summary>
        /// Running star sums, one per suffix, built up inside the matching CheckLockedLevel call
        /// and set back to 0 by the matching TotalStars method. They are public, so any value
        /// written from outside is added to by the next check.
        /// </summary>
        [HideInInspector]
        public int getStarsUS = 0;

        [HideInInspector]
        public int getStarsZH = 0;

        [HideInInspector]
        public int getStarsDE = 0;

        [HideInInspector]
        public int getStarsES = 0;

        [HideInInspector]
        public int getStarsFR = 0;

        [HideInInspector]
        public int getStarsRUS = 0;

        /// <summary>
        /// Grows by 2 for each counted level in the same call, so it equals twice the number of
        /// levels counted so far; the check compares the star sum against it.
        /// </summary>
        private int countStarsNeededUS = 0;
        private int countStarsNeededZH = 0;
        private int countStarsNeededDE = 0;
        private int countStarsNeededES = 0;
        private int countStarsNeededFR = 0;
        private int countStarsNeededRUS = 0;

        /// <summary>
        /// Sum published by the last TotalStars call and shown in every totalStarsText label.
        /// </summary>
        public int totalStars;
        /// <summary>
        /// Threshold for tile j + 1: tile 1 unlocks as soon as any level is counted (0 stars
        /// needed), tile 2 at 2 stars, tile 10 at 18. The length also sets how many tiles each
        /// check visits.
        /// </summary>
        public int[] neededStars = { 0, 2, 4, 6, 8, 10, 12, 14, 16, 18 };

        /// <summary>
        /// Set to true in Start only when the loaded scene matched a world name and LockLevels has
        /// run.
        /// </summary>
        public bool callFunctionsOnce = false;

        /// <summary>
        /// neededStarsText must have at least neededStars.Length entries, because Start writes one
        /// label per threshold.
        /// </summary>
        public Text[] totalStarsText, neededStarsText, separatorText;

        /// <summary>
        /// The summing and tile updates only run while this menu object is active itself.
        /// </summary>
        public GameObject levelSelectMenu;
        private LockLevel lockLevel;

        void Start()
        {
            // Label x shows threshold x, e.g. label 3 shows "6"; a shorter label array throws
            // here.
            for (int x = 0; x < neededStars.Length; x++)
            {
                neededStarsText[x].text = neededStars[x].ToString();
            }

            // The LockLevel component must sit on this same GameObject, or the call below fails on
            // a null reference.
            lockLevel = this.gameObject.GetComponent<LockLevel>();

            // Scene names are matched for worlds 1 to LockLevel.worlds. If none matches,
            // worldIndex stays 0, LockLevels is not called, and the PlayerPrefs keys are built
            // with world 0.
            for (int i = 1; i <= LockLevel.worlds; i++)
            {
                if (Application.loadedLevelName == "ExplorationModeWorld" + i)
                {
                    worldIndex = i;
                    // Tiles are forced into the locked look here first; a later CheckLockedLevel
                    // call then reveals the ones the saved stars unlock.
                    lockLevel.LockLevels();
                    callFunctionsOnce = true;
                }
            }
        }

        public void DebugMode()
        {
            // Wipes every PlayerPrefs key, not just this game's progress, so all completion flags
            // and star counts read back as missing or 0 afterwards.
            PlayerPrefs.DeleteAll();
        }

        void DisplayStars()
        {
            // Every total label gets the same value, so each copy of the counter in the UI stays
            // in step.
            for (int x = 0; x < totalStarsText.Length; x++)
            {
                totalStarsText[x].text = totalStars.ToString();
            }
        }

        /// <summary>
        /// Clearing the accumulator and counter here means the next CheckLockedLevelUS starts from
        /// zero instead of adding the same levels again. totalStars keeps the result.
        /// </summary>
        public void TotalStarsUS()
        {
            totalStars = getStarsUS;
            getStarsUS = 0;
            countStarsNeededUS = 0;
            DisplayStars();

        }
        /// <summary>
        /// Same hand-over as TotalStarsUS for the ZH counters; the DE, ES, FR and RUS methods below
        /// follow the same pattern with their own fields.
        /// </summary>
        public void TotalStarsZH()
        {
            totalStars = getStarsZH;
            getStarsZH = 0;
            countStarsNeededZH = 0;
            DisplayStars();

        }
        public void TotalStarsDE()
        {
            totalStars = getStarsDE;
            getStarsDE = 0;
            countStarsNeededDE = 0;
            DisplayStars();

        }
        public void TotalStarsES()
        {
            totalStars = getStarsES;
            getStarsES = 0;
            countStarsNeededES = 0;
            DisplayStars();

        }
        public void TotalStarsFR()
        {
            totalStars = getStarsFR;
            getStarsFR = 0;
            countStarsNeededFR = 0;
            DisplayStars();

        }
        public void TotalStarsRUS()
        {
            totalStars = getStarsRUS;
            getStarsRUS = 0;
            countStarsNeededRUS = 0;
            DisplayStars();

        }

        /// <summary>
        /// Sums the US stars of completed levels and unlocks tiles whose threshold is reached. The
        /// comparisons inside use the stars summed so far in this call, so the last counted level
        /// compares the full total; TotalStarsUS then hands it over to totalStars.
        /// </summary>
        public void CheckLockedLevelUS()
        {
            // Runs i from 0 to LockLevel.levels inclusive, which is 12 passes with levels = 11.
            for (int i = 0; i <= LockLevel.levels; i++)
            {
                // A missing key reads as 0, so a level with no saved stars adds nothing but can
                // still be counted.
                stars = PlayerPrefs.GetInt("level" + worldIndex + ":" + i + "starsUs");
                // The star count is read from key index i, but the completion flag comes from key
                // index i + 1. A level is counted only when that flag is exactly 1.
                levelIndex = i + 1;
                if (PlayerPrefs.GetInt("level" + worldIndex + ":" + levelIndex + "us") == 1 && levelSelectMenu.activeSelf)
                {
                    getStarsUS += stars;
                    // Counted levels raise the required average by 2 each, e.g. after three
                    // counted levels the check below needs a sum of at least 6.
                    countStarsNeededUS += 2;
                    // The thresholds are checked against the sum so far. With a running sum of 5,
                    // passes j = 0, 1 and 2 unlock tiles 1, 2 and 3, while j = 3 (needs 6) falls
                    // to the else branch.
                    for (int j = 0; j < neededStars.Length; j++)
                    {
                        if (getStarsUS >= neededStars[j])
                        {
                            int x = j + 1;
                            // Only the Image and Text components are switched off, so the
                            // GameObjects stay active and later GameObject.Find calls, which only
                            // see active objects, still return them. A name that is not found
                            // gives null, and GetComponent then throws.
                            GameObject.Find("LockImage" + x).GetComponent<Image>().enabled = false;
                            GameObject.Find("LockedLevel" + x).GetComponent<Image>().enabled = false;
                            GameObject.Find("upperPart" + x).GetComponent<Image>().enabled = false;
                            GameObject.Find("Star" + x).GetComponent<Image>().enabled = false;
                            GameObject.Find("TotalStars" + x).GetComponent<Text>().enabled = false;
                            GameObject.Find("StarsNeeded" + x).GetComponent<Text>().enabled = false;
                            GameObject.Find("Separator" + x).GetComponent<Text>().enabled = false;
                            // For level i, the zero-star image is swapped for the image matching
                            // its saved count; e.g. stars = 2 hides "<i>star0" and enables
                            // "<i>star2".
                            GameObject.Find(i + "star" + 0).GetComponent<Image>().enabled = false;
                            GameObject.Find(i + "star" + stars).GetComponent<Image>().enabled = true;
                        }
                        else if (getStarsUS < neededStars[j])
                        {
                            // Even below a threshold, the saved-count image of level i is shown,
                            // so its stars appear whether or not tile j + 1 unlocks.
                            GameObject.Find(i + "star" + stars).GetComponent<Image>().enabled = true;
                        }

                        // Holds while the counted levels average at least two stars each: 3 stars
                        // after one counted level passes (3 >= 2), but 3 after two does not (3 <
                        // 4).
                        if (getStarsUS >= countStarsNeededUS)
                        {
                            int x = j + 1;
                            // Reads the lock state left by LockLevels or by an earlier pass of
                            // this same call, so tiles unlocked earlier in the loop already count
                            // as open.
                            if (GameObject.Find("LockImage" + x).GetComponent<Image>().enabled == false)
                            {
                                // y starts at i + 1, so the zero-star image of level i that was
                                // just hidden is not shown again. For i = 0 and x = 2, this
                                // enables "1star0" and "2star0".
                                for (int y = i + 1; y <= x; y++)
                                {
                                    GameObject.Find(y + "star" + 0).GetComponent<Image>().enabled = true;
                                }
                            }
                        }

                    }
                }
            }
            // Must come last: it copies the finished sum into totalStars and resets the counters
            // for the next call.
            this.TotalStarsUS();
        }

        /// <summary>
        /// Same steps as CheckLockedLevelUS, using the "starsZh" star keys, the "zh" completion
        /// flags and the ZH counters.
        /// </summary>
        public void CheckLockedLevelZH()
        {
            for (int i = 0; i <= LockLevel.levels; i++)
            {
                stars = PlayerPrefs.GetInt("level" + worldIndex + ":" + i + "starsZh");
                levelIndex = i + 1;
                if (PlayerPrefs.GetInt("level" + worldIndex + ":" + levelIndex + "zh") == 1 && levelSelectMenu.activeSelf)
                {
                    getStarsZH += stars;
                    countStarsNeededZH += 2;
                    for (int j = 0; j < neededStars.Length; j++)
                    {
                        if (getStarsZH >= neededStars[j])
                        {
                            int x = j + 1;
                            GameObject.Find("LockImage" + x).GetComponent<Image>().enabled = false;
                            GameObject.Find("LockedLevel" + x).GetComponent<Image>().enabled = false;
                            GameObject.Find("upperPart" + x).GetComponent<Image>().enabled = false;
                            GameObject.Find("Star" + x).GetComponent<Image>().enabled = false;
                            GameObject.Find("TotalStars" + x).GetComponent<Text>().enabled = false;
                            GameObject.Find("StarsNeeded" + x).GetComponent<Text>().enabled = false;
                            GameObject.Find("Separator" + x).GetComponent<Text>().enabled = false;
                            GameObject.Find(i + "star" + 0).GetComponent<Image>().enabled = false;
                            GameObject.Find(i + "star" + stars).GetComponent<Image>().enabled = true;
                        }
                        else if (getStarsZH < neededStars[j])
                        {
                            GameObject.Find(i + "star" + stars).GetComponent<Image>().enabled = true;
                        }

                        if (getStarsZH >= countStarsNeededZH)
                        {
                            int x = j + 1;
                            if (GameObject.Find("LockImage" + x).GetComponent<Image>().enabled == false)
                            {
                                for (int y = i + 1; y <= x; y++)
                                {
                                    GameObject.Find(y + "star" + 0).GetComponent<Image>().enabled = true;
                                }
                            }
                        }

                    }
                }
            }
            this.TotalStarsZH();
        }

        /// <summary>
        /// Same steps as CheckLockedLevelUS, using the "starsDe" star keys, the "de" completion
        /// flags and the DE counters.
        /// </summary>
        public void CheckLockedLevelDE()
        {
            for (int i = 0; i <= LockLevel.levels; i++)
            {
                stars = PlayerPrefs.GetInt("level" + worldIndex + ":" + i + "starsDe");
                levelIndex = i + 1;
                if (PlayerPrefs.GetInt("level" + worldIndex + ":" + levelIndex + "de") == 1 && levelSelectMenu.activeSelf)
                {
                    getStarsDE += stars;
                    countStarsNeededDE += 2;
                    for (int j = 0; j < neededStars.Length; j++)
                    {
                        if (getStarsDE >= neededStars[j])
                        {
                            int x = j + 1;
                            GameObject.Find("LockImage" + x).GetComponent<Image>().enabled = false;
                            GameObject.Find("LockedLevel" + x).GetComponent<Image>().enabled = false;
                            GameObject.Find("upperPart" + x).GetComponent<Image>().enabled = false;
                            GameObject.Find("Star" + x).GetComponent<Image>().enabled = false;
                            GameObject.Find("TotalStars" + x).GetComponent<Text>().enabled = false;
                            GameObject.Find("StarsNeeded" + x).GetComponent<Text>().enabled = false;
                            GameObject.Find("Separator" + x).GetComponent<Text>().enabled = false;
                            GameObject.Find(i + "star" + 0).GetComponent<Image>().enabled = false;
                            GameObject.Find(i + "star" + stars).GetComponent<Image>().enabled = true;
                        }
                        else if (getStarsDE < neededStars[j])
                        {
                            GameObject.Find(i + "star" + stars).GetComponent<Image>().enabled = true;
                        }

                        if (getStarsDE >= countStarsNeededDE)
                        {
                            int x = j + 1;
                            if (GameObject.Find("LockImage" + x).GetComponent<Image>().enabled == false)
                            {
                                for (int y = i + 1; y <= x; y++)
                                {
                                    GameObject.Find(y + "star" + 0).GetComponent<Image>().enabled = true;
                                }
                            }
                        }

                    }
                }
            }
            this.TotalStarsDE();
        }

        /// <summary>
        /// Same steps as CheckLockedLevelUS, using the "starsEs" star keys, the "es" completion
        /// flags and the ES counters.
        /// </summary>
        public void CheckLockedLevelES()
        {
            for (int i = 0; i <= LockLevel.levels; i++)
            {
                stars = PlayerPrefs.GetInt("level" + worldIndex + ":" + i + "starsEs");
                levelIndex = i + 1;
                if (PlayerPrefs.GetInt("level" + worldIndex + ":" + levelIndex + "es") == 1 && levelSelectMenu.activeSelf)
                {
                    getStarsES += stars;
                    countStarsNeededES += 2;
                    for (int j = 0; j < neededStars.Length; j++)
                    {
                        if (getStarsES >= neededStars[j])
                        {
                            int x = j + 1;
                            GameObject.Find("LockImage" + x).GetComponent<Image>().enabled = false;
                            GameObject.Find("LockedLevel" + x).GetComponent<Image>().enabled = false;
                            GameObject.Find("upperPart" + x).GetComponent<Image>().enabled = false;
                            GameObject.Find("Star" + x).GetComponent<Image>().enabled = false;
                            GameObject.Find("TotalStars" + x).GetComponent<Text>().enabled = false;
                            GameObject.Find("StarsNeeded" + x).GetComponent<Text>().enabled = false;
                            GameObject.Find("Separator" + x).GetComponent<Text>().enabled = false;
                            GameObject.Find(i + "star" + 0).GetComponent<Image>().enabled = false;
                            GameObject.Find(i + "star" + stars).GetComponent<Image>().enabled = true;
                        }
                        else if (getStarsES < neededStars[j])
                        {
                            GameObject.Find(i + "star" + stars).GetComponent<Image>().enabled = true;
                        }

                        if (getStarsES >= countStarsNeededES)
                        {
                            int x = j + 1;
                            if (GameObject.Find("LockImage" + x).GetComponent<Image>().enabled == false)
                            {
                                for (int y = i + 1; y <= x; y++)
                                {
                                    GameObject.Find(y + "star" + 0).GetComponent<Image>().enabled = true;
                                }
                            }
                        }

                    }
                }
            }
            this.TotalStarsES();
        }

        /// <summary>
        /// Same steps as CheckLockedLevelUS, using the "starsFr" star keys, the "fr" completion
        /// flags and the FR counters.
        /// </summary>
        public void CheckLockedLevelFR()
        {
            for (int i = 0; i <= LockLevel.levels; i++)
            {
                stars = PlayerPrefs.GetInt("level" + worldIndex + ":" + i + "starsFr");
                levelIndex = i + 1;
                if (PlayerPrefs.GetInt("level" + worldIndex + ":" + levelIndex + "fr") == 1 && levelSelectMenu.activeSelf)
                {
                    getStarsFR += stars;
                    countStarsNeededFR += 2;
                    for (int j = 0; j < neededStars.Length; j++)
                    {
                        if (getStarsFR >= neededStars[j])
                        {
                            int x = j + 1;
                            GameObject.Find("LockImage" + x).GetComponent<Image>().enabled = false;
                            GameObject.Find("LockedLevel" + x).GetComponent<Image>().enabled = false;
                            GameObject.Find("upperPart" + x).GetComponent<Image>().enabled = false;
                            GameObject.Find("Star" + x).GetComponent<Image>().enabled = false;
                            GameObject.Find("TotalStars" + x).GetComponent<Text>().enabled = false;
                            GameObject.Find("StarsNeeded" + x).GetComponent<Text>().enabled = false;
                            GameObject.Find("Separator" + x).GetComponent<Text>().enabled = false;
                            GameObject.Find(i + "star" + 0).GetComponent<Image>().enabled = false;
                            GameObject.Find(i + "star" + stars).GetComponent<Image>().enabled = true;
                        }
                        else if (getStarsFR < neededStars[j])
                        {
                            GameObject.Find(i + "star" + stars).GetComponent<Image>().enabled = true;
                        }

                        if (getStarsFR >= countStarsNeededFR)
                        {
                            int x = j + 1;
                            if (GameObject.Find("LockImage" + x).GetComponent<Image>().enabled == false)
                            {
                                for (int y = i + 1; y <= x; y++)
                                {
                                    GameObject.Find(y + "star" + 0).GetComponent<Image>().enabled = true;
                                }
                            }
                        }

                    }
                }
            }
            this.TotalStarsFR();
        }

        /// <summary>
        /// Same steps as CheckLockedLevelUS, using the "starsRus" star keys, the "rus" completion
        /// flags and the RUS counters.
        /// </summary>
        public void CheckLockedLevelRUS()
        {
            for (int i = 0; i <= LockLevel.levels; i++)
            {
                stars = PlayerPrefs.GetInt("level" + worldIndex + ":" + i + "starsRus");
                levelIndex = i + 1;
                if (PlayerPrefs.GetInt("level" + worldIndex + ":" + levelIndex + "rus") == 1 && levelSelectMenu.activeSelf)
                {
                    getStarsRUS += stars;
                    countStarsNeededRUS += 2;
                    for (int j = 0; j < neededStars.Length; j++)
                    {
                        if (getStarsRUS >= neededStars[j])
                        {
                            int x = j + 1;
                            GameObject.Find("LockImage" + x).GetComponent<Image>().enabled = false;
                            GameObject.Find("LockedLevel" + x).GetComponent<Image>().enabled = false;
                            GameObject.Find("upperPart" + x).GetComponent<Image>().enabled = false;
                            GameObject.Find("Star" + x).GetComponent<Image>().enabled = false;
                            GameObject.Find("TotalStars" + x).GetComponent<Text>().enabled = false;
                            GameObject.Find("StarsNeeded" + x).GetComponent<Text>().enabled = false;
                            GameObject.Find("Separator" + x).GetComponent<Text>().enabled = false;
                            GameObject.Find(i + "star" + 0).GetComponent<Image>().enabled = false;
                            GameObject.Find(i + "star" + stars).GetComponent<Image>().enabled = true;
                        }
                        else if (getStarsRUS < neededStars[j])
                        {
                            GameObject.Find(i + "star" + stars).GetComponent<Image>().enabled = true;
                        }

                        if (getStarsRUS >= countStarsNeededRUS)
                        {
                            int x = j + 1;
                            if (GameObject.Find("LockImage" + x).GetComponent<Image>().enabled == false)
                            {
                                for (int y = i + 1; y <= x; y++)
                                {
                                    GameObject.Find(y + "star" + 0).GetComponent<Image>().enabled = true;
                                }
                            }
                        }

                    }
                }
            }
            this.TotalStarsRUS();
        }
    }
}
