/// <summary>
/// What an answer button calls on its handler when it is clicked.
/// </summary>
public interface IAnswersOnClick {
	void CheckAnswer();
}
