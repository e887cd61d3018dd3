/*
 * Starts the gas particles and plays one random clip when a non-trigger collider enters, and stops
 * the particles when any collider leaves.
 */
using UnityEngine;

public class GasTrigger : MonoBehaviour {

	public ParticleSystem gasParticles;
	public AudioClip[] sounds;
	private AudioSource audio;

	void Start()
	{
		audio = GetComponent<AudioSource>();
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Total trigger does not need to play
		if(other.isTrigger) return;
		
		// While the particles are playing, further entries do nothing, so sounds don't stack. With
		// no particle system assigned, a sound plays on every entry.
		if(gasParticles != null && gasParticles.isPlaying) return;
		
		if(gasParticles != null)
		{
			gasParticles.Play();
		}

		// Random play sounds
		PlayRandomSound();
	}
	
	void OnTriggerExit(Collider other)
	{
		if(gasParticles != null)
		{
			gasParticles.Stop();
		}
	}

	void PlayRandomSound()
	{
		if(audio == null) return;

		audio.PlayOneShot(sounds[Random.Range(0, sounds.Length)]);
	}
}
