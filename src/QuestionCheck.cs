/// <summary>
/// The language mode's question checker, reached through Instance.
/// </summary>
public class QuestionCheck : SingletonMonoBehaviour<QuestionCheck> {
}
