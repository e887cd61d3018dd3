using UnityEngine;
using System.Collections;

/// <summary>
/// The sign's "answered" mark: when it appears it grows from nothing to answeredScale.
/// </summary>
public class VR_AnswerCheckScale : MonoBehaviour {

	public Vector3 answeredScale = Vector3.one;
	public float growTime = 0.3f;

	public void CheckScale() {
		StartCoroutine(Grow());
	}

	IEnumerator Grow() {
		for (float time = 0f; time < growTime; time += Time.deltaTime) {
			transform.localScale = answeredScale * (time / growTime);
			yield return null;
		}
		transform.localScale = answeredScale;
	}
}
