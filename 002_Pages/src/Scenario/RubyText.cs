using UnityEngine;
using UI;

namespace Scenario {
    /// <summary>
    /// The ruby over one body character of a RubyableText. It keeps the colour of the body
    /// character's vertices, so a RubyTextPost can draw the ruby in step with the body.
    /// </summary>
    public class RubyText : UITextEx {
        public bool HasBodyColor { get; private set; }
        public Color32 BodyColor { get; private set; }

        /// <summary>verts: the six vertices of the body character under this ruby.</summary>
        public void updateVertex(UIVertex[] verts) {
            if (null == verts || verts.Length == 0) {
                return;
            }
            BodyColor = verts[0].color;
            HasBodyColor = true;
            SetVerticesDirty();
        }
    }
}
