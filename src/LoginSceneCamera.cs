/*
 * Moves the login-scene camera between freely following the ship and fixed views of the character
 * being created. TransitionToState is the entry point: it records the destination state, and most
 * routes raise OnTransitionComplete with it. That happens at once, when Return hands control back
 * to the follow script, or when the move tween ends. The gender toggles slide the camera along a
 * spline with one reusable tween.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(EndLevelCameraTransition))]
public class LoginSceneCamera : MonoBehaviour
{
    [Serializable]
    public class LoginCameraTransitionEvent : UnityEngine.Events.UnityEvent<LoginSceneStateMachine.LoginState> { }

    public SmoothFollowTarget cameraFollowScript;
    public Transform ship;
    public LoginCameraTransitionEvent OnTransitionComplete;

    public bool InTransition
    {
        get { return isInTransition; }
    }

    private EndLevelCameraTransition endTransition;

    /// <summary>
    /// 0 selects the male end of the spline (the first node), and 1 selects the female end (the
    /// last node).
    /// </summary>
    private int currentIndex = 0;

    private Vector3 startPosition;
    private Quaternion startRotation;
    private Quaternion targetRotation = Quaternion.Euler(0f, 0f, 0f);

    private GoSpline pathSpline;
    private GoTween tween;

    private LoginSceneStateMachine.LoginState dstState;
    private bool isInTransition;

    void Start()
    {
        startPosition = transform.localPosition;
        startRotation = transform.localRotation;

        endTransition = GetComponent<EndLevelCameraTransition>();

        pathSpline = new GoSpline("LoginCameraChangeGenderNew");
        GoTweenConfig config = new GoTweenConfig();
        PositionPathTweenProperty prop = new PositionPathTweenProperty(pathSpline);
        config = config.addTweenProperty(prop);
        config = config.setEaseType(GoEaseType.SineInOut);

        // create the tween
        tween = new GoTween(transform, 1.0f, config);

        // make the tween reusable meaning it can be restarted.
        tween.autoRemoveOnComplete = false;

        tween.tag = "CameraChangeGender";
        // The tween is paused and registered up front; ChangeTarget rewinds it only while it is
        // still paused.
        tween.pause();
        Go.addTween(tween);
    }

    public void StartEndTransition()
    {
        cameraFollowScript.enabled = false;
        isInTransition = true;
        endTransition.StartTransition();
    }

    public void GoToCharacter()
    {
        // The camera is parented to the ship just below, so the spline node acts as a position
        // relative to the ship.
        Vector3 targetPosition = (currentIndex == 0)? (pathSpline.nodes[0]) : (pathSpline.nodes[pathSpline.nodes.Count - 1]);

        cameraFollowScript.enabled = false;
        transform.SetParent(ship);
        TransitionTo(targetPosition, targetRotation);
    }

    public void Return()
    {

		// Mirrors the follow offset to match the chosen character: index 0 keeps x at zero or
		// above, and index 1 keeps it at zero or below. For example, x = -3 with index 0 becomes
		// 3.
		if (
			 ((currentIndex == 0) && (cameraFollowScript.positionOffset.x < 0.0f ))
			||
			((currentIndex == 1) && (cameraFollowScript.positionOffset.x > 0f))
		   )
		{
			cameraFollowScript.positionOffset.x *= -1;
		}

        // Return moves nothing itself. Once the camera is unparented, the re-enabled follow script
        // eases it back, and completion is reported at once.
        transform.SetParent(null);
        cameraFollowScript.enabled = true;

        OnTransitionComplete.Invoke(dstState);

        isInTransition = false;
    }

    public void GoToRegister()
    {
        Return();
    }

    public void MaleToggle(bool isOn)
    {
        // A toggle being switched off is ignored, so only the one switched on changes the
        // selection.
        if (isOn == false)
            return;

		CharacterCreateManager.Instance.SetRace(RACE.Human);
		CharacterCreateManager.Instance.SetGender(GENDER.male);

        ChangeTarget(0);
    }

    public void FemaleToggle(bool isOn)
    {
        if (isOn == false)
            return;

		CharacterCreateManager.Instance.SetRace(RACE.Human);
		CharacterCreateManager.Instance.SetGender(GENDER.female);

        ChangeTarget(1);
    }

    public void TransitionToState(LoginSceneStateMachine.LoginState currentState, LoginSceneStateMachine.LoginState targetState)
    {
        // A repeated request for the state already being aimed at is dropped.
        if (dstState == targetState)
            return;

        dstState = targetState;

        switch (currentState)
        {
            case LoginSceneStateMachine.LoginState.LoginDialog:

                break;

            case LoginSceneStateMachine.LoginState.Login:

                break;

            case LoginSceneStateMachine.LoginState.CustomizeCharacter:

                // Leaving character customisation stops the spline tween and takes it out of Go;
                // ChangeTarget adds it back.
                tween.pause();
                Go.removeTween(tween);

                break;

            case LoginSceneStateMachine.LoginState.Register:

                break;

            case LoginSceneStateMachine.LoginState.TapToLogin:

                break;

            case LoginSceneStateMachine.LoginState.FinishRegister:

                break;

            case LoginSceneStateMachine.LoginState.FinishLogin:

                break;

            default:

                break;
        }

        switch (targetState)
        {
            case LoginSceneStateMachine.LoginState.LoginDialog:

                // Coming back from customisation must also undo the ship parenting, which Return
                // does.
                if (currentState == LoginSceneStateMachine.LoginState.CustomizeCharacter)
                {
                    Return();   
                }
                else
                {
                    OnTransitionComplete.Invoke(targetState);
                }

                break;

            case LoginSceneStateMachine.LoginState.Login:

                OnTransitionComplete.Invoke(targetState);

                break;

            case LoginSceneStateMachine.LoginState.CustomizeCharacter:

                GoToCharacter();

                break;

            case LoginSceneStateMachine.LoginState.Register:

                GoToRegister();

                break;

            case LoginSceneStateMachine.LoginState.TapToLogin:

                OnTransitionComplete.Invoke(targetState);

                break;

            // FinishRegister, FinishLogin and any other value raise no OnTransitionComplete here.
            case LoginSceneStateMachine.LoginState.FinishRegister:

                break;

            case LoginSceneStateMachine.LoginState.FinishLogin:

                break;

            default:

                break;
        }
    }

    private void TransitionTo(Vector3 position, Quaternion rotation)
    {
        GoTweenConfig config = new GoTweenConfig();
        
        config = config.localPosition(position, false);
        config = config.setEaseType(GoEaseType.QuadInOut);

        config = config.localRotation(rotation, false);

        config = config.onBegin(x => 
        {
            isInTransition = true;
        });

        config = config.onComplete(x =>
        {
            OnTransitionComplete.Invoke(dstState);
            isInTransition = false;
        });

        Go.to(transform, 1.0f, config);
    }

    private void ChangeTarget(int index)
    {
        if (currentIndex == index)
            return;

        currentIndex = index;

        Go.removeTween(tween);

        // Sets the direction so that playing heads to the chosen end: index 0 runs reversed toward
        // the first node, and index 1 runs forward toward the last.
        if ((index == 0 && tween.isReversed == false) || (index == 1 && tween.isReversed == true))
        {
            tween.reverse();
        }

        if (tween.state == GoTweenState.Paused)
        {
            tween.rewind(true);
        }
        
        Go.addTween(tween);
        tween.play();
    }

    void OnDestroy()
    {
        // Because autoRemoveOnComplete is off, Go keeps the tween, so it is removed and destroyed
        // here.
        Go.removeTween(tween);
        tween.destroy();
    }
}
