/*
 * A tappable coin on the UI that plays the drop sound on Start and removes itself when the level
 * resets. A tap adds its quantity to the game's coins and shows a floating "+quantity" text 50
 * units above the coin. It also sends coin particles toward the progress bar fill, plays the
 * pickup sound and destroys the coin.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Lanvano.BurgerMaker
{

	public class BurgerCoins : MonoBehaviour, IPointerDownHandler
	{
		public int quantity;
		
		public RectTransform floatingCoinTextPrefab;
		public ParticleSystemSucker coinParticlesPrefab;
		
		private RectTransform rectTransform;
		
		// Use this for initialization
		void Start () 
		{
			rectTransform = GetComponent<RectTransform>();
			
			BurgerAudioManager.Instance.PlayCoinsDrop();

			BurgerGameController.OnLevelResetEvent += HandleOnLevelRestartEvent;
		}
		
		void HandleOnLevelRestartEvent()
		{
			BurgerGameController.OnLevelResetEvent -= HandleOnLevelRestartEvent;

			Destroy(gameObject);
		}
		
		public void OnPointerDown(PointerEventData eventData)
		{
			BurgerGameController.Instance.AddCoins(quantity);
			
			RectTransform floatText = Instantiate(floatingCoinTextPrefab);
			floatText.SetParent(BurgerGameController.Instance.mainCanvas.transform, false);
			floatText.anchoredPosition = this.GetComponent<RectTransform>().anchoredPosition + Vector2.up * 50f;
			
			FloatingTextAnimationUI floatAnim = floatText.GetComponent<FloatingTextAnimationUI>();
			floatAnim.text.text = "+" + quantity.ToString();
			
			ParticleSystemSucker coinParticles = Instantiate(coinParticlesPrefab);
			coinParticles.transform.position = this.transform.position;
			coinParticles.SetTarget(BurgerGameController.Instance.progressBar.GetFillWorldPosition());
			coinParticles.Play();
			
			BurgerAudioManager.Instance.PlayCoinsGet();

			Destroy(gameObject);
		}
		
		public bool PointerWithinRectangle(Vector2 pointerPos)
		{
			return RectTransformUtility.RectangleContainsScreenPoint(rectTransform, pointerPos, Camera.main);
		}

		void OnDestroy()
		{
			// Unsubscribing here also covers the tap path, which destroys the coin without leaving
			// the static event. Removing a handler that is not attached does nothing.
			BurgerGameController.OnLevelResetEvent -= HandleOnLevelRestartEvent;
		}
	}

}
