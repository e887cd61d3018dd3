/*
 * At start, keeps one of the two dancer models at random, hands its Animator to the game
 * controller and its transform to the in-game camera, and destroys the other model.
 */
using UnityEngine;

public class DiscoAlbetixGenderPick : MonoBehaviour {

    public GameObject albetixFemale;
    public GameObject albetixMale;
    public DiscoInGameCamera inGameCamera;

    private DiscoGameController controller;

	// Use this for initialization
	void Start () {

        controller = SingletonMonoBehaviour<DiscoGameController>.Instance;
        // The integer Range excludes 100, so it yields 1 to 99: the 50 odd values keep the male
        // model and the 49 even ones keep the female.
        if(UnityEngine.Random.Range(1, 100) % 2 == 1)
        {
            controller.albetixFemaleDanceAnimator = albetixMale.GetComponent<Animator>();
            inGameCamera.target = albetixMale.transform;
            Destroy(albetixFemale);
        }
        else
        {
            controller.albetixFemaleDanceAnimator = albetixFemale.GetComponent<Animator>();
            inGameCamera.target = albetixFemale.transform;
            Destroy(albetixMale);
        }
	}
}
