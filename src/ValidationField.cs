using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An input field with its own rules and error text: IsValid checks the typed text and shows or hides
/// the error beside the field.
/// </summary>
[RequireComponent(typeof(InputField))]
public class ValidationField : MonoBehaviour
{
    public Text errorText;
    public int minLength = 1;
    public string pattern = string.Empty;
    public string requiredMessage = "Required";
    public string tooShortMessage = "At least {0} characters";
    public string invalidMessage = "Invalid";

    private InputField inputField;

    public string StrText
    {
        get { return Field.text; }
    }

    private InputField Field
    {
        get
        {
            if (inputField == null)
            {
                inputField = GetComponent<InputField>();
            }
            return inputField;
        }
    }

    public bool IsValid()
    {
        string error = null;
        string text = StrText ?? string.Empty;

        if (text.Length == 0)
        {
            error = requiredMessage;
        }
        else if (text.Length < minLength)
        {
            error = string.Format(tooShortMessage, minLength);
        }
        else if (!string.IsNullOrEmpty(pattern) && !Regex.IsMatch(text, pattern))
        {
            error = invalidMessage;
        }

        ShowError(error);
        return error == null;
    }

    private void ShowError(string error)
    {
        if (errorText == null)
        {
            return;
        }

        errorText.text = error ?? string.Empty;
        errorText.gameObject.SetActive(error != null);
    }
}
