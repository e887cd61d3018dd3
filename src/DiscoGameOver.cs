/*
 * Fills a game-over panel with results from the DiscoGameController singleton and animates up to
 * three earned stars. Show records the star count, turns the matching star images on or off and
 * asks the sibling EnableDisableMenus component to enable the panel. Each enable first shrinks the
 * stars to zero. Only after Show has run does OnEnable copy the stats and start one delayed
 * coroutine per earned star. Each coroutine grows its star back to full size, plays its particle
 * burst and plays a star sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DiscoGameOver : MonoBehaviour {

	public Text scoresText;
	public Text hitsText;
	public Text maxComboText;
	public Text perfectPercentText;
	public Text levelDificultyText;
	public Text inspirationText;
	public ParticleSystem[] starsParticles;
	public Image levelDifficultyImage;
	public Sprite[] gameOverImages;

	EnableDisableMenus enableDisable;

	DiscoGameController controller;

	public Image[] starImages;
	public Transform[] starImagesTransform;

	Transform currentStarTransform;

	bool isGameOverShown;
	int starsToShowAtGameOver;

	// Use this for initialization
	void Start () {
	}

	void Awake () {
		enableDisable = GetComponent<EnableDisableMenus>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnEnable () {
		
		for (int i = 0; i < 3; i++) {
			// Scaling by a zero vector collapses every star to nothing, so the later tween to
			// scale 1 makes them pop in, and unearned stars stay invisible.
			starImagesTransform[i].localScale = Vector3.Scale(starImagesTransform[i].localScale, new Vector3(0f, 0f, 0f));
		}
		
		// This flag stays false until Show runs, so enabling the panel earlier shows neither stats
		// nor stars.
		if (isGameOverShown) {
			SetGameOverStats ();
			
			for (int i = 0; i < starsToShowAtGameOver; i++) {
				// Delays of i * 0.5 start the stars at 0, 0.5 and 1.0 seconds, one after another.
				StartCoroutine(StarEffectPlay (i, i * 0.5f));	
			}
		}
		
	}

	void SetGameOverStats () {
		controller = DiscoGameController.Instance;
		scoresText.text = controller.score.ToString ();
		hitsText.text = controller.hits.ToString() + " / " + controller.allNotesCount.ToString();
		maxComboText.text = controller.maxCombo.ToString ();

		//calculate precetn
		int perfectPercent = controller.CalculatePerfectPercent ();
		perfectPercentText.text = perfectPercent + "%";

		//calculate difficulty
		levelDificultyText.text = controller.levelDiff;

		//calculate inspiration
		if (perfectPercent >= 0  && perfectPercent <= 33)
		{
			inspirationText.text = "Okay!";
		}
		else if (perfectPercent > 33 && perfectPercent <= 66)
		{
			inspirationText.text = "Nice job!";
		}
		else if (perfectPercent > 66)
		{
			inspirationText.text = "Party Animal!";
		} 
		Debug.Log (string.Compare(controller.levelDiff, "Easy"));
		// A zero result means the strings match; a difficulty other than Easy, Medium or Hard
		// leaves the sprite unchanged.
		if (string.Compare(controller.levelDiff, "Easy") == 0)
		{
			levelDifficultyImage.sprite = gameOverImages[0];
		}
		else if (string.Compare(controller.levelDiff, "Medium") == 0)
		{
			levelDifficultyImage.sprite = gameOverImages[1];
		}
		else if (string.Compare(controller.levelDiff, "Hard") == 0)
		{
			levelDifficultyImage.sprite = gameOverImages[2];
		}
	}

	public void Show (int starsReached) {
		
		starsToShowAtGameOver = starsReached;
		
		// Enables the first N star images for N from 1 to 3; zero or any other value hides them
		// all.
		switch (starsToShowAtGameOver) {		
		case 0:
			foreach(var starImage in starImages) {
				starImage.enabled = false;
			}
			break;
		case 1:
			starImages[0].enabled = true;
			starImages[1].enabled = false;
			starImages[2].enabled = false;	
			break;
		case 2:
			starImages[0].enabled = true;
			starImages[1].enabled = true;
			starImages[2].enabled = false;		
			break;
		case 3:
			foreach(var starImage in starImages) {
				starImage.enabled = true;
			}	
			break;
		default:
			foreach(var starImage in starImages) {
				starImage.enabled = false;
			}	
			break;
		}
		
		isGameOverShown = true;
		enableDisable.Enable();

	}
	
	IEnumerator StarEffectPlay (int i, float delayTime) {

		yield return new WaitForSeconds(delayTime);

		Vector3 scaleVector = new Vector3(1f, 1f, 1f);

		Transform currentStar = starImagesTransform[i];
		var config = new GoTweenConfig();
		config = config.setEaseType (GoEaseType.QuadOut);
		config = config.scale(scaleVector);
		// Tweens from the zeroed scale set in OnEnable up to 1 over 0.6 seconds, easing out.
		Go.to (currentStar, 0.6f, config);

		starsParticles[i].transform.position = currentStar.transform.position;
		starsParticles[i].Play();


		switch (i)
		{
		case 0:
			SingletonMonoBehaviour<DiscoAudioManager>.Instance.PlayStar1();
			break;
		case 1:
			SingletonMonoBehaviour<DiscoAudioManager>.Instance.PlayStar2();
			break;
		case 2:
			SingletonMonoBehaviour<DiscoAudioManager>.Instance.PlayStar3();
			break;
		default :
			SingletonMonoBehaviour<DiscoAudioManager>.Instance.PlayStar1();
			break;
			
		}
	}
}
