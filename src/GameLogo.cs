using UnityEngine;

/// <summary>
/// The splash logo. Its controller plays an intro, then the looping loading part until "finish_loading", then the
/// finishing part, and rests in the finished state. The logo reports reaching the loop and the finished state
/// through its two flags, which ScreenFader reads; with sound on, the logo's sound plays as the loop starts.
/// </summary>
[RequireComponent(typeof(Animator))]
public class GameLogo : MonoBehaviour
{
    public AudioSource logoSound;
    public string loadingLoopState = "loading";
    public string finishedState = "finished";

    [HideInInspector]
    public bool startedLoadingLoop;
    [HideInInspector]
    public bool finishedLoadingAnimation;

    private bool withSound;
    private bool loopReached;
    private Animator animator;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void SetWithSound(bool withSound)
    {
        this.withSound = withSound;
    }

    void Update()
    {
        AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);

        // Reported once: ScreenFader clears startedLoadingLoop when it has answered it.
        if (!loopReached && state.IsName(loadingLoopState))
        {
            loopReached = true;
            startedLoadingLoop = true;

            if (withSound && logoSound != null)
            {
                logoSound.Play();
            }
        }

        if (state.IsName(finishedState))
        {
            finishedLoadingAnimation = true;
        }
    }
}
