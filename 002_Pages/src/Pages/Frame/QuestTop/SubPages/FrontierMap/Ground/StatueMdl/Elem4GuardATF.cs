using UnityEngine;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Ground.StatueMdl {
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/Ground/StatueMdl/Elem4GuardATF")]
	public class Elem4GuardATF : Elem {
		[SerializeField] KeyColorList  keyColorList_;
		[SerializeField] MeshRenderer[] needGradTexMR_;
		[SerializeField] float gradScale_ = 0.4f;
		Texture2D gradTex_;

		public override void setup(HexData hexData) {
			base.setup(hexData);
			
			// First pass sizes the array; second pass records the indices of the needed keys as
			// colour seeds.
			int len = 0;
			for (int ix = 0; ix < hexData.needKeyList.Length; ix++) {
				if (hexData.needKeyList[ix] == 0) { continue; }
				len++;
				
			}
			var colSeedLst = new byte[len];
			len = 0;
			for (int ix = 0; ix < hexData.needKeyList.Length; ix++) {
				if (hexData.needKeyList[ix] == 0) { continue; }
				colSeedLst[len++] = (byte)ix;
			}
			gradTex_ = keyColorList_.generateGradTex(colSeedLst);
			foreach (var mr in needGradTexMR_) {
				mr.SetPropertyBlock(keyColorList_.generatePropBlock (gradTex_, gradScale_));
			}
		}

		/// <summary>
		/// The texture is generated per instance, so it must be destroyed along with it.
		/// </summary>
		void OnDestroy () {
			DestroyImmediate (gradTex_);
			gradTex_ = null;
		}
	}
}
