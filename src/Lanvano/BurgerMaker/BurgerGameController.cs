/*
 * Runs one burger-making level at a time. Begin starts the timer, shows the in-game panel and sets
 * up the ingredients for currentLevel. The player drags ingredients onto the plate through the
 * OnDragMorph callbacks, then drops the finished burger on a customer or in the trash through
 * DroppedBurger. DropCoins spawns a coin pile above a seat's owner, and AddCoins adds to
 * coinsEarned and fills the progress bar toward the level target. When the timer fires, OnTimeIsUp
 * calls ResetLevel and then either advances the level or spends a retry, restarting from level 1
 * once no retries remain; pausing sets Time.timeScale to 0 and pauses audio.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Lanvano.BurgerMaker
{
	public class BurgerGameController : SingletonMonoBehaviour<BurgerGameController>, IDragMorphObserver
	{
		public delegate void OnLevelRestart();
		public delegate void OnLevelStart();

		/// <summary>
		/// Failed attempts allowed on one level; completing a level restores the count, and
		/// reaching zero resets the whole run through ResetGameStats.
		/// </summary>
		private const int MAX_NUM_RETRIES = 3;

		/// <summary>
		/// Static, so listeners need no controller reference. The start event fires near the end of
		/// Begin, and the reset event fires first thing in ResetLevel, before any state is cleared.
		/// </summary>
		public static event OnLevelRestart OnLevelStartEvent;
		public static event OnLevelRestart OnLevelResetEvent;

		/// <summary>
		/// Copied to every DragMorphObject in Start, so a change made after Start does not reach
		/// them.
		/// </summary>
		public bool           simulateIn2D;
		public Canvas         mainCanvas;
		public BurgerTimer    timer;
		public BurgerTutorial tutorial;

		public EnableDisableMenus pauseMenu;
		public EnableDisableMenus levelUnlockMenu;
		public AudioToggle       sfxButton;
		public AudioToggle       musicButton;

		public RectTransform          coinPilePrefab;
		public RectTransform          inGameInstantiatedParent;
		public RectTransform          inGamePanel;
		public ToggleAnimation        inGamePanelAnimator;
		public ParticleSystem         puffParticles;
		public Text                   dayText;
		public Text                   earnedTextText;
		public Text                   targetText;
		public AnimatedNumbers        earnedText;
		public BurgerProgressBar       progressBar;
		public ShareButton            shareButton;
		public Button                 menuButton;
		public BurgerBoard            board;
		public BurgerTrashBin         trashBin;
		public BurgerPlate            burgerPlate;
		public BurgerLevelFailedMenu  levelFailedMenu;
		public BurgerLevelCompleteMenu levelCompleteMenu;

		public BurgerSeatPosition[] barSeatPositions;
		public Transform[]          walkAwayPositions;

		public IngredientObject[]     ingredientObjects;
		public LayerMask              raycastMask;

		public int CurrentLevel { get { return currentLevel; } }
		public int MaxLevel { get { return SingletonMonoBehaviour<IngredientDatabase>.Instance.MaxLevel; } }
		public bool Paused { get { return paused; } }

		/// <summary>
		/// Starts at 1; OnTimeIsUp raises it after a passed level and ResetGameStats puts it back
		/// to 1.
		/// </summary>
		int          currentLevel = 1;
		int          currentRetries = MAX_NUM_RETRIES;
		/// <summary>
		/// Index of the last seat handed out by GetSequentialBarSeatPosition, or -1 when none has
		/// been handed out yet; ResetLevel sets it back to -1, so each level starts again from the
		/// first seat.
		/// </summary>
		int          barSeatIndex = -1;

		DragMorphObject[] draggableObjects;

		/// <summary>
		/// Set only when OnDragMorphBegin accepts a drag. OnDragMorphEnd ignores drops while it is
		/// null, and ResetLevel cancels a drag still in progress.
		/// </summary>
		IngredientObject draggingObject = null;
		Transform draggingBurger        = null;

		bool levelStarted      = false;
		bool paused            = false;
		int  coinsTarget;
		int  coinsEarned;
		/// <summary>
		/// Static, so it is one running total for the class; each passed level adds to it and
		/// ResetGameStats zeroes it.
		/// </summary>
		static int totalCoins  = 0;
		/// <summary>
		/// Whole seconds of Time.realtimeSinceStartup at the last ResetLevel, so the next reset
		/// records only the time since then.
		/// </summary>
		int  lastPlayTimeReset = 0;


		void Start()
		{
			draggableObjects = new DragMorphObject[ingredientObjects.Length];

			for (int i = 0; i < ingredientObjects.Length; i++)
			{
				// Subscribing routes this object's drag begin, update and end to the OnDragMorph
				// methods below; OnDestroy unsubscribes them again.
				DragMorphObject drag = ingredientObjects[i].GetComponent<DragMorphObject>();
				drag.simulateIn2D = simulateIn2D;
				drag.Subscribe(this);
				draggableObjects[i] = drag;
			}

			if (mainCanvas == null)
			{
				mainCanvas = FindObjectOfType<Canvas>();
			}

			// Also unpauses, so Time.timeScale starts at 1.
			ResetGameStats();

			// This event is what ends every level; OnDestroy removes the handler.
			timer.TimeIsUpEvent += OnTimeIsUp;

			shareButton.subjectText = Localizer.GetStringS("mb_MathBurger");
			shareButton.chooserText = string.Empty;
			shareButton.shareText   = Localizer.GetStringS("mb_ShareContent", StoreGlobals.storeURL);

			Font defaultFont = SingletonMonoBehaviour<Localizer>.Instance.GetAppFont();

			dayText.font       = defaultFont;
			earnedTextText.font = defaultFont;
			targetText.font    = defaultFont;
		}

		void Update()
		{
			// Escape is handled only while a level runs and the game is not already paused, so a
			// second press cannot stack pauses.
			if (!levelStarted || paused)
			{
				return;
			}

			if (Input.GetKeyDown(KeyCode.Escape))
			{
				// Ignored while an ad is showing.
				if (SingletonMonoBehaviour<ChartboostController>.Instance.adActive) return;

				PauseGame();
				pauseMenu.Enable();
			}
		}

		public void DroppedBurger()
		{
			RaycastHit hit;
			// Casts up to 10 units from the camera through the pointer, against raycastMask only.
			// The trash bin is checked only when this ray hits nothing, so a drop on a collider
			// that is not a customer does nothing.
			if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 10, raycastMask))
			{
				BurgerCustomerController customerController = hit.transform.GetComponent<BurgerCustomerController>();
				if (!customerController)
				{
					// Probably dropped on something else.
					return;
				}

				// The ingredients are read before ClearBurger empties the plate, and then the
				// board and the tutorial move on to the next burger.
				customerController.GiveBurger(burgerPlate.BurgerIngredients());
				burgerPlate.ClearBurger();
				board.ResetBoard();
				tutorial.Advance();
			}
			// Are we dropping the burger in the trash bin?
			else if (trashBin.IsPointerWithinTrash(Input.mousePosition))
			{
				trashBin.PlayDust();
				burgerPlate.ClearBurger();
				board.ResetBoard();
			}
		}

		public void Begin()
		{
			// BeginTutorial is passed as the toggle callback and shows the tutorial only on level
			// 1.
			UpdateIngredients();

			menuButton.gameObject.SetActive(true);
			inGamePanel.gameObject.SetActive(true);
			inGamePanelAnimator.OnToggle(true, BeginTutorial);

			coinsEarned = 0;
			// Both the target and the duration come from BurgerGlobalManager for currentLevel.
			coinsTarget = SingletonMonoBehaviour<BurgerGlobalManager>.Instance.GetTargetForLevel(currentLevel);
			earnedText.ResetNumbers();
			progressBar.ResetBar();

			targetText.text = coinsTarget.ToString();
			// The day label is the localized word, built with an empty argument and trimmed,
			// followed by the level number on its own line.
			dayText.text = Localizer.GetStringS("mb_Day", string.Empty).Trim() + "\n" + currentLevel;

			// Set before the timer starts, so Update, OnApplicationPause and DebugForceComplete
			// treat the level as running.
			levelStarted = true;

			timer.SetDurationAndStartTicking(SingletonMonoBehaviour<BurgerGlobalManager>.Instance.GetDurationForLevel(currentLevel));
			SingletonMonoBehaviour<BurgerAudioManager>.Instance.StartMusic();
            
			if (OnLevelStartEvent != null) 
                OnLevelStartEvent();

            // Music and sound settings are logged when level 2 begins.
            if (currentLevel == 2)
				SingletonMonoBehaviour<BurgerAnalytics>.Instance.LogMusicAndSoundEvent (musicButton.IsOn(), sfxButton.IsOn());
        }

		public void ResetLevel()
		{
            // Listeners are told first, while the plate and the board still hold the level's
            // state.
            if (OnLevelResetEvent != null) 
                OnLevelResetEvent();
            
			levelStarted = false;

			timer.StopTicking();

			// A drag still under way is stopped and flashed as rejected, so no ingredient can land
			// on the plate after the level ends.
			if (draggingObject != null)
			{
				CancelDrag(draggingObject.GetComponent<DragMorphObject>());
				draggingObject = null;
			}
			draggingBurger = null;

			burgerPlate.ResetPlate();

			HideIngredients();

			menuButton.gameObject.SetActive(false);

			inGamePanelAnimator.OnToggle(false);
			tutorial.Hide();
			tutorial.ResetTutorial();
			board.ResetBoard();
			progressBar.StopParticles();

			barSeatIndex = -1;

			SingletonMonoBehaviour<BurgerAudioManager>.Instance.StopAllSounds();

			// Only the time since the last reset is added.
			int now = (int)Time.realtimeSinceStartup;
			GlobalSettings.AddLocalPlayTime(BurgerUtils.bmPlayTimeKey, now - lastPlayTimeReset);
			lastPlayTimeReset = now;
		}

		public void ResetGameStats()
		{
			// Restores Time.timeScale to 1, so a run restarted from a paused state does not stay
			// frozen.
			UnpauseGame();

			currentLevel = 1;
			currentRetries = MAX_NUM_RETRIES;
			coinsEarned    = 0;
			coinsTarget    = 0;
			totalCoins     = 0;
		}

		/// <summary>
		/// Returns the first free seat in array order, or null when every seat is taken.
		/// </summary>
		public BurgerSeatPosition GetEmptyBarSeatPosition()
		{
			for (int i=0; i<barSeatPositions.Length; i++)
				if (!barSeatPositions[i].IsTaken())
					return barSeatPositions[i];
			
			// Nothing found.
			return null;
		}

		public BurgerSeatPosition GetSequentialBarSeatPosition()
		{
			// Before any seat is handed out, the last seat stands in as the start so the loop can stop.
			int lastIndex = barSeatIndex < 0 ? barSeatPositions.Length - 1 : barSeatIndex;

			// Steps round the ring starting after the last seat handed out. The loop stops on
			// reaching that seat again, so it is checked last, after the loop. On a full bar,
			// barSeatIndex ends up on that seat.
			while ((barSeatIndex = (barSeatIndex + 1) % barSeatPositions.Length) != lastIndex)
			{
				BurgerSeatPosition pos = barSeatPositions[barSeatIndex];

				if (!pos.IsTaken())
					return pos;
			}
			if (lastIndex >= 0 && !barSeatPositions[lastIndex].IsTaken())
				return barSeatPositions[lastIndex];

			// Nothing found.
			return null;
		}

		public void DropCoins(int amount, BurgerSeatPosition seatPosition)
		{
			// Without a seat there is no customer position to place the pile at, so nothing is
			// dropped.
			if (seatPosition == null)
				return;
			
			// Piles of coins appear above for each customer. 
			// That means the coins appear on top of the customer sprites.
			Vector3 finalPos = seatPosition.GetOwner().transform.position;
			// The pile takes the owner's horizontal position but the seat's final height.
			finalPos.y = seatPosition.FinalPosition.y;

			// A point 0.47 world units higher is converted to screen space and then onto the
			// canvas plane, so the UI pile lines up with the customer on screen.
			Vector3 screen = Camera.main.WorldToScreenPoint(finalPos + Vector3.up * 0.47f);
			Vector3 world;
			RectTransformUtility.ScreenPointToWorldPointInRectangle(mainCanvas.transform as RectTransform, screen, Camera.main, out world);

            RectTransform rt = Instantiate(coinPilePrefab);
			rt.SetParent(inGameInstantiatedParent, false);
			rt.position = world;
			BurgerCoins coins = rt.GetComponent<BurgerCoins>();
			coins.quantity = amount;

			// On level 1 the pile becomes the tutorial's next target before the tutorial advances.
			if (currentLevel == 1)
			{
				// Tutorial?
				tutorial.phase3Start = rt;
				tutorial.Advance();
			}
		}

		public void AddCoins(int amount)
		{
			coinsEarned += amount;

			earnedText.Fill(coinsEarned);
			// The bar gets the earned fraction of the target; for example, 45 of 90 coins fills it
			// to 0.5.
			progressBar.Fill((float)coinsEarned/coinsTarget);

			// Cleanup, just in case. The hiding at OnDragEnd(...) is not enough.
			SingletonMonoBehaviour<BurgerGameController>.Instance.tutorial.Hide();
		}

		public void RegisterSuccessRate(float maxWaitTime, float remainingTime)
		{
			// Remaining wait time is rated in thirds of the maximum. With a maximum of 30 and 25
			// left, 25 / 10 = 2.5 truncates to 2; a full wait gives 3 and less than a third gives
			// 0.
			float oneThirdMaxWaitTime = maxWaitTime / 3.0f;

			board.ShowInspirationLabel((int)(remainingTime / oneThirdMaxWaitTime));
		}

		public void PauseGame()
		{
			SingletonMonoBehaviour<BurgerAudioManager>.Instance.PauseAllSounds();
			// A time scale of 0 stops scaled game time, while Update keeps running.
			Time.timeScale = 0f;
			paused = true;
		}

		public void UnpauseGame()
		{
			Time.timeScale = 1f;
			SingletonMonoBehaviour<BurgerAudioManager>.Instance.UnPauseAllSounds();
			paused = false;
		}

		public int NumBarSeats()
		{
			return barSeatPositions.Length;
		}

		public int FreeBarPositions()
		{
			// Counts the seats not taken; AllBarSeatsTaken and AllBarSeatsEmpty compare this with
			// 0 and with the seat count.
			int free = 0;
			for (int i=0; i<barSeatPositions.Length; i++)
				if (!barSeatPositions[i].IsTaken())
					free++;
			
			return free;
		}

		public bool AllBarSeatsTaken()
		{
			return FreeBarPositions() == 0;
		}

		public bool AllBarSeatsEmpty()
		{
			return FreeBarPositions() == barSeatPositions.Length;
		}

		public void DebugForceComplete()
		{
			// Acts only during a level. It adds 10000 coins and then ends the level through the
			// same path the timer uses.
			if (!levelStarted) 
				return;

			AddCoins(10000);
			OnTimeIsUp();
		}

		public void HandleBibaCountReached()
		{
			// When the run is already at MaxLevel nothing happens; otherwise it jumps to MaxLevel,
			// opens the unlock menu and logs an analytics event.
			if (currentLevel == MaxLevel)
				return;

			currentLevel = MaxLevel;
			levelUnlockMenu.Enable();

			AnalyticsProxy.LogEvent("Biba Master");
        }

		void BeginTutorial()
		{
			if (currentLevel == 1)
			{
				tutorial.Show();
			}
		}

		void UpdateIngredients()
		{
			for (int i=0; i<ingredientObjects.Length; i++)
			{
				ingredientObjects[i].UpdateState(currentLevel);
			}
		}

		void HideIngredients()
		{
			for (int i=0; i<ingredientObjects.Length; i++)
			{
				ingredientObjects[i].ActiveDeactive(false);
			}
		}

		// When we time runs out, decrease the amount of retries by 1 and display the remaining retries together with the results in the popup
		void OnTimeIsUp()
		{
			// Copies are taken before anything changes, so the menus and analytics report the
			// level just played even after currentLevel is raised or ResetGameStats sets it back
			// to 1.
			int coinsEarned = this.coinsEarned;
			int currentLevel = this.currentLevel;

			// ResetLevel stops the timer and clears the board, but leaves coinsTarget alone, which
			// the comparison below still needs.
			ResetLevel();

			if (coinsEarned >= coinsTarget)
			{
				totalCoins += coinsEarned;
				// Shown before currentLevel is raised, so the complete menu, which reads
				// CurrentLevel, shows the day just finished.
				levelCompleteMenu.Show(coinsEarned, totalCoins);

				currentRetries = MAX_NUM_RETRIES;
				this.currentLevel++;

				// Analytics
				SingletonMonoBehaviour<BurgerAnalytics>.Instance.eLevelCompleted.AddParameter("Level", "Level " + currentLevel.ToString());
				AnalyticsProxy.LogEvent(SingletonMonoBehaviour<BurgerAnalytics>.Instance.eLevelCompleted);
			}
			else
			{
				// Example starting from 3 retries: the first failure leaves 2 chances. The third
				// failure leaves 0, so the failed menu disables try again, a game-over event is
				// logged and ResetGameStats restarts the run from level 1.
				currentRetries--;
				int chances = currentRetries;
                
				levelFailedMenu.Show(coinsEarned, coinsTarget, chances);

				// Analytics
				SingletonMonoBehaviour<BurgerAnalytics>.Instance.eLevelFailed.AddParameter("Level", "Level " + currentLevel.ToString());
				AnalyticsProxy.LogEvent(SingletonMonoBehaviour<BurgerAnalytics>.Instance.eLevelFailed);

				if (chances <= 0)
				{
					SingletonMonoBehaviour<BurgerAnalytics>.Instance.eGameOver.AddParameter("Level", "Level " + currentLevel.ToString());
					AnalyticsProxy.LogEvent(SingletonMonoBehaviour<BurgerAnalytics>.Instance.eGameOver);
				}

				if (currentRetries <= 0)
				{
					ResetGameStats();
				}
			}

			// Both outcomes end with a score event and an interstitial ad request.
			SingletonMonoBehaviour<BurgerAnalytics>.Instance.LogScoresEvent(currentLevel, coinsEarned);
			SingletonMonoBehaviour<ChartboostController>.Instance.ShowInterstitial(AdUtils.AdLocation.GameOver);
		}

		Vector3 GetWorldDraggingPosition(Vector2 screenPos)
		{
			return Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 1));
		}

		void WrongIndicator(Image img)
		{
			if (img == null)
			{
				return;
			}
			// Flashes the image red and then back to white, 0.1 seconds each, chained so they play
			// in sequence.
			GoTween tween1 = new GoTween(img, 0.1f, new GoTweenConfig().colorProp("color", Color.red).setEaseType(GoEaseType.SineOut));
			GoTween tween2 = new GoTween(img, 0.1f, new GoTweenConfig().colorProp("color", Color.white).setEaseType(GoEaseType.SineOut));
			GoTweenChain tweenChain = new GoTweenChain();
			tweenChain.append(tween1);
			tweenChain.append(tween2);
			tweenChain.play();
		}

		void CancelDrag(DragMorphObject target)
		{
			// Used for every rejected pickup: the drag is stopped, the image flashes and the
			// locked-ingredient sound plays.
			target.ForceStopDrag();
			WrongIndicator(target.GetComponent<Image>());
			SingletonMonoBehaviour<BurgerAudioManager>.Instance.PlayLockedIngredient();
		}

		void PlayPuffParticles(Vector3 pos)
		{
			if (puffParticles == null)
				return;

			puffParticles.transform.position = pos;
			puffParticles.Play(true);
		}

		public void OnDragMorphBegin(PointerEventData eventData)
		{
			DragMorphObject dragMorph = eventData.pointerDrag.GetComponent<DragMorphObject>();
			IngredientObject ingredientObject = eventData.pointerDrag.GetComponentInParent<IngredientObject>();

			// The drag is rejected when the dragged object has no IngredientObject above it, when
			// the burger on the plate is finished, or while a burger is being dragged.
			if (ingredientObject == null || burgerPlate.IsBurgerFinished() || draggingBurger != null)
			{
				CancelDrag(dragMorph);
				return;
			}
			//Is this the 1st ingredient? It MUST be a bun
			if (burgerPlate.IsNewBurger() && !BurgerUtils.IsBun(ingredientObject.type))
			{
				CancelDrag(dragMorph);
				return;
			}

			// A later bun must match the plate's bun type. An accepted bun hides the plate's
			// separate bun until OnDragMorphEnd shows it again.
			if (!burgerPlate.IsNewBurger() && BurgerUtils.IsBun(ingredientObject.type))
			{
				if (burgerPlate.BunType() != ingredientObject.type)
				{
					CancelDrag(dragMorph);
					return;
				}
				burgerPlate.HideSeparateBun();
			}
			// If we reached here, then we were able to drag an ingredient
			draggingObject = ingredientObject;

			SingletonMonoBehaviour<BurgerAudioManager>.Instance.PlayPickupIngredient();
		}

		public void OnDragMorphUpdate(PointerEventData eventData)
		{
		}

		public void OnDragMorphEnd(PointerEventData eventData)
		{
			if (draggingObject == null)
			{
				return;
			}

			// The ingredient is added only when it is released over the plate and AddIngredient
			// accepts it; the board then mirrors the plate.
			if (burgerPlate.IsPointerWithinPlate(eventData.position))
			{
				if (burgerPlate.AddIngredient(draggingObject))
				{
					board.UpdateBoard(burgerPlate.BurgerIngredients());

					// On level 1, finishing the burger advances the tutorial, and any other added
					// ingredient hides its hint.
					if (currentLevel == 1)
					{
						if (burgerPlate.IsBurgerFinished())
							tutorial.Advance();
						else
							tutorial.Hide();
					}
				}
			}

			// Runs on every accepted drag end, placed or not, and undoes the HideSeparateBun from
			// OnDragMorphBegin.
			burgerPlate.ShowSeparateBun();

			draggingObject = null;
		}

		void OnDestroy()
		{
			timer.TimeIsUpEvent -= OnTimeIsUp;

			// The null checks cover a destroy that happens before Start has filled the array.
			if (draggableObjects != null)
				for (int i = 0; i < draggableObjects.Length; i++)
					if (draggableObjects[i] != null)
						draggableObjects[i].Unsubscribe(this);
		}

		void OnApplicationPause(bool paused)
		{
			// Leaving the app mid-level pauses the game and opens the pause menu; the parameter
			// shadows the field of the same name.
			if (paused && levelStarted)
			{
				PauseGame();
				pauseMenu.Enable();
			}
		}
	}
}
