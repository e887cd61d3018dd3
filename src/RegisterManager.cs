/*
 * Checks the registration form and, if it passes, sends a RegisterUserRequest through ClientApi.
 * On success the details go to CharacterCreateManager; on failure the returned message is shown in
 * a popup.
 */
using Lanvano.Backend.Client;
using UnityEngine;

using UnityEngine.UI;

public class RegisterManager : MonoBehaviour 
{
	public ValidationField username;
	public Text age;
	public ValidationField password;
	public ValidationField confirmPassword;
	
	
	
	public void FinishRegistration()
	{
		// The non-short-circuit & calls IsValid on all three fields, even after one fails.
		bool valid = username.IsValid() & password.IsValid() & confirmPassword.IsValid();

		// A password mismatch and a non-numeric age each show their own popup, so both can appear
		// in one attempt.
		if(password.StrText != confirmPassword.StrText)
		{
			valid = false;
			PopupManager.Instance.MessagePopup("Passwords do not match!", null);		
		}

		int ageValue;
		if(!int.TryParse(age.text, out ageValue))
		{
			valid = false;
			PopupManager.Instance.MessagePopup("Age must be a number!", null);
		}
		
		if (valid)
			ClientApi.RegisterUser(new RegisterUserRequest { Username = username.StrText, Password = password.StrText, Age = ageValue },
			                       result => OnRegisterSuccess(), error => OnRegisterError(error.Message));
	}
	
	private void OnRegisterSuccess()
	{
		CharacterCreateManager.Instance.SetRegistrationDetails(
		                                 username.StrText,
		                                 int.Parse(age.text),
		                                 password.StrText);
	}
	
	private void OnRegisterError(string error)
	{
		PopupManager.Instance.MessagePopup(error, null);
	}
	
	private void TestOnMessageOK()
	{
		CharacterCreateManager.Instance.SetRegistrationDetails(
			username.StrText,
			int.Parse(age.text),
		    password.StrText);
	}
}
