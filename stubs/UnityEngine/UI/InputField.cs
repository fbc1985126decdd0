// Stand-in for Unity's UnityEngine.UI.InputField: a text entry that keeps its text and keyboard type; a new text raises
// onValueChanged, and an edit ends with onEndEdit (the host's typing step, ScreenView.Type, does both, as a user's typing does).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public partial class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        string m_Text = "";
        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (m_Text == value) return;
                m_Text = value;
                onValueChanged.Invoke(value);
            }
        }
        public TouchScreenKeyboardType keyboardType { get; set; }
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
    }
}
