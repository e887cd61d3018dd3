/*
 * Drives a login form: the button handler checks both validation fields, sends their text to the
 * backend client, then either clears popups and moves the login scene state machine to its finish
 * state, or shows the server's error in a popup.
 */
using System.Security.Cryptography;
using Lanvano.Backend.Client;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LoginManager : MonoBehaviour
{
    public ValidationField username;
    public ValidationField password;

    private EndLevelCameraTransition endTransition;
	
	private void Start()
	{
        // If the scene has no EndLevelCameraTransition, this stays null and a successful login
        // only clears popups.
        endTransition = FindObjectOfType<EndLevelCameraTransition>();
	}

	public void OnLoginButtonPressed()
	{
        // If either field fails validation, the handler returns without sending a request.
        if (!username.IsValid() || !password.IsValid())
        {
            return;
        }
        
        LoginUserRequest request = new LoginUserRequest { Username = username.StrText, Password = password.StrText };
        // The success result is discarded, and only the error's message reaches the popup.
        ClientApi.LoginUser(request, result => OnLoginSuccessful(), error => OnLoginFailed(error.Message));
	}

	public void ForgotPassword()
	{
		
	}

    private void OnLoginSuccessful()
    {
        PopupManager.Instance.ClearPopups();

        if (endTransition == null)
        {
            return;
        }

        LoginSceneStateMachine.Instance.ChangeState(LoginSceneStateMachine.LoginState.FinishLogin);
    }

    private void OnLoginFailed(string error)
    {
        PopupManager.Instance.MessagePopup(error, null);
    }

    private void TestOnMessageOK()
    {
        PopupManager.Instance.ClearPopups();

        if (endTransition == null)
        {
            return;
        }

        LoginSceneStateMachine.Instance.ChangeState(LoginSceneStateMachine.LoginState.FinishLogin);
    }
}
