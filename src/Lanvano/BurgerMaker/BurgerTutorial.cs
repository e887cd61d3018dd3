using UnityEngine;

namespace Lanvano.BurgerMaker
{
	/// <summary>
	/// The first day's hints, one object a phase: build a burger, serve it, wait for the payment,
	/// tap the coins. Show starts it; Advance moves on only while it runs, so later days, which
	/// never show it, are not disturbed. The last phase's hint is placed on phase3Start.
	/// </summary>
	public class BurgerTutorial : MonoBehaviour
	{
		public GameObject[] phases;
		public RectTransform phase3Start;

		int  phase;
		bool running;

		public void Show()
		{
			running = true;
			ShowPhase();
		}

		public void Hide()
		{
			for (int i = 0; i < phases.Length; i++)
				phases[i].SetActive(false);
		}

		public void Advance()
		{
			if (!running)
				return;

			phase++;
			ShowPhase();
		}

		public void ResetTutorial()
		{
			phase = 0;
			running = false;
			phase3Start = null;
		}

		void ShowPhase()
		{
			Hide();
			if (phase >= phases.Length)
			{
				running = false;
				return;
			}

			if (phase == 3 && phase3Start != null)
				phases[phase].transform.position = phase3Start.position;

			phases[phase].SetActive(true);
		}
	}
}
