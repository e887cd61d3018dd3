using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

#pragma warning disable 618

/// <summary>
/// Plays the logo animation while sceneToLoad loads in the background. The scene is activated only
/// after the logo reports its finishing animation is done.
/// </summary>
public class ScreenFader : MonoBehaviour {

	public Image fadeScreen;
    public AudioSource logoAudioSource;
    public Animator gameLogoAnimator;
    public GameLogo gameLogo;
    AsyncOperation asyncLoad;

	//If you want to load some other scene th fadeout
	//the loadSceneAtStart flag needs to be true
	//then make sceneToLoad equal to the name of the scene you want to load
    public bool startWithSound;
	public bool loadSceneAtStart;
	public string sceneToLoad;

    //Adjust these values in the inspector to determine how long it takes for the
    //screen to fade when loading a new scene, or a menu screen shows up
    public float fadeOutSpeed = 1.5f;
	public float fadeInSpeed = 1.5f;
	

	void Start(){
		if (loadSceneAtStart == true && sceneToLoad != null) {
            gameLogo.SetWithSound(startWithSound);
            StartLogoAnimation(); 
			StartCoroutine("LoadScene");
		}
    }

    void StartLogoAnimation()
    {
        gameLogoAnimator.SetTrigger("start_loading");
    }

    void FinishLogoAnimation()
    {
        gameLogoAnimator.SetTrigger("finish_loading");
    }
	
	IEnumerator LoadScene() {
        asyncLoad = Application.LoadLevelAsync(sceneToLoad);

        if(asyncLoad != null)
            asyncLoad.allowSceneActivation = false;

        yield return asyncLoad;
	}


    void  Update(){
	    if (asyncLoad != null) {

		    // While activation is held, Unity stops reported progress at 0.9, so 0.9 means loading
		    // is complete.
		    if (asyncLoad.progress >= 0.9f) {
                if (gameLogo.startedLoadingLoop)
                {
                    FinishLogoAnimation();
                    // Clearing the flag makes the finish trigger fire only once.
                    gameLogo.startedLoadingLoop = false;
                }
            }	

		    if(gameLogo.finishedLoadingAnimation){
			    asyncLoad.allowSceneActivation = true; 
		    }

	    }	    
	}
}
