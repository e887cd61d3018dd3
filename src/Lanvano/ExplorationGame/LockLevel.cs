/*
 * Puts level-select tiles into their locked appearance before the star check in LevelSelectScript
 * unlocks them. LockLevels, called from LevelSelectScript.Start, walks levels 1 to levels of each
 * world. For each level whose following level has a saved PlayerPrefs key under any of the six
 * suffixes, it re-enables the lock graphics of that tile and of up to four tiles after it, and
 * hides their star images. LevelSelectScript also reads the static worlds and levels counts for
 * its own loops, so changing them changes both.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lanvano.ExplorationGame
{
    public class LockLevel : MonoBehaviour
    {
        /// <summary>
        /// Scratch indices recomputed on every inner pass; they carry no state between calls.
        /// </summary>
        private int worldIndex, levelIndex, levelIndexSecond, levelIndexThird, levelIndexFourth;

        /// <summary>
        /// Shared through the class itself: LevelSelectScript loops over worlds to match scene
        /// names and over 0 to levels for its star checks.
        /// </summary>
        public static int worlds = 1;
        public static int levels = 11;
        /// <summary>
        /// The tile lookups below only run while this object is active itself.
        /// </summary>
        public GameObject levelSelectMenu;

        // Use this for initialization
        void Start()
        {

        }

        public void LockLevels()
        {
            for (int i = 0; i < worlds; i++)
            {
                // j runs from 1 to levels and names the tile that is re-locked; the saved keys are
                // checked one level further on.
                for (int j = 1; j <= levels; j++)
                {
                    worldIndex = i + 1;
                    // For j = 1 the indices are 2, 3, 4 and 5: the keys of level 2 are checked,
                    // tile 1 is re-locked, and tiles 2 to 5 are re-locked if present.
                    levelIndex = j + 1;
                    levelIndexSecond = levelIndex + 1;
                    levelIndexThird = levelIndexSecond + 1;
                    levelIndexFourth = levelIndexThird + 1;

                    // HasKey only checks that a key exists, whatever its value, while the
                    // CheckLockedLevel methods count a level only when the stored value is 1. With
                    // no saved keys at all, this method changes nothing.
                    if (PlayerPrefs.HasKey("level" + worldIndex + ":" + levelIndex + "us") ||
                        PlayerPrefs.HasKey("level" + worldIndex + ":" + levelIndex + "zh") ||
                        PlayerPrefs.HasKey("level" + worldIndex + ":" + levelIndex + "de") ||
                        PlayerPrefs.HasKey("level" + worldIndex + ":" + levelIndex + "es") ||
                        PlayerPrefs.HasKey("level" + worldIndex + ":" + levelIndex + "fr") ||
                        PlayerPrefs.HasKey("level" + worldIndex + ":" + levelIndex + "rus"))
                    {
                        // Tile j is looked up without a null check, so objects named after every j
                        // from 1 to levels must exist and be active.
                        if (levelSelectMenu.activeSelf)
                        {
                        GameObject.Find("upperPart" + j).GetComponent<Image>().enabled = true;
                        GameObject.Find("Star" + j).GetComponent<Image>().enabled = true;
                        GameObject.Find("TotalStars" + j).GetComponent<Text>().enabled = true;
                        GameObject.Find("StarsNeeded" + j).GetComponent<Text>().enabled = true;
                        GameObject.Find("LockImage" + j).GetComponent<Image>().enabled = true;
                        GameObject.Find("LockedLevel" + j).GetComponent<Image>().enabled = true;
                        GameObject.Find("Separator" + j).GetComponent<Text>().enabled = true;
                        // Images 0 to 3 of tile j are all hidden, leaving LevelSelectScript to
                        // enable the one matching the saved count.
                        GameObject.Find(j + "star" + 0).GetComponent<Image>().enabled = false;
                        GameObject.Find(j + "star" + 1).GetComponent<Image>().enabled = false;
                        GameObject.Find(j + "star" + 2).GetComponent<Image>().enabled = false;
                        GameObject.Find(j + "star" + 3).GetComponent<Image>().enabled = false;

                        // GameObject.Find returns null for a missing or inactive object, so tiles
                        // past the end of the list (e.g. 12 to 15 when j = 11) are skipped. Only
                        // their zero-star image is hidden.
                        if (GameObject.Find("LockImage" + levelIndex) != null)
                        {
                            GameObject.Find("upperPart" + levelIndex).GetComponent<Image>().enabled = true;
                            GameObject.Find("Star" + levelIndex).GetComponent<Image>().enabled = true;
                            GameObject.Find("TotalStars" + levelIndex).GetComponent<Text>().enabled = true;
                            GameObject.Find("StarsNeeded" + levelIndex).GetComponent<Text>().enabled = true;
                            GameObject.Find("LockImage" + levelIndex).GetComponent<Image>().enabled = true;
                            GameObject.Find("LockedLevel" + levelIndex).GetComponent<Image>().enabled = true;
                            GameObject.Find("Separator" + levelIndex).GetComponent<Text>().enabled = true;
                            GameObject.Find(levelIndex + "star" + 0).GetComponent<Image>().enabled = false;

                        }
                        // Same re-lock for the second tile after j, skipped when its LockImage
                        // object cannot be found.
                        if (GameObject.Find("LockImage" + levelIndexSecond) != null)
                        {
                            GameObject.Find("upperPart" + levelIndexSecond).GetComponent<Image>().enabled = true;
                            GameObject.Find("Star" + levelIndexSecond).GetComponent<Image>().enabled = true;
                            GameObject.Find("TotalStars" + levelIndexSecond).GetComponent<Text>().enabled = true;
                            GameObject.Find("StarsNeeded" + levelIndexSecond).GetComponent<Text>().enabled = true;
                            GameObject.Find("LockImage" + levelIndexSecond).GetComponent<Image>().enabled = true;
                            GameObject.Find("LockedLevel" + levelIndexSecond).GetComponent<Image>().enabled = true;
                            GameObject.Find("Separator" + levelIndexSecond).GetComponent<Text>().enabled = true;
                            GameObject.Find(levelIndexSecond + "star" + 0).GetComponent<Image>().enabled = false;
                        }
                        // Same re-lock for the third tile after j.
                        if (GameObject.Find("LockImage" + levelIndexThird) != null)
                        {
                            GameObject.Find("upperPart" + levelIndexThird).GetComponent<Image>().enabled = true;
                            GameObject.Find("Star" + levelIndexThird).GetComponent<Image>().enabled = true;
                            GameObject.Find("TotalStars" + levelIndexThird).GetComponent<Text>().enabled = true;
                            GameObject.Find("StarsNeeded" + levelIndexThird).GetComponent<Text>().enabled = true;
                            GameObject.Find("LockImage" + levelIndexThird).GetComponent<Image>().enabled = true;
                            GameObject.Find("LockedLevel" + levelIndexThird).GetComponent<Image>().enabled = true;
                            GameObject.Find("Separator" + levelIndexThird).GetComponent<Text>().enabled = true;
                            GameObject.Find(levelIndexThird + "star" + 0).GetComponent<Image>().enabled = false;

                        }
                        // Same re-lock for the fourth tile after j, the furthest any single pass
                        // reaches.
                        if (GameObject.Find("LockImage" + levelIndexFourth) != null)
                        {
                            GameObject.Find("upperPart" + levelIndexFourth).GetComponent<Image>().enabled = true;
                            GameObject.Find("Star" + levelIndexFourth).GetComponent<Image>().enabled = true;
                            GameObject.Find("TotalStars" + levelIndexFourth).GetComponent<Text>().enabled = true;
                            GameObject.Find("StarsNeeded" + levelIndexFourth).GetComponent<Text>().enabled = true;
                            GameObject.Find("LockImage" + levelIndexFourth).GetComponent<Image>().enabled = true;
                            GameObject.Find("LockedLevel" + levelIndexFourth).GetComponent<Image>().enabled = true;
                            GameObject.Find("Separator" + levelIndexFourth).GetComponent<Text>().enabled = true;
                            GameObject.Find(levelIndexFourth + "star" + 0).GetComponent<Image>().enabled = false;
                        }
                    }
                    }
                }
            }
        }
    }
}
