// Stands in for Unity 5's UI InputField: the text (kept to the characters its content type allows), shown in
// textComponent (masked for passwords) with the placeholder shown while empty; onEndEdit when editing ends (deselect
// or DeactivateInputField). Nothing is typed here by a keyboard: the start sets `text` and ends the edit.
using System;
using System.Text;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable, IPointerClickHandler
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum InputType { Standard, AutoCorrect, Password }

        [Serializable] public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] Text m_TextComponent;
        [SerializeField] Graphic m_Placeholder;
        [SerializeField] ContentType m_ContentType;
        [SerializeField] InputType m_InputType;
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] protected string m_Text = "";

        bool m_Focused;

        protected InputField() { }

        public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; UpdateLabel(); } }
        public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; UpdateLabel(); } }
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }

        public ContentType contentType
        {
            get { return m_ContentType; }
            set
            {
                m_ContentType = value;
                if (value == ContentType.Password || value == ContentType.Pin) m_InputType = InputType.Password;
                else if (value != ContentType.Custom) m_InputType = InputType.Standard;
                UpdateLabel();
            }
        }

        public string text
        {
            get { return m_Text; }
            // Setting the text raises no value-changed event in this stub, unlike Unity's
            // InputField, which raises onValueChanged.
            set
            {
                string v = Validate(value ?? "");
                if (v == m_Text) return;
                m_Text = v;
                UpdateLabel();
            }
        }

        string Validate(string s)
        {
            var sb = new StringBuilder();
            foreach (char c in s)
            {
                bool ok;
                switch (m_ContentType)
                {
                    case ContentType.IntegerNumber: ok = char.IsDigit(c) || (c == '-' && sb.Length == 0); break;
                    case ContentType.DecimalNumber: ok = char.IsDigit(c) || (c == '-' && sb.Length == 0) || (c == '.' && sb.ToString().IndexOf('.') < 0); break;
                    case ContentType.Pin: ok = char.IsDigit(c); break;
                    case ContentType.Alphanumeric: ok = char.IsLetterOrDigit(c); break;
                    // Name and EmailAddress accept every character here, while Unity filters them
                    // and capitalises names; Alphanumeric here also takes non-ASCII letters and
                    // digits, which Unity refuses.
                    default: ok = true; break;
                }
                if (ok) sb.Append(c);
            }
            return sb.ToString();
        }

        void UpdateLabel()
        {
            if (m_TextComponent != null) m_TextComponent.text = m_InputType == InputType.Password ? new string('*', m_Text.Length) : m_Text;
            if (m_Placeholder != null) m_Placeholder.enabled = m_Text.Length == 0;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateLabel();
        }

        public void ActivateInputField()
        {
            if (IsActive() && IsInteractable()) m_Focused = true;
        }

        public void DeactivateInputField()
        {
            if (!m_Focused) return;
            m_Focused = false;
            m_OnEndEdit.Invoke(m_Text);
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) ActivateInputField();
        }

        protected override void OnDisable()
        {
            DeactivateInputField();
            base.OnDisable();
        }
    }
}
