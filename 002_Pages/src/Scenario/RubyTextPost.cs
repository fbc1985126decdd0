using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Scenario {
    /// <summary>
    /// With vertex colour sync on, draws the ruby's vertices in the colour of the body character
    /// its RubyText last saw, so a fading body fades its ruby too.
    /// </summary>
    public class RubyTextPost : BaseMeshEffect {
        private bool syncVertColor_;
        private List<UIVertex> verts_ = new List<UIVertex>();

        public void setup(bool syncVertColor) {
            syncVertColor_ = syncVertColor;
            if (null != graphic) {
                graphic.SetVerticesDirty();
            }
        }

        public override void ModifyMesh(VertexHelper vh) {
            var ruby = graphic as RubyText;
            if (!syncVertColor_ || null == ruby || !ruby.HasBodyColor) {
                return;
            }
            vh.GetUIVertexStream(verts_);
            for (int i = 0; i < verts_.Count; ++i) {
                var v = verts_[i];
                v.color = ruby.BodyColor;
                verts_[i] = v;
            }
            vh.Clear();
            vh.AddUIVertexTriangleStream(verts_);
        }
    }
}
