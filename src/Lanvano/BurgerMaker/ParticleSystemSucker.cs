using UnityEngine;

namespace Lanvano.BurgerMaker
{
	/// <summary>
	/// A burst of particles that flies to a target point in duration seconds, then destroys
	/// itself.
	/// </summary>
	[RequireComponent(typeof(ParticleSystem))]
	public class ParticleSystemSucker : MonoBehaviour
	{
		public float duration = 0.6f;

		Vector3 start;
		Vector3 target;
		float   elapsed;
		bool    playing;

		public void SetTarget(Vector3 position)
		{
			target = position;
		}

		public void Play()
		{
			start = transform.position;
			elapsed = 0f;
			playing = true;
			GetComponent<ParticleSystem>().Play();
		}

		void Update()
		{
			if (!playing)
				return;

			elapsed += Time.deltaTime;
			transform.position = Vector3.Lerp(start, target, elapsed / duration);

			if (elapsed >= duration)
			{
				playing = false;
				Destroy(gameObject);
			}
		}
	}
}
