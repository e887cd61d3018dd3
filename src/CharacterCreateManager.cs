using UnityEngine;

/// <summary>
/// Collects the new account and its avatar: the registration details, then race and gender as the
/// player picks them. The details arriving open the character customisation.
/// </summary>
public class CharacterCreateManager : MonoBehaviour
{
    private static CharacterCreateManager instance = null;

    public string username;
    public int age;
    public string password;
    public RACE race = RACE.Human;
    public GENDER gender = GENDER.male;

    public static CharacterCreateManager Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType<CharacterCreateManager>();
            }
            return instance;
        }
    }

    public void SetRegistrationDetails(string username, int age, string password)
    {
        this.username = username;
        this.age = age;
        this.password = password;

        if (LoginSceneStateMachine.Instance != null)
        {
            LoginSceneStateMachine.Instance.ChangeState(LoginSceneStateMachine.LoginState.CustomizeCharacter);
        }
    }

    public void SetRace(RACE race)
    {
        this.race = race;
    }

    public void SetGender(GENDER gender)
    {
        this.gender = gender;
    }
}
