using UnityEngine;
using UnityEngine.UI;

namespace Lanvano.BurgerMaker
{
	/// <summary>
	/// Fills towards the day's target; the particles play once the target is reached.
	/// </summary>
	public class BurgerProgressBar : MonoBehaviour
	{
		public Image          fill;
		public Transform      fillStart;
		public Transform      fillEnd;
		public ParticleSystem particles;

		public void ResetBar()
		{
			fill.fillAmount = 0f;
			StopParticles();
		}

		public void Fill(float amount)
		{
			fill.fillAmount = Mathf.Clamp01(amount);

			if (fill.fillAmount >= 1f && !particles.isPlaying)
				particles.Play();
		}

		public void StopParticles()
		{
			particles.Stop();
		}

		public Vector3 GetFillWorldPosition()
		{
			return Vector3.Lerp(fillStart.position, fillEnd.position, fill.fillAmount);
		}
	}
}
