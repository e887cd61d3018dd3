using UnityEngine;
using UnityEngine.UI;

namespace Lanvano.BurgerMaker
{
	/// <summary>
	/// A text that rises and fades out over duration seconds, then destroys itself.
	/// </summary>
	public class FloatingTextAnimationUI : MonoBehaviour
	{
		public Text  text;
		public float rise = 60f;
		public float duration = 1f;

		float elapsed;

		void Update()
		{
			float step = Time.deltaTime / duration;
			elapsed += Time.deltaTime;

			RectTransform rect = transform as RectTransform;
			rect.anchoredPosition += Vector2.up * rise * step;

			Color color = text.color;
			color.a = Mathf.Clamp01(1f - elapsed / duration);
			text.color = color;

			if (elapsed >= duration)
				Destroy(gameObject);
		}
	}
}
