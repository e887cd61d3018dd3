/*
 * Fills in and opens the level failed menu with the target, the coins earned and the chances left,
 * and disables the try again button once none remain.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lanvano.BurgerMaker
{
	/// <summary>
	/// Logic for the level failed / game over menu.
	/// </summary>
	[RequireComponent(typeof(EnableDisableMenus))]
	public class BurgerLevelFailedMenu : MonoBehaviour
	{
		public Text targetCoinsText;
		public Text earnedCoinsText;
		public Text chancesText;
		public Button tryAgainButton;
		public Text tryAgainButtonText;

		EnableDisableMenus enableDisable;
		Color tryAgainButtonTextColor;

		void Awake()
		{
			enableDisable = GetComponent<EnableDisableMenus>();
			// Keeps the text colour set in the editor, so Show can restore it after greying the
			// button.
			tryAgainButtonTextColor = tryAgainButtonText.color;
		}

		void Start()
		{
			Font defaultFont = SingletonMonoBehaviour<Localizer>.Instance.GetAppFont();
		
			targetCoinsText.font = defaultFont;
			earnedCoinsText.font = defaultFont;
			chancesText.font     = defaultFont;
			tryAgainButtonText.font = defaultFont;
		}

		public void Show(int earnedCoins, int targetCoins, int remainingChances)
		{
			targetCoinsText.text = targetCoins.ToString();
			earnedCoinsText.text = earnedCoins.ToString();

			// One chance uses a singular message, and more use a plural message with the count;
			// zero or fewer show the final failure message instead.
			if (remainingChances > 0)
			{
				tryAgainButton.interactable = true;
				tryAgainButtonText.color = tryAgainButtonTextColor;
				chancesText.text = remainingChances == 1 ? Localizer.GetStringS("mb_FailChance") : Localizer.GetStringS("mb_FailChances", remainingChances);
			}
			else
			{
				tryAgainButton.interactable = false;
				tryAgainButtonText.color    = Color.grey;
				chancesText.text = Localizer.GetStringS("mb_FailTotal");
			}

			enableDisable.Enable();
			SingletonMonoBehaviour<BurgerAudioManager>.Instance.PlayLevelFailed();
		}
	}
}
