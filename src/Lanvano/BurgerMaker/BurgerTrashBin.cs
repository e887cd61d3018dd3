/*
 * Tests whether a screen point falls on the bin's rect through the main camera, and plays the dust
 * and the trash sound.
 */
using UnityEngine;

namespace Lanvano.BurgerMaker
{
	public class BurgerTrashBin : MonoBehaviour
	{
		public ParticleSystem dust;

		public bool IsPointerWithinTrash(Vector3 screenPosition)
		{
			return RectTransformUtility.RectangleContainsScreenPoint(transform as RectTransform, screenPosition, Camera.main);
		}

		public void PlayDust()
		{
			dust.Play();
			SingletonMonoBehaviour<BurgerAudioManager>.Instance.PlayTrashClose();
		}
	}
}
