using UnityEngine;
using UnityEngine.UI;

namespace Lanvano.BurgerMaker
{
	/// <summary>
	/// A number Text that counts up or down to the value it is given, at least speed units a
	/// second and in at most duration seconds.
	/// </summary>
	[RequireComponent(typeof(Text))]
	public class AnimatedNumbers : MonoBehaviour
	{
		public float speed = 20f;
		public float duration = 1f;

		Text  text;
		float shown;
		int   target;

		void Awake()
		{
			text = GetComponent<Text>();
		}

		public void ResetNumbers()
		{
			shown = target = 0;
			text.text = "0";
		}

		public void Fill(int value)
		{
			target = value;
		}

		void Update()
		{
			if (shown == target)
				return;

			float step = Mathf.Max(speed, Mathf.Abs(target - shown) / duration) * Time.deltaTime;
			shown = Mathf.MoveTowards(shown, target, step);
			text.text = Mathf.RoundToInt(shown).ToString();
		}
	}
}
