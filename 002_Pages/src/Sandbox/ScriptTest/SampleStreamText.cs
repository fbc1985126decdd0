using UnityEngine;

namespace Sandbox.ScriptTest
{
    /// <summary>
    /// SampleStreamText.
    /// </summary>
    public class SampleStreamText : MonoBehaviour
    {
        [SerializeField]
        private TextMesh textMesh_ = null;

        [SerializeField]
        private string text_;

        private string orgText_ = null;

        private Script.StreamText streamText_ = null;

        // Start is called before the first frame update
        void Start()
        {
            // Created in Start, so Update must not run first.
            streamText_ = new Script.StreamText();
            // Delay of 0.05 between steps of the streamed text.
            streamText_.Delay = 0.05f;
        }

        // Update is called once per frame
        void Update()
        {
            // Advanced before the text check, so a changed text is only applied after this frame's
            // step.
            streamText_.update();
            // Plain string comparison; the stream text is set again only when the inspector value
            // changes.
            if (orgText_ != text_)
            {
                streamText_.Text = text_;
                orgText_ = text_;
            }
            textMesh_.text = streamText_.Text;
        }
    }
}
