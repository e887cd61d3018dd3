/*
 * Mutes or unmutes all game audio through the global listener volume and remembers the choice per
 * scene, keyed by the active scene's name. OnEnable restores the saved state, which defaults to
 * on. OnToggle flips it, updates the button sprite and saves at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DiscoSoundToggle : MonoBehaviour {

    private bool isAudioOn;
    public Sprite imageOn;
    public Sprite imageOff;
    public Image songButtonImage;

	// Use this for initialization
	void Start () {


	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        isAudioOn = (PlayerPrefsProxy.GetBool(string.Format("{0}", SceneManager.GetActiveScene().name), true));

        if (isAudioOn)
        {
            AudioListener.volume = 1;
            songButtonImage.sprite = imageOn;
        }
        else
        {
            AudioListener.volume = 0;
            songButtonImage.sprite = imageOff;
        }
    }
    
    public void OnToggle()
    {
        isAudioOn = !isAudioOn;
        if (isAudioOn)
        {
            AudioListener.volume = 1;
            songButtonImage.sprite = imageOn;
            PlayerPrefsProxy.SetBool(string.Format("{0}", SceneManager.GetActiveScene().name), true);
            // Saving right away writes the choice to storage even if the app is not closed
            // cleanly.
            PlayerPrefs.Save();
        }
        else
        {
            AudioListener.volume = 0;
            songButtonImage.sprite = imageOff;
            PlayerPrefsProxy.SetBool(string.Format("{0}", SceneManager.GetActiveScene().name), false);
            PlayerPrefs.Save();
        }

    }
}
