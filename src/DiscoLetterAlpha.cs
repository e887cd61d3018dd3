/*
 * Fades a letter's text out at 0.015 alpha per frame once the controller reports the word
 * collection finished, taking about 67 frames from opaque to clear.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiscoLetterAlpha : MonoBehaviour {

	float alpha;
	bool shouldDecreeseAlpha;
	public DiscoGameController controller;

	// Use this for initialization
	void Start () 
	{
	}

	void OnEnable ()
	{
		alpha = 1;
	}

	void OnDisable ()
	{
		gameObject.GetComponent<Text>().color = new Color(255, 255, 255, 0);
	}

	// Update is called once per frame
	void Update () 
	{
		if (alpha > 0f && controller.isWordColecionFinnished)
			alpha -= 0.015f;

		gameObject.GetComponent<Text>().color = new Color(255, 255, 255, alpha);

	}
}
