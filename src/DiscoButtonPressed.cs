using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A lane button and the judge of its lane's notes. A press hits the nearest note within
/// hitDistance of the button, rated 3 (perfect) down to 0 by that distance; a long note is then held
/// until its duration has passed for a bonus. A note that falls more than hitDistance past the button
/// is missed. Judged notes are removed. In the tutorial a hit moves the stage on and a missed note
/// comes again.
/// </summary>
public class DiscoButtonPressed : MonoBehaviour {

	public float hitDistance = 2f;
	public int holdPointsPerSecond = 2;

	DiscoGameController controller;

	DiscoMoveNote heldNote;
	int heldPosition;
	float heldDuration;
	float holdTime;
	bool isHolding;

	void Start () {
		controller = DiscoGameController.Instance;
	}

	void Update () {
		if (isHolding)
		{
			holdTime += Time.deltaTime;
			if (holdTime >= heldDuration)
			{
				EndHold(true);
			}
		}

		foreach (DiscoMoveNote note in Notes(true))
		{
			Vector3 laneDirection = (transform.position - note.positionStart.position).normalized;
			if (Vector3.Dot(note.transform.position - transform.position, laneDirection) > hitDistance)
			{
				Missed(note);
			}
		}
	}

	public void BtnPressed () {
		if (Time.timeScale == 0)
			return;
		BtnReleased();

		DiscoMoveNote nearest = null;
		float nearestDistance = hitDistance;
		foreach (DiscoMoveNote note in Notes(true))
		{
			float distance = Vector3.Distance(note.transform.position, transform.position);
			if (distance <= nearestDistance)
			{
				nearest = note;
				nearestDistance = distance;
			}
		}
		if (!nearest)
			return;

		// hitDistance is split in four bands: 3 on the button, 0 at the edge.
		int progress = 3 - Mathf.Min(3, (int)(nearestDistance / hitDistance * 4));
		controller.AddScore(progress + 1, 1);
		controller.ComboIncrease(1);
		controller.AddProgressLabel(progress, transform);

		if (nearest.text3d.text != string.Empty)
		{
			CollectLetter();
		}

		if (nearest.type == 1)
		{
			heldNote = nearest;
			heldNote.tag = "NoteLong";
			heldPosition = nearest.position;
			heldDuration = nearest.duration;
			holdTime = 0;
			isHolding = true;
		}
		else
		{
			Remove(nearest);
			if (controller.isHowToPlay)
				NextTutorialStage();
		}
	}

	public void BtnReleased () {
		if (isHolding)
		{
			EndHold(holdTime >= heldDuration);
		}
	}

	void EndHold (bool isComplete) {
		isHolding = false;
		if (heldNote)
			Remove(heldNote);
		else if (!heldNote.reachedEnd)
			return;

		if (isComplete)
		{
			controller.AddScore(Mathf.RoundToInt(heldDuration * holdPointsPerSecond), 0);
			if (controller.isHowToPlay)
				NextTutorialStage();
		}
		else if (controller.isHowToPlay)
		{
			controller.runway.SpawnNote(heldPosition, 1, heldDuration, string.Empty, 0);
		}
	}

	void Missed (DiscoMoveNote note) {
		if (controller.isHowToPlay)
		{
			controller.runway.SpawnNote(note.position, note.type, note.duration, string.Empty, 0);
		}
		else
		{
			controller.NoteMissed();
			controller.ComboFailed();
		}
		Remove(note);
	}

	/// <summary>
	/// The letter on a hit note is the next one of the word: it shows in the word and pops up; the
	/// last one completes the word and doubles the multiplier.
	/// </summary>
	void CollectLetter () {
		if (controller.letterCount >= controller.wordToDisplay.Length)
			return;

		Text letter = controller.wordText[controller.letterCount];
		letter.color = new Color(letter.color.r, letter.color.g, letter.color.b, 1f);
		Image holder = controller.wordHolder.GetComponent<Image>();
		holder.color = new Color(holder.color.r, holder.color.g, holder.color.b, 1f);
		controller.shouldShowWords = true;

		controller.letterToAnimate.GetComponent<Text>().text = letter.text;
		controller.letterToAnimate.SetActive(false);
		controller.letterToAnimate.SetActive(true);

		controller.letterCount++;
		if (controller.letterCount == controller.wordToDisplay.Length)
		{
			controller.isWordColected = true;
			controller.isWordColecionFinnished = true;
			controller.DoubleMultiplier();
		}
	}

	/// <summary>
	/// A stage with several notes moves on when the last of them is hit.
	/// </summary>
	void NextTutorialStage () {
		controller.howToPlay.tutorialStage++;
		if (Notes(false).Count == 0)
			controller.TutorialNextStage();
	}

	void Remove (DiscoMoveNote note) {
		note.tag = "Untagged";
		Destroy(note.gameObject);
	}

	/// <summary>
	/// The notes on the runway still to be judged: this lane's only, or every lane's with the held
	/// long notes too.
	/// </summary>
	List<DiscoMoveNote> Notes (bool ownLane) {
		List<DiscoMoveNote> notes = new List<DiscoMoveNote>();
		foreach (Transform child in controller.runway.canvas.transform)
		{
			DiscoMoveNote note = child.GetComponent<DiscoMoveNote>();
			if (!note || !(child.tag == "Note" || child.tag == "NoteLongHead" || (!ownLane && child.tag == "NoteLong")))
				continue;
			if (!ownLane || note.positionEnd == transform)
				notes.Add(note);
		}
		return notes;
	}
}
