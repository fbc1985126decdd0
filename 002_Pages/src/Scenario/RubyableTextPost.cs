using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
#if UNITY_EDITOR
using UnityEditor;
#endif // UNITY_EDITOR

namespace Scenario {
    [ExecuteInEditMode]
    public class RubyableTextPost : BaseMeshEffect {
        private List<UIVertex> bodyVerts_ = new List<UIVertex>();

        public List<UIVertex> Verts { get { return bodyVerts_; } }

        public override void ModifyMesh(VertexHelper vh) {
            vh.GetUIVertexStream(bodyVerts_);
        }
    }
}
