// Stand-in for Unity's UnityEngine.GUIContent: text and image of an immediate-mode GUI element.
namespace UnityEngine
{
    public partial class GUIContent
    {
        public GUIContent() : this("") { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
        public string text { get; set; }
        public Texture image { get; set; }
    }
}
