/*
 * Plays the burger game's sounds and is reached through its singleton instance. Short effects go
 * through effectsAudioSource with PlayOneShot so they can overlap, the level-end jingles go
 * through musicAudioSource, and background music goes to the Jukebox. The stop, pause and unpause
 * methods act together on the jukebox and on the effects, timer and mouse sources.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lanvano.BurgerMaker
{
	public class BurgerAudioManager : SingletonMonoBehaviour<BurgerAudioManager>
	{
		public Toggle audioToggle;

		public Jukebox jukebox;

		public AudioSource effectsAudioSource;
		public AudioSource musicAudioSource;
		public AudioSource timerAudioSource;
		public AudioSource mouseAudioSource;

		public AudioClip button;

		public AudioClip sauce;
		public AudioClip defaultIngredient;
		public AudioClip pickupIngredient;
		public AudioClip lockedIngredient;

		public AudioClip trashOpen;
		public AudioClip trashClose;

		public AudioClip coinsGet;
		public AudioClip coinsDrop;

		public AudioClip levelComplete;
		public AudioClip levelFailed;

		public AudioClip[] mouseHitSounds;

		/// <summary>
		/// Mutes the jukebox and stops its particles, or undoes both. Effects played through the
		/// audio sources are not touched by this switch.
		/// </summary>
		public void ChangeState(bool enabled)
		{
			if(enabled)
			{
				jukebox.Unmute();
				jukebox.PlayParticles();
			}
			else
			{
				jukebox.Mute();
				jukebox.StopParticles();
			}
		}

		public void StartMusic()
		{
			jukebox.Play();
		}
		
		public void StopMusic()
		{
			jukebox.Stop();
		}

		public void StopAllSounds()
		{
			jukebox.Stop();
			effectsAudioSource.Stop();
			timerAudioSource.Stop();
			mouseAudioSource.Stop();
		}

		public void PauseAllSounds()
		{
			jukebox.Pause();
			effectsAudioSource.Pause();
			timerAudioSource.Pause();
			mouseAudioSource.Pause();
		}

		public void UnPauseAllSounds()
		{
			jukebox.UnPause();
			effectsAudioSource.UnPause();
			timerAudioSource.UnPause();
			mouseAudioSource.UnPause();
		}

		/// <summary>
		/// Ketchup, mayonnaise and mustard share the sauce clip. Every other ingredient, buns
		/// included, plays defaultIngredient.
		/// </summary>
		public void PlayIngredient(Ingredient type)
		{
			switch(type)
			{
			case Ingredient.Ketchup:
			case Ingredient.Mayonnaise:
			case Ingredient.Mustard:
				effectsAudioSource.PlayOneShot(sauce);
				break;
			default:
				effectsAudioSource.PlayOneShot(defaultIngredient);
				break;
			}
		}

		public void PlayPickupIngredient()
		{
			effectsAudioSource.PlayOneShot(pickupIngredient);
		}

		public void PlayLockedIngredient()
		{
			effectsAudioSource.PlayOneShot(lockedIngredient);
		}
		public void PlayTrashOpen()
		{
			effectsAudioSource.PlayOneShot(trashOpen);
		}
		
		public void PlayTrashClose()
		{
			effectsAudioSource.PlayOneShot(trashClose);
		}

		public void PlayButton()
		{
			effectsAudioSource.PlayOneShot(button);
		}

		public void PlayCoinsGet()
		{
			effectsAudioSource.PlayOneShot(coinsGet, 0.5f);
		}

		public void PlayCoinsDrop()
		{
			effectsAudioSource.PlayOneShot(coinsDrop, 0.5f);
		}

		public void PlayMouseHitSound()
		{
			// The int overload of Random.Range excludes its upper bound, so any index it picks is
			// valid, but the array needs at least one clip. The clip plays through
			// effectsAudioSource, not mouseAudioSource.
			effectsAudioSource.PlayOneShot(mouseHitSounds[Random.Range(0, mouseHitSounds.Length)], 0.7f);
		}

		public void PlayLevelComplete()
		{
			musicAudioSource.PlayOneShot(levelComplete);
		}

		public void PlayLevelFailed()
		{
			musicAudioSource.PlayOneShot(levelFailed);
		}

		void OnDestroy()
		{
			PlayerPrefs.Save();
		}
	}
}
