using UnityEngine;

/// <summary>
/// Marks an NPC whose sign question has been answered, for the minigames that follow.
/// </summary>
public class LanguageMode_IsQuestionAnswered : MonoBehaviour {

	public bool isQuestionAnswered;
}
