/*
 * Holds the disco game's effect clips. Each method plays one clip through the single shared
 * effects source with PlayOneShot, which lets overlapping effects play together rather than
 * cutting each other off.
 */
using UnityEngine;

/// <summary>
/// Plays the disco game's one-shot effect sounds.
/// </summary>
public class DiscoAudioManager : SingletonMonoBehaviour<DiscoAudioManager>
{
	/// <summary>
	/// Every Play method uses this source, so it must be assigned before any of them is called.
	/// </summary>
	public AudioSource effectsAudioSource;

	public AudioClip star1;
	public AudioClip star2;
	public AudioClip star3;
	public AudioClip boo;
	public AudioClip egg;
	public AudioClip tomato;
	public AudioClip collectedWord;
	public AudioClip yeah;
	public AudioClip lighting;

	public void PlayStar1()
	{
		effectsAudioSource.PlayOneShot(star1);
	}

	public void PlayStar2()
	{
		effectsAudioSource.PlayOneShot(star2);
	}

	public void PlayStar3()
	{
		effectsAudioSource.PlayOneShot(star3);
	}

	public void PlayBoo()
	{
		effectsAudioSource.PlayOneShot(boo);
	}

	public void PlayEggSound()
	{
		effectsAudioSource.PlayOneShot(egg);
	}

	public void PlayTomato()
	{
		effectsAudioSource.PlayOneShot(tomato);
	}

	public void PlayCollectedWord()
	{
		effectsAudioSource.PlayOneShot(collectedWord);
	}

	public void PlayYeah()
	{
		effectsAudioSource.PlayOneShot(yeah);
	}

	public void PlayLightingSound()
	{
		effectsAudioSource.PlayOneShot(lighting);
	}
}
