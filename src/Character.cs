/*
 * Holds race and gender set in the inspector, plus account properties that only code sets, as
 * Unity does not serialize auto-properties.
 */
using UnityEngine;

public enum RACE {offering, grounder, sim, Human};
public enum GENDER {male, female};

public class Character : MonoBehaviour {

    public RACE race;
    public GENDER gender;

    public string UserId { get; set; }
    public string Username { get; set; }
    public string Email { get; set; }
    public int Age { get; set; }
    public bool AccountConfirmed { get; set; }
    public bool MemberAccount { get; set; }
}
