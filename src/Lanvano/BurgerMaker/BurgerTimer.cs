using UnityEngine;
using UnityEngine.UI;

namespace Lanvano.BurgerMaker
{
	/// <summary>
	/// Counts a day down in scaled time, so a pause stops it, and raises TimeIsUpEvent once at
	/// zero. The timer sound starts when warningTime seconds are left.
	/// </summary>
	public class BurgerTimer : MonoBehaviour
	{
		public delegate void TimeIsUp();

		public event TimeIsUp TimeIsUpEvent;

		public Text  text;
		public float warningTime = 10f;

		public bool Ticking { get { return ticking; } }

		bool  ticking;
		float remainingTime;

		public void SetDurationAndStartTicking(int seconds)
		{
			remainingTime = seconds;
			ticking = true;
			UpdateText();
		}

		public void StopTicking()
		{
			ticking = false;
		}

		void Update()
		{
			if (!ticking)
				return;

			float before = remainingTime;
			remainingTime = Mathf.Max(0f, remainingTime - Time.deltaTime);
			UpdateText();

			if (before > warningTime && remainingTime <= warningTime)
				SingletonMonoBehaviour<BurgerAudioManager>.Instance.timerAudioSource.Play();

			if (remainingTime <= 0f)
			{
				ticking = false;
				if (TimeIsUpEvent != null)
					TimeIsUpEvent();
			}
		}

		void UpdateText()
		{
			int seconds = Mathf.CeilToInt(remainingTime);
			text.text = string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
		}
	}
}
