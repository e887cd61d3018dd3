using UnityEngine;

/// <summary>
/// The login scene's flow. A change of state hides the panels, sends the camera on its way and shows the
/// new state's panel when the camera reports its arrival; the two finish states start the camera's end
/// transition. Requests made while the camera is moving are ignored.
/// </summary>
public class LoginSceneStateMachine : MonoBehaviour
{
    public enum LoginState
    {
        LoginDialog,
        Login,
        CustomizeCharacter,
        Register,
        TapToLogin,
        FinishRegister,
        FinishLogin
    }

    private static LoginSceneStateMachine instance = null;

    public LoginSceneCamera sceneCamera;
    public LoginState initialState = LoginState.LoginDialog;
    /// <summary>
    /// One panel per state, in the order of LoginState; an entry may be left empty.
    /// </summary>
    public GameObject[] statePanels;

    /// <summary>
    /// The camera too starts out at the login dialog.
    /// </summary>
    private LoginState currentState = LoginState.LoginDialog;

    public static LoginSceneStateMachine Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType<LoginSceneStateMachine>();
            }
            return instance;
        }
    }

    void Start()
    {
        sceneCamera.OnTransitionComplete.AddListener(OnTransitionComplete);
        ShowPanel(currentState);
        ChangeState(initialState);
    }

    public void ChangeState(LoginState state)
    {
        if (state == currentState || sceneCamera.InTransition)
        {
            return;
        }

        LoginState previousState = currentState;
        currentState = state;
        ShowPanel(null);

        sceneCamera.TransitionToState(previousState, state);

        if (state == LoginState.FinishLogin || state == LoginState.FinishRegister)
        {
            sceneCamera.StartEndTransition();
        }
    }

    private void OnTransitionComplete(LoginState state)
    {
        if (state == currentState)
        {
            ShowPanel(state);
        }
    }

    private void ShowPanel(LoginState? state)
    {
        for (int i = 0; i < statePanels.Length; i++)
        {
            if (statePanels[i] != null)
            {
                statePanels[i].SetActive(state.HasValue && i == (int)state.Value);
            }
        }
    }
}
