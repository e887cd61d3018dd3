/*
 * Ties the language chosen by flag to the level select screen. Each frame it reads the language
 * from the flag sprite's name, and once per visit to the menu it re-applies that language.
 * Applying a language stores its code in player prefs, re-locks the levels, unlocks the first
 * level when no stars have been earned, and runs the level script's language-specific lock check.
 * A flag latch stops the reapply from repeating until the game view has been shown or
 * CheckFlagState resets it.
 */
namespace Lanvano.ExplorationGame
{
	using UnityEngine;
	using UnityEngine.UI;
	using UnityEngine.SceneManagement;

    public class ChangeLanguage : MonoBehaviour
    {
        public GameObject levelSelectMenu, theGame;
        public Image choosedFlag;

        /// <summary>
        /// Static, so the chosen language is shared by every instance and survives scene loads.
        /// </summary>
        public static string language;

        /// <summary>
        /// While this is false, Update calls EnableLevel1 on every frame that the level select menu
        /// is active.
        /// </summary>
        public bool callFunctionsOnce;
        /// <summary>
        /// Latch that is set once FlagState has run for the current visit to the menu.
        /// </summary>
        public bool checkFlagState;
        public Sprite usFlag, zhFlag, deFlag, esFlag, frFlag, rusFlag;

        int worldIndex;
        int levelIndex;

        LevelSelectScript levelSelectScript;
        LockLevel lockLevel;

        void Update()
        {
            if (levelSelectMenu.activeSelf == true && choosedFlag.gameObject.activeSelf == true)
            {
                // The language code is the sprite's name, so flag sprites must be named exactly as
                // the GameManager codes for FlagState to match one.
                language = choosedFlag.sprite.name;
            }

            //EnableLevel1
            if (levelSelectMenu.activeSelf == true && callFunctionsOnce == false)
            {
                EnableLevel1();
            }
            
            // Calls FlagState
            if (checkFlagState == false && levelSelectMenu.activeSelf == true)
            {
                checkFlagState = true;
                FlagState();
            }

            // Leaves checkFlagState in level select menu
            if (theGame.activeSelf == true)
            {
                checkFlagState = false;
            }
        }

        void Start()
        {
            // Both components must sit on this same GameObject, because the language methods use
            // them directly.
            levelSelectScript = gameObject.GetComponent<LevelSelectScript>();
            lockLevel = gameObject.GetComponent<LockLevel>();
        }

        public void CheckFlagState()
        {
            checkFlagState = false;
        }
     
        /// <summary>
        /// Picks the branch whose GameManager code equals language, sets the matching flag sprite
        /// and applies that language; an unmatched or null language changes nothing.
        /// </summary>
        public void FlagState()
        {
            if (language == GameManager.us)
            {
                PlayerPrefs.GetString("English");
                choosedFlag.sprite = usFlag;

                LanguageEnglish();
                LanguageEnglish();
            }
            else if (language == GameManager.zh)
            {
                PlayerPrefs.GetString("Chinese");
                choosedFlag.sprite = zhFlag;

                LanguageChinese();
                LanguageChinese();
            }
            else if (language == GameManager.de)
            {
                PlayerPrefs.GetString("German");
                choosedFlag.sprite = deFlag;

                LanguageGerman();
                LanguageGerman();
            }
            else if (language == GameManager.es)
            {
                PlayerPrefs.GetString("Spanish");
                choosedFlag.sprite = esFlag;

                LanguageSpanish();
                LanguageSpanish();
            }
            else if (language == GameManager.fr)
            {
                PlayerPrefs.GetString("French");
                choosedFlag.sprite = frFlag;

                LanguageFrench();
                LanguageFrench();
            }
            else if (language == GameManager.rus)
            {
                PlayerPrefs.GetString("Russian");
                choosedFlag.sprite = rusFlag;

                LanguageRussian();
                LanguageRussian();
            }
        }

        public void LanguageEnglish()
        {            
            // Stores the code under the language's own name. Every language method follows the
            // same order: save, lock all levels, unlock level 1, then run the level script's check
            // for that language.
            PlayerPrefs.SetString("English", GameManager.us);
            lockLevel.LockLevels();

            
            EnableLevel1();
            levelSelectScript.CheckLockedLevelUS();
            
        }

        public void LanguageChinese() 
        {
            PlayerPrefs.SetString("Chinese", GameManager.zh);
            lockLevel.LockLevels();
            EnableLevel1();
            levelSelectScript.CheckLockedLevelZH();
        }

        public void LanguageGerman()
        {
            PlayerPrefs.SetString("German", GameManager.de);
            lockLevel.LockLevels();

            EnableLevel1();
            levelSelectScript.CheckLockedLevelDE();
            
        }

        public void LanguageSpanish()
        {            
            PlayerPrefs.SetString("Spanish", GameManager.es);
            lockLevel.LockLevels();

            EnableLevel1();
            levelSelectScript.CheckLockedLevelES();
            
        }

        public void LanguageFrench()
        {
            PlayerPrefs.SetString("French", GameManager.fr);
            lockLevel.LockLevels();

            EnableLevel1();
            levelSelectScript.CheckLockedLevelFR();

        }

        public void LanguageRussian()
        {           
            PlayerPrefs.SetString("Russian", GameManager.rus);
            lockLevel.LockLevels();

            EnableLevel1();
            levelSelectScript.CheckLockedLevelRUS();
        }

        /// <summary>
        /// Acts only when no stars have been earned and the menu is shown: it hides level 1's lock
        /// visuals and shows its empty-star image, finding each object by name. GameObject.Find
        /// returns only active objects, so an inactive or renamed one makes the following
        /// GetComponent throw.
        /// </summary>
        public void EnableLevel1()
        {
            if (levelSelectScript.totalStars == 0 && levelSelectMenu.activeSelf == true)
            {
                GameObject.Find("LockImage" + 1.ToString()).GetComponent<Image>().enabled = false;
                GameObject.Find("LockedLevel" + 1.ToString()).GetComponent<Image>().enabled = false;
                GameObject.Find("upperPart" + 1.ToString()).GetComponent<Image>().enabled = false;
                GameObject.Find("Star" + 1.ToString()).GetComponent<Image>().enabled = false;
                GameObject.Find("TotalStars" + 1.ToString()).GetComponent<Text>().enabled = false;
                GameObject.Find("StarsNeeded" + 1.ToString()).GetComponent<Text>().enabled = false;
                GameObject.Find("Separator" + 1.ToString()).GetComponent<Text>().enabled = false;

                GameObject.Find(1 + "star" + 0).GetComponent<Image>().enabled = true;
            }
        }
    }
}
