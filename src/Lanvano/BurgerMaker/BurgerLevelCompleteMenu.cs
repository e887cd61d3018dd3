/*
 * Fills in and opens the level complete menu with the day, the coins earned and the running total,
 * and sets the app font on all three labels.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lanvano.BurgerMaker
{
	/// <summary>
	/// Logic for the level complete menu.
	/// </summary>
	[RequireComponent(typeof(EnableDisableMenus))]
	public class BurgerLevelCompleteMenu : MonoBehaviour
	{
		public Text dayText;
		public Text earnedCoinsText;
		public Text totalCoinsText;

		EnableDisableMenus enableDisable;

		void Awake()
		{
			enableDisable = GetComponent<EnableDisableMenus>();
		}

		void Start()
		{
			Font defaultFont = SingletonMonoBehaviour<Localizer>.Instance.GetAppFont();

			dayText.font       = defaultFont; 
			earnedCoinsText.font = defaultFont;
			totalCoinsText.font  = defaultFont;
		}

		public void Show(int coinsEarned, int totalCoins)
		{
			// Reads CurrentLevel when called; OnTimeIsUp calls Show before raising the level, so
			// this is the day just completed.
			dayText.text = Localizer.GetStringS("mb_Day", SingletonMonoBehaviour<BurgerGameController>.Instance.CurrentLevel);
			earnedCoinsText.text = coinsEarned.ToString();
			totalCoinsText.text  = totalCoins.ToString();
			enableDisable.Enable();
			SingletonMonoBehaviour<BurgerAudioManager>.Instance.PlayLevelComplete();
		}
	}
}
