using UnityEngine;
using System.Collections.Generic;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Ground.StatueMdl {
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/Ground/StatueMdl/Elem4KeyHint")]
	public class Elem4KeyHint : Elem {
		[SerializeField] KeyColorList  keyColorList_;
		[SerializeField] MeshRenderer[] needGradTexMR_;
		[SerializeField] MeshFilter[]   needExpBoundMF_;
		Texture2D gradTex_;
		List<Mesh> expBoundMeshes_ = new List<Mesh>();

		public override void setup(HexData hexData) {
			base.setup(hexData);
			
			gradTex_ = keyColorList_.generateGradTex(hexData.hintKeyList);
			foreach (var mr in needGradTexMR_) {
				mr.SetPropertyBlock(keyColorList_.generatePropBlock (gradTex_));
			}
			foreach (var mf in needExpBoundMF_) {
				// Reading MeshFilter.mesh gives this object its own copy of the mesh, so the
				// bounds change affects only this statue; the copies are kept so OnDestroy can
				// free them.
				var mesh = mf.mesh;
				mesh.bounds = new Bounds(new Vector3(0.0f,0.0f,0.0f), new Vector3(10,10,10));
				expBoundMeshes_.Add(mesh);
			}
		}

		void OnDestroy () {
			DestroyImmediate (gradTex_);
			gradTex_ = null;
			foreach (var m in expBoundMeshes_) {
				// The null check skips meshes Unity already reports as destroyed.
				if (m != null) {
					DestroyImmediate (m);
				}
			}
			expBoundMeshes_.Clear();
		}
	}
}
