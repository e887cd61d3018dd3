using UnityEngine;

namespace Lanvano.BurgerMaker
{
	/// <summary>
	/// The in-game music: a random song of the list on its own source, with music-note particles.
	/// </summary>
	public class Jukebox : MonoBehaviour
	{
		public AudioSource    audioSource;
		public AudioClip[]    songs;
		public ParticleSystem particles;

		public void Play()
		{
			audioSource.clip = songs[Random.Range(0, songs.Length)];
			audioSource.loop = true;
			audioSource.Play();

			if (!audioSource.mute)
				PlayParticles();
		}

		public void Stop()
		{
			audioSource.Stop();
			StopParticles();
		}

		public void Pause()
		{
			audioSource.Pause();
		}

		public void UnPause()
		{
			audioSource.UnPause();
		}

		public void Mute()
		{
			audioSource.mute = true;
		}

		public void Unmute()
		{
			audioSource.mute = false;
		}

		public void PlayParticles()
		{
			if (audioSource.isPlaying)
				particles.Play();
		}

		public void StopParticles()
		{
			particles.Stop();
		}
	}
}
