using UnityEngine;
using System.Collections;

/// <summary>
/// Shakes the camera sideways for a set time and returns it to where it started.
/// </summary>
public class DiscoShakeGamePlayCamera : MonoBehaviour {

	public float duration;
	float magnitude;
	Vector3 originalCamPos;
	bool isShaking;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void PlayShake (float shakeDuration, float shakeMagnitude)
	{
		duration = shakeDuration;
		magnitude = shakeMagnitude;

		// Restarting stops a running shake first and puts the camera back, which would otherwise
		// record a shaken position as the original.
		StopAllCoroutines();
		if (isShaking)
			transform.localPosition = originalCamPos;
		StartCoroutine("Shake");
	}

	IEnumerator Shake() {

		float elapsed = 0.0f;

		originalCamPos = transform.localPosition;
		isShaking = true;
		
		while (elapsed < duration) {
			
			elapsed += Time.deltaTime;          
			
			float percentComplete = elapsed / duration;         
			// Full strength for the first 75% of the shake, then falling linearly to zero; at
			// 87.5% the damper is 0.5.
			float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
			
			// map value to [-1, 1]
			float x = UnityEngine.Random.value * 2.0f - 1.0f;
			float y = UnityEngine.Random.value * 2.0f - 1.0f;
			x *= magnitude * damper;
			y *= magnitude * damper;
			
			// Only X is shaken; the random Y is computed but not used.
			transform.localPosition = new Vector3(x + originalCamPos.x, originalCamPos.y, originalCamPos.z);
			
			yield return null;
		}
		
		transform.localPosition = originalCamPos;
		isShaking = false;
		
	}
}
