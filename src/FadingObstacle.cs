using UnityEngine;

/// <summary>
/// Fades the renderers of an obstacle while a viewer is near it, and brings them back when the
/// viewer has left. UpdateFadingObstacle returns false once the obstacle is opaque again with
/// no viewer near, so the caller can stop tracking it.
/// </summary>
public class FadingObstacle : MonoBehaviour
{
	public float fadeDistance = 2f;
	[Range(0f, 1f)]
	public float fadedAlpha = 0.3f;
	public float fadeSpeed = 2f;

	private Renderer[] renderers;
	private Color[] originalColors;
	private float alpha = 1f;

	void Awake()
	{
		renderers = GetComponentsInChildren<Renderer>();
		originalColors = new Color[renderers.Length];
		for (int i = 0; i < renderers.Length; i++)
		{
			originalColors[i] = renderers[i].material.color;
		}
	}

	public bool UpdateFadingObstacle(Vector3 viewerPosition)
	{
		float distance = DistanceTo(viewerPosition);
		// Fully faded next to the viewer, opaque again at fadeDistance and beyond.
		float targetAlpha = Mathf.Lerp(fadedAlpha, 1f, distance / fadeDistance);
		alpha = Mathf.MoveTowards(alpha, targetAlpha, fadeSpeed * Time.deltaTime);

		for (int i = 0; i < renderers.Length; i++)
		{
			Color color = originalColors[i];
			color.a *= alpha;
			renderers[i].material.color = color;
		}

		return distance < fadeDistance || alpha < 1f;
	}

	private float DistanceTo(Vector3 point)
	{
		if (renderers.Length == 0)
		{
			return Vector3.Distance(transform.position, point);
		}

		Bounds bounds = renderers[0].bounds;
		for (int i = 1; i < renderers.Length; i++)
		{
			bounds.Encapsulate(renderers[i].bounds);
		}
		return Mathf.Sqrt(bounds.SqrDistance(point));
	}
}
