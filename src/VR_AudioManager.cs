using UnityEngine;

/// <summary>
/// Plays a sign's answer word and its whole sentence. AnswerCheck copies its public fields onto
/// other objects, so the copies play the same clips through the same source.
/// </summary>
public class VR_AudioManager : MonoBehaviour {

	public AudioSource audioSource;
	public AudioClip buttonAnswerClip;
	public AudioClip wholeSentenceClip;

	public void PlayButtonAnswer() {
		audioSource.PlayOneShot(buttonAnswerClip);
	}

	public void PlayWholeSentence() {
		audioSource.clip = wholeSentenceClip;
		audioSource.Play();
	}
}
