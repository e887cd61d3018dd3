/*
 * Plays a given clip through the assigned AudioSource; PlayOneShot lets clips overlap without
 * changing the source's clip.
 */
using UnityEngine;

public class PW2_PlayAudioUI : MonoBehaviour {
    public AudioSource audioSource;

    public void PlayAudio(AudioClip audio) {
        audioSource.PlayOneShot(audio);
    }
}
