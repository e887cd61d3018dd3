/*
 * On Awake it loads the ingredient data and counts a session. On Start it resets the game
 * controller's level and stats, then requests a main-menu interstitial. It also answers per-level
 * queries: the icon set for an ingredient, the coin target for a level and the level duration.
 */
using UnityEngine; 
using UnityEngine.UI;

namespace Lanvano.BurgerMaker
{
	/// <summary>
	/// Sets up the game session and provides the ingredient icons
	/// as well as the coin target and duration of each level.
	/// </summary>
	public class BurgerGlobalManager : SingletonMonoBehaviour<BurgerGlobalManager>
	{
		public BurgerIngredientIcon[] allIcons;

		const int minScore = 50;
		const int baseStep = 20;
		const int advancedStep = 10;

		BurgerGameController gameController;
		IngredientDatabase ingredientDatabase;

		void Awake()
		{
			gameController = SingletonMonoBehaviour<BurgerGameController>.Instance;
			ingredientDatabase = SingletonMonoBehaviour<IngredientDatabase>.Instance;
			ingredientDatabase.LoadData();

			GlobalSettings.AddLocalSessionCount (BurgerUtils.bmSessionCountKey);
		}

		void Start()
		{
			gameController.ResetLevel();
			gameController.ResetGameStats();

			SingletonMonoBehaviour<ChartboostController>.Instance.ShowInterstitialNoRestrictions (AdUtils.AdLocation.MainMenu.ToString ());
		}

		public BurgerIngredientIcon GetIcon(Ingredient type)
		{
			for (int i=0; i<allIcons.Length; i++)
				if (allIcons[i].type == type)
					return allIcons[i];

			return null;
		}

		public int GetTargetForLevel(int level)
		{
			// Example within MaxLevel: level 3 gives 50 + 20 × 2 + 10 × 0 = 90, since the
			// Mathf.Min term is 0 while level does not exceed MaxLevel.
			return minScore + baseStep * (level - 1) + advancedStep * Mathf.Min(0, ingredientDatabase.MaxLevel - level);
		}

		public int GetDurationForLevel(int level)
		{
			// Two minutes for each level.
			return 120;
		}

		public void Exit()
		{
			// Preferences are written out before quitting.
			PlayerPrefs.Save ();
			Application.Quit();
		}
	}

	[System.Serializable]
	public class BurgerIngredientIcon
	{
		public Ingredient type;
		public RectTransform iconPrefab;
		public RectTransform iconPrefabUpper;
	}
}
