/*
 * Drives the board beside the burger. It shows a running price sum of the stacked ingredients and
 * a timed inspiration label with particles and an occasional voice clip. Start fits the text
 * margins to the screen shape and builds a reusable fill tween whose callbacks carry the particles
 * along the label. ShowInspirationLabel cancels any label in progress; a coroutine then fills the
 * new label in, holds it and fades it out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace Lanvano.BurgerMaker {

	public class BurgerBoard : MonoBehaviour {

		const string separator = " ";

		public Sprite[] inspirationSprites;
		public AudioClip[] inspirationSounds;

		public Image inspirationLabel;

		public ParticleSystem particles;
		public Transform particleStartPos;
		public Transform particleEndPos;

		AudioSource audioSource;
		Text text;
		GoTweenConfig tweenConfig;
		GoTween fadeTween;

		// Use this for initialization
		void Start () {

			audioSource = GetComponent<AudioSource>();
			text = GetComponentInChildren<Text>();

			float aspectRatio = (float)Screen.currentResolution.width/Screen.currentResolution.height;

			RectTransform textRect = text.GetComponent<RectTransform>();

			Vector2 offsetMin = textRect.offsetMin;
			Vector2 offsetMax = textRect.offsetMax;

			// For example, 1920x1080 gives about 1.78 and takes the first offsets, while 1024x768
			// gives about 1.33 and takes the second.
			if(aspectRatio > 1.34)
			{
				offsetMin.x = 96f;
				offsetMax.x = -240f;
			}
			else
			{
				offsetMin.x = 85;
				offsetMax.x = -225f;
			}

			textRect.offsetMax = offsetMax;
			textRect.offsetMin = offsetMin;

			// This must come after text is looked up, since ResetBoard writes to it.
			ResetBoard ();

			tweenConfig = new GoTweenConfig();
			tweenConfig = tweenConfig.floatProp("fillAmount", 1f);
			tweenConfig.setEaseType(GoEaseType.SineOut);
			tweenConfig.onBegin(x => 
			{
				particles.transform.position = particleStartPos.position;
				particles.Play();
			});
			tweenConfig.onUpdate(x => 
			{
				// fillAmount runs from 0 to 1, so the particles travel from the start marker to
				// the end marker as the label fills.
				particles.transform.position = Vector3.Lerp(particleStartPos.position, particleEndPos.position, inspirationLabel.fillAmount);
			});
			tweenConfig.onIterationEnd(x =>
			{
				particles.Stop();
			});
		}

		public void UpdateBoard(Ingredient[] ingredients)
		{
			text.text = string.Empty;

			IngredientDatabase database = SingletonMonoBehaviour<IngredientDatabase>.Instance;

			int totalPoints = 0;
			// A top bun is left out of the sum unless it is the only ingredient. For example, a
			// bottom bun priced 2, a patty priced 5 and a top bun give the text "2 + 5 =\n= 7 ".
			bool isBun = (ingredients.Length > 1) && BurgerUtils.IsBun(ingredients[ingredients.Length - 1]);
			for(int i = 0, n = isBun? ingredients.Length - 1: ingredients.Length; i < n; i++)
			{
				int price = database.GetPriceForIngredient(ingredients[i]);
				totalPoints += price;

				if(i == 0)
				{
					text.text += price.ToString() + " ";
				}
				else
				{
					text.text += string.Format ("+{0}{1}{2}=\n={3}{4}{5}", separator, price, separator, separator, totalPoints, separator);
				}
			}
		}

		public void ShowInspirationLabel(int successLevel)
		{
			ResetLabel();

			if(successLevel > inspirationSprites.Length - 1)
			{
				successLevel = inspirationSprites.Length - 1;
			}

			StartCoroutine(ShowLabel(inspirationSprites[successLevel]));

			// Sounds are grouped in equal blocks, one block per sprite. With 9 sounds and 3
			// sprites each block holds 3, so level 2 picks index 6, 7 or 8.
			int soundsPerLabel = inspirationSounds.Length/inspirationSprites.Length;

			int start = successLevel * soundsPerLabel;
			int end = start + soundsPerLabel;

			int soundIndex = Random.Range(start, end);
			PlaySound(soundIndex);
		}

		IEnumerator ShowLabel(Sprite label)
		{
			inspirationLabel.sprite = label;

			inspirationLabel.enabled = true;
			inspirationLabel.fillAmount = 0;
			Go.to(inspirationLabel, 0.5f, tweenConfig);

			const float activeDuration = 2.5f;
			yield return new WaitForSeconds(activeDuration);

			Color fadedColor = inspirationLabel.color;
			fadedColor.a = 0f;

			fadeTween = Go.to(inspirationLabel, 0.5f, new GoTweenConfig().colorProp("color", fadedColor).setEaseType(GoEaseType.Linear).onComplete(x =>
			{
				ResetLabel();
			}));
		}

		void PlaySound(int clipIndex)
		{
			if (audioSource == null)
				return;

			// A clip plays only when the roll is 1 out of 0, 1 and 2, so about one label in three
			// is voiced.
			int random = Random.Range(0, 3);

			if (random != 1)
				return;

			audioSource.PlayOneShot(inspirationSounds[clipIndex]);
		}

		void ResetLabel()
		{
			// Stopping the coroutines cancels a pending fade from an earlier label. Alpha is then
			// restored so the next label starts opaque.
			StopAllCoroutines();
			if (fadeTween != null)
				fadeTween.destroy();

			inspirationLabel.enabled = false;
			Color color = inspirationLabel.color;
			color.a = 1f;
			inspirationLabel.color = color;
		}

		public void ResetBoard()
		{
			text.text = string.Empty;

			ResetLabel();
		}
	}
}
