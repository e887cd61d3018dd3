/*
 * Spawns notes down three lanes in step with the playing song, reading note times from the
 * DiscoSongNotesDatabase singleton. InitializeTheGame resets the controller's score state,
 * computes how long a note needs to reach the buttons, loads the song's notes and picks a word
 * whose letters ride on notes. It must run before anything spawns, since FixedUpdate returns while
 * the database is unset. Each physics step compares the shifted audio time with the next note's
 * time and spawns the note through SpawnNote, which the tutorial also calls directly.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;
using System.Collections.Generic;

public class DiscoRunway : MonoBehaviour {

	Color[] colors;
	public float sensitivity = 100;
	public float loudness = 0;
	public int samplerate = 11024;
	public float frequency = 0;

	public DiscoGameController controller;
	public Text audioDurationDisplayText;

	float[] freqData;
	float fMax;
    
	public AudioSource audioSource;
    
	float audioLenght;
	public Transform positionOne;
	public Transform positionTwo;
	public Transform positionTree;
	
	public Transform redButton;
	public Transform greenButton;
	public Transform yellowButton;
    
	public DiscoMoveNote note;
	public GameObject canvas;
	
	string levelDiff;
	int songIndex;
	int starsReached;
	string keyForSong;

	DiscoSongNotesDatabase noteDatabase;

	int noteIndexAtList;

	string letterToDisplay;
	string newWordToDisplay;

	List<string> wordsList;
	

	// Use this for initialization
	void Start () 
	{
		controller = DiscoGameController.Instance;

		audioLenght = audioSource.clip.length;

		controller.audioDuration = audioLenght;
    }

	public void InitializeTheGame ()
	{
		if (controller.isHowToPlay)
			return;

		controller.score = 0;
		controller.combo = 0;
		controller.hits = 0;
		controller.miss = 0;
		controller.multiplier = 1;
		controller.perfectPercent = 0;
		controller.albetixFemaleDanceAnimator.speed = 1;

		controller.perfectHitsCount = 0;
		controller.scoreText.text = controller.score.ToString();
		controller.comboText.text = controller.combo.ToString();
		controller.multiplierText.text = "x" + controller.multiplier.ToString();

		float distance = Vector3.Distance(positionOne.position, redButton.position);

		// Travel time is the distance from the red spawn point to its button divided by the note
		// speed; for example, 30 units at speed 10 gives about 3 seconds.
		float timeStart = distance/(controller.speedForMovingNotes + Time.deltaTime);
		
		controller.timeOffsetForStartNotes = timeStart;
		noteIndexAtList = 0;
		
		if (!noteDatabase)
			noteDatabase = SingletonMonoBehaviour<DiscoSongNotesDatabase>.Instance;
		
		// The database key joins difficulty and song index, so Easy and 2 give Easy2.
		noteDatabase.Load (controller.levelDiff + controller.songIndex);

		controller.allNotesCount = noteDatabase.notesList.Count;
		
		controller.StartTheGame();
		
		controller.letterCount = 0;
		wordsList = new List<string>();
		wordsList.Add("DANCE");
		wordsList.Add("PARTY");
		wordsList.Add("DISCO");
		wordsList.Add("MUSIC");

		int randomIndex = UnityEngine.Random.Range(0, wordsList.Count);
		newWordToDisplay = wordsList[randomIndex];
		controller.wordToDisplay = newWordToDisplay;

		// Letters start at 30% of the song, rounded to 0.1 seconds: a 120-second song gives 36.0.
		controller.timeToAddLetter = Math.Round(controller.audioDuration * 0.3, 1);
		controller.SetupWord (newWordToDisplay);	

		controller.ProjectorState(true);
	}
	
	void FixedUpdate () 
	{
		if (controller.isHowToPlay || noteDatabase == null)
			return;

		if (noteIndexAtList >= noteDatabase.notesList.Count)
			return;

		// Shifting by the travel time spawns each note early enough to reach its button on time,
		// and rounding to 0.1 lets the value equal a note time written with one decimal.
		double timeOfAudioLevel = Math.Round(audioSource.time + controller.timeOffsetForStartNotes - 0.39f, 1);
		
		audioDurationDisplayText.text = Math.Round(timeOfAudioLevel - controller.timeOffsetForStartNotes, 1).ToString();

		double noteTime = Double.Parse( noteDatabase.notesList[noteIndexAtList]["time"]);

		if (timeOfAudioLevel == noteTime)
		{
			if (noteIndexAtList < noteDatabase.notesList.Count)
			{
                
				// Runways are numbered from 1 in the data and turned into lane indices 0 to 2.
				int locationIndex = Int32.Parse( noteDatabase.notesList[noteIndexAtList]["runway"]) - 1;

				int noteType = Int32.Parse( noteDatabase.notesList[noteIndexAtList]["type"]);
				float noteDuration = float.Parse( noteDatabase.notesList[noteIndexAtList]["duration"]);
				int currentNoteIndex = Int32.Parse( noteDatabase.notesList[noteIndexAtList]["noteIndex"]);

				if (timeOfAudioLevel >= controller.timeToAddLetter)
				{
					if (controller.letterCount <= newWordToDisplay.Length - 1)
					{
						letterToDisplay = newWordToDisplay.Substring (controller.letterCount, 1);

						// Once a letter is due it rides on this note, and the next letter becomes
						// due 10 seconds later.
						controller.timeToAddLetter = controller.timeToAddLetter + 10;
					}
				}
				else
				{
					letterToDisplay = string.Empty;
				}

				SpawnNote (locationIndex, noteType, noteDuration, letterToDisplay, currentNoteIndex);

			}

			noteIndexAtList ++;
		}
		else if (timeOfAudioLevel > noteTime)
		{
			for (int i = 0; i < noteDatabase.notesList.Count; i++)
			{
				double time = Double.Parse (noteDatabase.notesList[i]["time"]);

				if (time >= timeOfAudioLevel)
				{
					noteIndexAtList = i;
					noteTime = time;
					break;
				}
			}
		}

	}
	
	public void SpawnNote (int position, int type, float duration, string letter, int currentNoteIndex) {
		
		var newNote = Instantiate(note);
		newNote.text3d.text = letter;
		newNote.noteIndex = currentNoteIndex;
		newNote.transform.parent = canvas.transform;
		// Each lane pairs a spawn point with its button: 0 is red, 1 is yellow and 2 is green.
		switch (position)
		{
		case 0:
			newNote.positionStart = positionOne;
			newNote.positionEnd = redButton;
			newNote.position = 0;
			newNote.duration = duration;
			newNote.type = type; 
			break;
		case 1:
			newNote.positionStart = positionTwo;
			newNote.positionEnd = yellowButton;
			newNote.position = 1;
			newNote.duration = duration;
			newNote.type = type;
			break;
		case 2:
			newNote.positionStart = positionTree;
			newNote.positionEnd = greenButton;
			newNote.position = 2;
			newNote.duration = duration;
			newNote.type = type;
			break;
		default:
			break;
		}
	}

	public void Pause () {
		this.audioSource.Pause();
	}

	public void Resume () {
		this.audioSource.Play();
	}

	public void Exit () {

		audioSource.Stop();
		StopAllCoroutines();
	}

	public void DestroyNotes ()
	{
		// Only children tagged as notes or long-note parts are removed, so other canvas children
		// stay in place.
		foreach (Transform child in canvas.transform) 
        	if (child.tag == "Note" || child.tag == "NoteLong" || child.tag == "NoteLongHead")
				Destroy (child.gameObject);

	}
    
}
