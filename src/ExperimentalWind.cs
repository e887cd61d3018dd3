using UnityEngine;

/// <summary>
/// Experimental wind.
/// This class drives the wind speed of a shader with smoothly changing random values.
/// </summary>
public class ExperimentalWind : MonoBehaviour
{
	public Material windShader;
	public Vector2 windDir; // This X and Y are related to the shader properties called "wind speed"

	private float timeSinceLastChange;

	private Vector2 lastWindSpeed;
	private Vector2 newWindSpeed;

	void Start()
	{
	}   

	void Update()
	{
		// The 0.5 factor makes each blend, and each new target, last two seconds.
		timeSinceLastChange += Time.deltaTime * 0.5f; // the smaller the slower the speed

		// Random Value Lerp - Smooth Change
		if (timeSinceLastChange > 1f) // > 1 becuz normally we tween a certain object from 0f to 1f
		{
			lastWindSpeed = newWindSpeed;
			
			// The two speed values are picked between 0.2 and windDir
			float windSpeedX = UnityEngine.Random.Range(0.2f, windDir.x);
			float windSpeedY = UnityEngine.Random.Range(0.2f, windDir.y);
			
			newWindSpeed = new Vector2(windSpeedX, windSpeedY);
			
			// Subtracting 1 rather than zeroing keeps the leftover fraction, so blends stay the
			// same length when frame times vary.
			timeSinceLastChange -= 1f;
		}
		
		// timeSinceLastChange is the blend fraction from 0 to 1; SmoothStep eases both ends so
		// there are no jumps. The first blend starts from zero.
		Vector2 smoothStep = SmoothStep(lastWindSpeed, newWindSpeed, timeSinceLastChange);

        windShader.SetVector("_WindSpeed", new Vector4(smoothStep.x, smoothStep.y, smoothStep.x, smoothStep.y));
	}

    private static Vector2 SmoothStep(Vector2 from, Vector2 to, float val)
    {
        float smoothStepX = Mathf.SmoothStep(from.x, to.x, val);
        float smoothStepY = Mathf.SmoothStep(from.y, to.y, val);

        return new Vector2(smoothStepX, smoothStepY);
    }
}
