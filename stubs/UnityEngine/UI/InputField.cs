// Stand-in for Unity's UnityEngine.UI.InputField: a text entry that keeps its text and keyboard type; nothing is typed.
namespace UnityEngine.UI
{
    public partial class InputField : Selectable
    {
        public string text { get; set; } = "";
        public TouchScreenKeyboardType keyboardType { get; set; }
    }
}
