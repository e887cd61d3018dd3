using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The language mode's manager (not Lanvano.ExplorationGame.GameManager): the player, the signs,
/// NPCs and bus stops around, the answer pad and the canvas-group fades that AnswerCheck uses.
/// </summary>
public class GameManager : SingletonMonoBehaviour<GameManager> {

	public Transform player;
	public int questionIndex;

	public List<Transform> tabeliChildren = new List<Transform>();
	public List<Transform> npcChildren = new List<Transform>();
	public List<Transform> busStopsChildren = new List<Transform>();

	public CanvasGroup myAnswerCanvasGroup;
	public Text playerAnswer;
	public GameObject answeredButtonObj;
	public GameObject summeryScreenAnswers;
	public GameObject changeLanguage;
	public List<Button> getAnswerButtonForSounds = new List<Button>();

	/// <summary>
	/// The element nearest the player; null for an empty array.
	/// </summary>
	public Transform GetClosestObject(Transform[] objs) {
		Transform closest = null;
		float closestDistance = Mathf.Infinity;

		foreach (Transform obj in objs) {
			float distance = Vector3.Distance(player.position, obj.position);
			if (distance < closestDistance) {
				closest = obj;
				closestDistance = distance;
			}
		}
		return closest;
	}

	public IEnumerator FadeInCanvasGroup(CanvasGroup canvasGroup, float seconds) {
		while (canvasGroup.alpha < 1f) {
			canvasGroup.alpha = Mathf.Min(1f, canvasGroup.alpha + Time.deltaTime / seconds);
			yield return null;
		}
	}

	public IEnumerator FadeOutCanvasGroup(CanvasGroup canvasGroup, float seconds) {
		while (canvasGroup.alpha > 0f) {
			canvasGroup.alpha = Mathf.Max(0f, canvasGroup.alpha - Time.deltaTime / seconds);
			yield return null;
		}
	}
}
