/*
 * Moves one spawned note from its lane's start point past its button and destroys it at the end.
 * Start runs after SpawnNote has filled the public fields, so it can use them to pick the lane
 * sprite, speed and travel distance, and to stretch the tail of long notes. Update places the note
 * by elapsed time and fades it in.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiscoMoveNote : MonoBehaviour {

	public TextMesh text3d;
	public TextMesh text3dShadow;
	public TextMesh text3dStroke;

	public Transform positionStart;
	public Transform positionEnd;
	public int position;
	public Sprite redNote;
	public Sprite yellowNote;
	public Sprite greenNote;
	public GameObject noteTail;
	public float duration;
	public int type;
	public int noteIndex = 4;

	public ParticleSystem tailBeamParticle;
	int tailParticleCoef = 20;

	DiscoGameController controller;

	Transform finalPos;
	float startTime;
	float journeyLength;
	Vector3 finalPosition;
	float time;
	float xOffset;
	bool isOnButton;
	float alpha;
	float speed;
	// Set when the note destroys itself at its end point rather than being cleared by the runway.
	public bool reachedEnd;
	
	// Use this for initialization
	void Start () 
	{
		text3d.GetComponent<MeshRenderer>().sortingOrder = 10;
		text3dShadow.GetComponent<MeshRenderer>().sortingOrder = 9;
		text3dShadow.text = text3d.text;
		text3dStroke.GetComponent<MeshRenderer>().sortingOrder = 9;
		text3dStroke.text = text3d.text;

		controller = DiscoGameController.Instance;

		if (controller.isHowToPlay)
		{
			speed = 5;
		}
		else
		{
			speed = controller.speedForMovingNotes;
		}

		alpha = 0;

		switch (position)
		{
			case 0:
				GetComponent<SpriteRenderer>().sprite = redNote;
				break;
			case 1:
				GetComponent<SpriteRenderer>().sprite = yellowNote;
				break;
			case 2:
				GetComponent<SpriteRenderer>().sprite = greenNote;
				break;
			default:
				GetComponent<SpriteRenderer>().sprite = yellowNote;
				break;
		}

		controller = DiscoGameController.Instance;
		transform.position = positionStart.position;
		float lengthToMove;
		if (controller.isHowToPlay)
		{
			lengthToMove = 10;
		}
		else
		{
			lengthToMove = 40;
		}
		// The end point lies 10 units (tutorial) or 40 units below the button, so the note keeps
		// travelling past it.
		finalPosition = positionEnd.position + new Vector3(xOffset, -lengthToMove, 0);
        startTime = Time.time;
	    journeyLength = Vector3.Distance(positionStart.position, finalPosition);
		
		if (type == 1)
		{
			tag = "NoteLongHead";
			// Stretches the tail's y scale to the note duration; the particle start speed is
			// duration times 20, so a 2-second note gives 40.
			noteTail.gameObject.transform.localScale = new Vector3(noteTail.gameObject.transform.localScale.x, this.duration, noteTail.gameObject.transform.localScale.z); 
			var particleTailEmmission = tailBeamParticle.emission;
			particleTailEmmission.enabled = false;
			tailBeamParticle.startSpeed = this.duration * tailParticleCoef;
		}
		else
		{
			Destroy(noteTail);
		}
	}
	
	// Update is called once per frame
	void Update () {


		// Position comes from elapsed time times speed over the journey length; with a 50-unit
		// journey at speed 25 the note arrives after 2 seconds.
		float distCovered = (Time.time - startTime) * speed;
		float fracJourney = distCovered / journeyLength;
		transform.position = Vector3.Lerp(positionStart.position, finalPosition, fracJourney);

		// Lerp clamps the fraction at 1, so the position equals the end point exactly once the
		// journey time has passed.
		if (transform.position == finalPosition)
		{
			reachedEnd = true;
			Destroy(gameObject);
		}
		
		time += Time.deltaTime;
		// Alpha grows by 0.01 per frame, so the note is opaque after 100 frames.
		alpha += 0.01f;
		
		GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, alpha);
		
		if(noteTail)
		{
			noteTail.gameObject.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, alpha);
		}
	}        
}
