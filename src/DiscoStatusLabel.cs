/*
 * Flashes a multiplier status sprite. ChangeLabel swaps in the sprite by index, fades the Image in
 * over half a second, pulses its scale twice, and schedules a fade-out three seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiscoStatusLabel : MonoBehaviour {

    public Sprite[] multiplierStatuses;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ChangeLabel(int label)
    {
        gameObject.GetComponent<Image>().CrossFadeAlpha(1, 0.5f, false);
        gameObject.GetComponent<Image>().sprite = multiplierStatuses[label];
       
        // The pulse chain lasts 0.7 + 0.8 + 0.7 + 0.8 = 3 s, so the fade-out starts as the pulsing
        // ends; each call adds its own pending fade-out.
        Invoke("FadeOutLabel", 3f);
       
        GoTween smallTween = new GoTween(gameObject.transform, 0.7f, new GoTweenConfig().scale(new Vector3(0.7f, 0.7f, 0.7f), false));
        GoTween bigTween = new GoTween(gameObject.transform, 0.8f, new GoTweenConfig().scale(new Vector3(1.0f, 1.0f, 1.0f), false));
        GoTween smallTween2 = new GoTween(gameObject.transform, 0.7f, new GoTweenConfig().scale(new Vector3(0.7f, 0.7f, 0.7f), false));
        GoTween bigTween2 = new GoTween(gameObject.transform, 0.8f, new GoTweenConfig().scale(new Vector3(1.0f, 1.0f, 1.0f), false)); 


        GoTweenChain burstChainTween = new GoTweenChain();
        burstChainTween.append(smallTween);
        burstChainTween.append(bigTween);
        burstChainTween.append(smallTween2);
        burstChainTween.append(bigTween2);

        burstChainTween.play();
        
    }

    /// <summary>
    /// Hides the label at once, without waiting for the scheduled fade.
    /// </summary>
    public void HideLabel()
    {
        gameObject.GetComponent<Image>().CrossFadeAlpha(0, 0.5f, false);
    }

    private void FadeOutLabel()
    {
        gameObject.GetComponent<Image>().CrossFadeAlpha(0, 0.5f, false);
    }
}
