/*
 * Runs a staged tutorial over the gameplay: a dimmed overlay with a cutout highlights a target, a
 * text line explains the step, and stages spawn practice notes on the runway. NextTutorialStage
 * spawns notes, reveals a star, fills the progress bar and raises a flag. Update swaps the message
 * on that flag and fades the text and overlay in. Resetting the timer to zero makes the old text
 * fade out before the new one fades in. Stage 5 retargets the cutout to the progress bar and
 * closes after five seconds unless EndHowToPlay cancels it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiscoHowToPlay : MonoBehaviour {

	public DiscoRunway runway;
	public Image dimViewHowToPlay;
	public int tutorialStage;
	public Text howToPlayText;
	public float timeSinceStartTut;
	public Image star1;
	public Image star2;
	public Image star3;
	public ProgressBar progressBar;

	public GameObject yellowButton;

	public Camera UICamera;
	public Camera GamePlayCamera;

	public Button backButton;

	Color tutorialTextColor;
	Color dimViewColor;

	GoTweenConfig config;

	UICutoutImage cutoutImage;

	bool isStageTwoReached = false;
	bool isStageThreeReached = false;
	bool isStageFourReached = false;
	bool isTutorialShown = false;
	int currentStage = 0;
	bool isStageTwo = false;

	// Use this for initialization
	void Start () {
	}

	void OnEnable () {

		tutorialStage = 1;

		// The cutout texture offset and scale place the opening over the yellow lane; stage 1 sets
		// the same values and stage 2 moves them.
		dimViewHowToPlay.material.SetTextureOffset("_CutoutTex", new Vector2(-1.35f, 0.35f));
		dimViewHowToPlay.material.SetTextureScale("_CutoutTex", new Vector2(2.55f, 1.65f));

		timeSinceStartTut = 0;
		tutorialTextColor = howToPlayText.color;
		tutorialTextColor.a = 0;
		howToPlayText.color = tutorialTextColor;

		dimViewColor = dimViewHowToPlay.color;
		dimViewColor.a = 0;
		dimViewHowToPlay.color = dimViewColor;

		isStageTwo = false;

		dimViewHowToPlay.material.SetFloat("_X", .4f);
		dimViewHowToPlay.material.SetFloat("_Y", 1f);
		dimViewHowToPlay.material.SetFloat("_FracX", .3f);
		dimViewHowToPlay.material.SetFloat("_FracY", 1f);
		cutoutImage = dimViewHowToPlay.GetComponent<UICutoutImage>();

		cutoutImage.target = yellowButton.transform;
		cutoutImage.renderCamera = GamePlayCamera;
		cutoutImage.cutoutShape = UICutoutImage.CutoutShape.Circular;

		// Clearing the flags and timer lets a re-enabled tutorial start again from the first
		// message.
		isStageTwoReached = false;
		isStageThreeReached = false;
		isStageFourReached = false;
		isTutorialShown = false;

		timeSinceStartTut = 0;
		
		howToPlayText.text = "Tap the yellow button when\nthe note reaches its position.";
	}
	
	// Update is called once per frame
	void Update () {
		timeSinceStartTut += Time.deltaTime;

		// After two seconds the text alpha rises by deltaTime per frame, reaching 1 in about one
		// second, while the overlay darkens until its alpha passes 0.8.
		if (timeSinceStartTut > 2f && tutorialTextColor.a < 1)
		{
			if (!isTutorialShown) {
				cutoutImage.Show();
				isTutorialShown = true;
			}

			// Each flag is consumed once, so the text changes at the start of the fade-in rather
			// than every frame.
			if (isStageTwoReached) 
			{
				isStageTwoReached = false;
				howToPlayText.text = "Tap the yellow and red buttons\n at the same time.";
			}
			else if (isStageThreeReached)
			{
				isStageThreeReached = false;
				howToPlayText.text = "Tap and hold for bonus score.";
			}
			else if (isStageFourReached)
			{
				isStageFourReached = false;
				howToPlayText.text = "Make high scores\nto unlock new songs.";
			}

			tutorialTextColor.a += Time.deltaTime;
			howToPlayText.color = tutorialTextColor;
			
			if (dimViewColor.a < 0.8) 
			{
				dimViewColor.a += Time.deltaTime;
				dimViewHowToPlay.color = dimViewColor;
			}
			
		}
		else if ( timeSinceStartTut < 2f && tutorialTextColor.a > 0)
		{
			tutorialTextColor.a -= Time.deltaTime;
			howToPlayText.color = tutorialTextColor;
		}
	}
	
	public void NextTutorialStage (int tutStage)
	{
		Debug.Log(tutStage);
		
		Vector3 scaleVector = new Vector3(1f, 1f, 1f);
		
		switch (tutStage)
		{
		case 1:
			timeSinceStartTut = 0;
			runway.SpawnNote (1, 0, 0, string.Empty, 0);
			dimViewHowToPlay.material.SetTextureOffset("_CutoutTex", new Vector2(-1.35f, 0.35f));
			dimViewHowToPlay.material.SetTextureScale("_CutoutTex", new Vector2(2.55f, 1.65f));
			break;
		case 2:
			// A repeated call for stage 2 while it is active only clears the flag and returns, so
			// of two calls in a row only the first runs the stage; stage 3 also clears the flag.
			if (isStageTwo)
			{
				isStageTwo = false;
				return;
			}
			isStageTwo = true;
			timeSinceStartTut = 0;
			isStageTwoReached = true;
			//Cutout
			dimViewHowToPlay.material.SetTextureOffset("_CutoutTex", new Vector2(-0.62f, 0.35f));
			dimViewHowToPlay.material.SetTextureScale("_CutoutTex", new Vector2(1.65f, 1.65f));
			// Spawns one plain note each in the red and yellow lanes for the simultaneous-tap
			// step.
			runway.SpawnNote (0, 0, 0, string.Empty, 0);
			runway.SpawnNote (1, 0, 0, string.Empty, 0);
			Image star1i = star1.GetComponent<Image>();
			star1i.CrossFadeAlpha(255f, 3f, false);
			config = new GoTweenConfig();
			config = config.setEaseType (GoEaseType.QuadOut);
			config = config.scale(scaleVector);
			Go.from (star1.transform, 0.3f, config);
			progressBar.Fill (0.33f);

			break;
		case 3:
			isStageTwo = false;
			break;
		case 4:
			timeSinceStartTut = 0;
			isStageThreeReached = true;
			// Spawns a long note (type 1) in the green lane with a duration of 2.0.
			runway.SpawnNote (2, 1, 2.0f, string.Empty, 0);
			Image star2i = star2.GetComponent<Image>();
			star2i.CrossFadeAlpha(255f, 3f, false);
			config = new GoTweenConfig();
			config = config.setEaseType (GoEaseType.QuadOut);
			config = config.scale(scaleVector);
			Go.from (star2.transform, 0.3f, config);
			progressBar.Fill (0.66f);

			break;
		case 5:
			Image star3i = star3.GetComponent<Image>();
			star3i.CrossFadeAlpha(255f, 3f, false);
			config = new GoTweenConfig();
			config = config.setEaseType (GoEaseType.QuadOut);
			config = config.scale(scaleVector);
			Go.from (star3.transform, 0.3f, config);
			progressBar.Fill (1f);

			isStageFourReached = true;
			// Starting the timer at 1 shortens the wait before the last message appears to one
			// second.
			timeSinceStartTut = 1;

			//Cutout
			dimViewHowToPlay.material.SetFloat("_X", .15f);
			dimViewHowToPlay.material.SetFloat("_Y", .75f);
			dimViewHowToPlay.material.SetFloat("_FracX", 0f);
			dimViewHowToPlay.material.SetFloat("_FracY", .6f);
			UICutoutImage ucutout = dimViewHowToPlay.GetComponent<UICutoutImage>();
			ucutout.target = progressBar.transform;
			ucutout.renderCamera = UICamera;
			ucutout.cutoutShape = UICutoutImage.CutoutShape.Rectangular;
			ucutout.Show();
			
			// EndHowToPlay cancels this scheduled close by name.
			Invoke ("CloseHowToPlay", 5f);
			break;
		
		}
		
	}

	void CloseHowToPlay ()
	{

		progressBar.ResetBar ();

		// Closes the tutorial by invoking the back button's click listeners, as if it had been
		// pressed.
		backButton.onClick.Invoke ();
	}

	public void EndHowToPlay ()
	{
		CancelInvoke ("CloseHowToPlay");
	}
	
}
