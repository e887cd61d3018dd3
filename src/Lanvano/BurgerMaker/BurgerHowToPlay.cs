/*
 * Picks the how-to-play layout by screen aspect: 1920×1080 gives 1.78 and shows the 16:9 one,
 * while 4:3 gives 1.33 and falls under the 1.34 cutoff.
 */
using UnityEngine;

namespace Lanvano.BurgerMaker
{
	public class BurgerHowToPlay : MonoBehaviour
	{
		public GameObject howToPlay16to9;
		public GameObject howToPlay4to3;

		void Start()
		{
			float ratio = ((float)Screen.currentResolution.width) / Screen.currentResolution.height;

			if (ratio > 1.34)
			{
				howToPlay16to9.SetActive (true);
				howToPlay4to3.SetActive (false);
			}
			else
			{
				howToPlay16to9.SetActive (false);
				howToPlay4to3.SetActive (true);
			}
		}
	}
}
