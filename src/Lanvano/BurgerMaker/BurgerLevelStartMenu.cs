/*
 * Builds the level start card each time it is enabled: the day, the coin target and, for levels
 * within the ingredient database, icons for the ingredients that level introduces, each labelled
 * with its price. Past the database's last level it hides the icons and moves the target labels to
 * fixed heights. Awake stores the labels' editor positions so they can be restored, and OnDisable
 * destroys the generated icons so the next enable starts from an empty container.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lanvano.BurgerMaker
{
	public class BurgerLevelStartMenu : MonoBehaviour
	{
		/// <summary>
		/// Editor positions of the target labels, captured in Awake and restored for levels that
		/// show icons.
		/// </summary>
		Vector2 targetTitleStartPos = Vector2.zero;
		Vector2 targetTextStartPos = Vector2.zero;
		/// <summary>
		/// Anchored y positions used when the icon row is hidden.
		/// </summary>
		const float targetTitleFixedPosY = 6;
		const float targetTextFixedPosY = -132;

        public RectTransform coinsPairPrefab;
        public Text dayText;
        public Text startWithItemsText;
        public Text targetTitleText;
        public Text targetText;
        public RectTransform iconContainer;

        BurgerGameController gameController;
        BurgerGlobalManager globalManager;
        IngredientDatabase ingredientDatabase;

        void Awake()
        {
            gameController = SingletonMonoBehaviour<BurgerGameController>.Instance;
            globalManager  = SingletonMonoBehaviour<BurgerGlobalManager>.Instance;
            ingredientDatabase = SingletonMonoBehaviour<IngredientDatabase>.Instance;
			targetTitleStartPos = targetTitleText.rectTransform.anchoredPosition;
			targetTextStartPos = targetText.rectTransform.anchoredPosition;
        }

		void Start()
		{
			Font defaultFont = SingletonMonoBehaviour<Localizer>.Instance.GetAppFont();
		
			dayText.font              = defaultFont;
			startWithItemsText.font   = defaultFont;
			targetTitleText.font      = defaultFont;
			targetText.font           = defaultFont;
		}

		void OnEnable()
        {
            // Skips filling while any of the three singleton references is missing.
            if (gameController == null || globalManager == null || ingredientDatabase == null)
            {
                return;
            }

            Localizer localizer = SingletonMonoBehaviour<Localizer>.Instance;

            // content
            int level = gameController.CurrentLevel;
            dayText.text      = localizer.GetString("mb_Day", level.ToString());
			targetText.text   = localizer.GetString("mb_Coins", SingletonMonoBehaviour<BurgerGlobalManager>.Instance.GetTargetForLevel(level));
            targetTitleText.text = localizer.GetString("mb_StartTarget");

			// fix position for endless mode
			if (gameController.CurrentLevel > ingredientDatabase.MaxLevel)
			{
				startWithItemsText.enabled = false;
				iconContainer.gameObject.SetActive(false);		
				var titleFixedPos = targetTitleText.rectTransform.anchoredPosition;
				titleFixedPos.y = targetTitleFixedPosY;
				targetTitleText.rectTransform.anchoredPosition = titleFixedPos;
				var textFixedPos = targetText.rectTransform.anchoredPosition;
				textFixedPos.y = targetTextFixedPosY;
				targetText.rectTransform.anchoredPosition = textFixedPos;
			}
			else
			{
				startWithItemsText.enabled = true;
                iconContainer.gameObject.SetActive(true);
                targetTitleText.rectTransform.anchoredPosition = targetTitleStartPos;
				targetText.rectTransform.anchoredPosition = targetTextStartPos;

				// Starting-with set
				startWithItemsText.text = (level == 1) ? localizer.GetString("mb_StartTitle") : localizer.GetString("mb_StartNewItem");

				// icons
				Ingredient[] levelIngredients = GetIngredients(level);
				for (int i = 0; i < levelIngredients.Length; i++)
				{
					BurgerIngredientIcon icon = globalManager.GetIcon(levelIngredients[i]);

					// ********************************************************************** //
					// IMPORTANT NOTE:
					// The bun icon is composed by its bottom + its top rendered on top of it,
					// stretched to fill the bottom's rect.
					// ********************************************************************** //
					GameObject iconObj = null;
					if (BurgerUtils.IsBun(icon.type))
					{
						iconObj = Instantiate(icon.iconPrefab.gameObject);
						var topBunObj = Instantiate(icon.iconPrefabUpper.gameObject);
						topBunObj.transform.SetParent(iconObj.transform);

						RectTransform bottomRect = iconObj.transform as RectTransform;
						bottomRect.pivot = new Vector2(0.5f, 0.5f);
						RectTransform topRect = topBunObj.transform as RectTransform;
						topRect.anchorMin = Vector2.zero;
						topRect.anchorMax = Vector2.one;
						topRect.offsetMin = Vector2.zero;
						topRect.offsetMax = Vector2.zero;
					}
					else if (BurgerUtils.IsSauce(icon.type))
					{
						// Sauces use only the upper prefab, and other non-bun ingredients use only
						// the main prefab.
						iconObj = Instantiate(icon.iconPrefabUpper.gameObject);
					}
					else
					{
						iconObj = Instantiate(icon.iconPrefab.gameObject);
					}

                    RectTransform rt = Instantiate(coinsPairPrefab);
					rt.SetParent(iconObj.transform, false);
					// Vector2.right anchors the price label at the icon's bottom-right corner,
					// with the pivot 30% in from its left edge.
					rt.anchorMax = Vector2.right;
					rt.anchorMin = Vector2.right;
					rt.pivot = new Vector2(0.3f, 0);
					// The Vector3 converts to a Vector4 with w 0, so only the rotation and scale
					// part of the icon's world-to-local matrix acts on (1, 1, 1).
					rt.localScale = (iconObj.transform.worldToLocalMatrix * Vector3.one);
					rt.anchoredPosition = Vector2.zero;
                    Text txt = rt.GetComponentInChildren<Text>();
                    txt.text = ingredientDatabase.GetPriceForIngredient(icon.type).ToString();
					txt.color = new Color(0.8f, 0.8f, 0.8f, 1.0f);
					// The icon joins the container last and keeps its local layout, because
					// worldPositionStays is false.
					iconObj.transform.SetParent(iconContainer, false);
				}
			}
		}

		void OnDisable()
		{
			// Returns early when no container is assigned.
			if (iconContainer == null)
				return;
			
			 // Destroys all the children of the icon container.
			foreach (Transform child in iconContainer)
					Destroy(child.gameObject);	
		}

		Ingredient[] GetIngredients(int level)
		{
			Ingredient[] levelIngredients = ingredientDatabase.GetIngredientsForLevel(level);

			if (level == 1)
			{
				return levelIngredients;
			}

			// Returns the entries past the previous level's count. For example, 7 ingredients on
			// level 3 against 5 on level 2 gives entries 5 and 6; level 1 returns its whole list.
			Ingredient[] pastIngredients = ingredientDatabase.GetIngredientsForLevel(level - 1);
			int newSlots = levelIngredients.Length - pastIngredients.Length;
			Ingredient[] newIngredients = new Ingredient[newSlots];

			for (int i = 0; i < newSlots; i++)
			{
				newIngredients[i] = levelIngredients[(pastIngredients.Length + i)];
			}

			return newIngredients;
		}
	}
}
