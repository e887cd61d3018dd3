/// <summary>
/// Names three character states: Idle, Interacting and OscarMike.
/// </summary>
public enum CHARACTER_STATE
{
    Idle,
    Interacting,
    OscarMike
}
