using System.Collections;
using UnityEngine;

namespace Lanvano.BurgerMaker
{
	/// <summary>
	/// Slides a panel between its off and on positions in unscaled time, then calls onDone; a
	/// panel toggled off is deactivated at the end.
	/// </summary>
	public class ToggleAnimation : MonoBehaviour
	{
		public Vector2 onPosition;
		public Vector2 offPosition;
		public float   duration = 0.3f;

		public void OnToggle(bool on, System.Action onDone = null)
		{
			StopAllCoroutines();

			if (!gameObject.activeInHierarchy)
			{
				Finish(on, onDone);
				return;
			}

			StartCoroutine(Slide(on, onDone));
		}

		IEnumerator Slide(bool on, System.Action onDone)
		{
			RectTransform rect = transform as RectTransform;
			Vector2 from = rect.anchoredPosition;
			Vector2 to = on ? onPosition : offPosition;

			for (float t = 0f; t < duration; t += Time.unscaledDeltaTime)
			{
				rect.anchoredPosition = Vector2.Lerp(from, to, t / duration);
				yield return null;
			}

			Finish(on, onDone);
		}

		void Finish(bool on, System.Action onDone)
		{
			(transform as RectTransform).anchoredPosition = on ? onPosition : offPosition;

			if (!on)
				gameObject.SetActive(false);

			if (onDone != null)
				onDone();
		}
	}
}
