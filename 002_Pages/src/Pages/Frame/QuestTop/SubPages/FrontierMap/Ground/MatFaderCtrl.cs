/*
 * Fades the materials of four ground renderers (base cells, upper cells, labels, net) in and out
 * as one time value, animT, changes. rebuild wraps each renderer in a RendererSet. For every
 * shared material, that set builds a MatSet holding the original and a clone switched to a paired
 * fade shader. On update, each group subtracts its own delay from animT, and each material slot
 * adds a further stagger. The result maps to a 0..1 rate that selects either the hidden fade
 * clone, an animated clone or the original. rebuild must run before update, because it also
 * creates the shared property-ID cache.
 */
using UnityEngine;
using System.Linq;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Ground
{
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/Ground/MatFaderCtrl")]
	public sealed class MatFaderCtrl: MonoBehaviourEx
	{
		#region SerializeField
		/// <summary>
		/// Maps each main shader a renderer may use to the shader its fade clone switches to; a
		/// material whose shader has no entry here only logs a warning.
		/// </summary>
		[SerializeField]
		private ShaderPair[] shaderPairs_;
		[SerializeField]
		private AnimPrmCell animPrmCell_;
		[SerializeField]
		private AnimPrmLabel animPrmLabel_;
		[SerializeField]
		private AnimPrmNet animPrmNet_;
		/// <summary>
		/// Each delay is subtracted from animT before its group is updated, so a larger value
		/// starts that group's fade later.
		/// </summary>
		[SerializeField]
		private float delayTBaseCell_;
		[SerializeField]
		private float delayTUpperCell_;
		[SerializeField]
		private float delayTLabel_;
		[SerializeField]
		private float delayTNet_;
		#endregion
		#region Info classes
		[System.Serializable]
		private class ShaderPair
		{
			public Shader main, inFade;
		}

		[System.Serializable]
		private class AnimPrmCell
		{
			public Texture glitchTex;
			public Vector4 glitchTexST = new Vector4(1, 1, 0, 0);
			public AnimationCurve
				gPowAC,
				nPowAC,
				alphaAC;
		}

		[System.Serializable]
		private class AnimPrmLabel
		{
			public AnimationCurve posAC;
			public AnimationCurve alphaAC;
		}

		[System.Serializable]
		private class AnimPrmNet
		{
			public AnimationCurve posAC;
			public AnimationCurve alphaAC;
		}

		/// <summary>
		/// Property IDs are looked up once and shared by every MatSet through the static field
		/// below. The cache is built lazily in rebuild, so MatSet code that reads it cannot run
		/// before the first rebuild.
		/// </summary>
		private class ShaderNameHash
		{
			public int glitchTex;
			public int glitchTexST;
			public int gPowRate;
			public int addNPow;
			public int multA;
			public int shiftY;

			public ShaderNameHash()
			{
				glitchTex = Shader.PropertyToID("_GlitchTex");
				glitchTexST = Shader.PropertyToID("_GlitchTex_ST");
				gPowRate = Shader.PropertyToID("_GPowRate");
				addNPow = Shader.PropertyToID("_AddNPow");
				multA = Shader.PropertyToID("_MultA");
				shiftY = Shader.PropertyToID("_ShiftY");
			}
		}

		private static ShaderNameHash shaderNameHash_g;

		/// <summary>
		/// Pairs one original material with its fade clone. updSepT is the time step between
		/// consecutive material slots of one renderer, and animTLen is the animT span of a full
		/// fade; subclasses choose which shader properties are written.
		/// </summary>
		private abstract class MatSetBase
		{
			private Material matMain_;
			private Material matInFade_;
			public readonly float updSepT;
			public readonly float animTLen;

			public Material CurrentMat { get; private set; }

			protected MatSetBase(float updSepT, float animTLen)
			{
				this.updSepT = updSepT;
				this.animTLen = animTLen;
			}

			public void setup(MatFaderCtrl parent, Material matMain)
			{
				CurrentMat = matMain_ = matMain;
				matInFade_ = new Material(matMain);
				// The match uses the clone's shader, which at this point is still the main
				// material's shader.
				ShaderPair sp = parent.shaderPairs_.FirstOrDefault(j => j.main == matInFade_.shader);
				// Without a pair, the clone keeps the main shader and setupMatInFade is skipped;
				// update still selects that clone and writes to it.
				if (sp == null)
				{
					Diagnostics.Error.warn("invalid shader:" + matInFade_.shader.name);
					return;
				}
				matInFade_.shader = sp.inFade;
				// Keeps the clone in the same render queue as the original, so swapping between
				// the two leaves draw order unchanged.
				matInFade_.renderQueue = matMain.renderQueue;
				setupMatInFade(parent, matInFade_);
			}

			protected abstract void setupMatInFade(MatFaderCtrl parent, Material mat);
			/// <summary>
			/// A rate below 0 shows the clone with _MultA forced to 0. A rate inside (0,1)
			/// evaluates the curves on the clone, and a rate of 1 or above returns the untouched
			/// original. The 0.0001 and 0.9999 thresholds treat values that close to the ends as
			/// end states.
			/// </summary>
			public void update(MatFaderCtrl parent, float tRate)
			{
				if (tRate < 0.0001f)
				{
					CurrentMat = matInFade_;
					matInFade_.SetFloat(shaderNameHash_g.multA, 0);
				}
				else if (tRate < 0.9999f)
				{
					CurrentMat = matInFade_;
					updateMatInFade(parent, matInFade_, tRate);
				}
				else
					CurrentMat = matMain_;
			}

			protected abstract void updateMatInFade(MatFaderCtrl parent, Material mat, float tRate);
			/// <summary>
			/// Only the clone is destroyed; the main material came from the renderer's shared
			/// materials and is left as is.
			/// </summary>
			public void release()
			{
				Destroy(matInFade_);
				matMain_ = matInFade_ = null;
			}
		}

		private sealed class MatSetCell: MatSetBase
		{
			/// <summary>
			/// Cell materials start 0.08 apart in slot order, and each fades over 1 unit of animT.
			/// </summary>
			public MatSetCell(): base(0.08f, 1) {}
			protected override void setupMatInFade(MatFaderCtrl parent, Material mat)
			{
				mat.SetTexture(shaderNameHash_g.glitchTex, parent.animPrmCell_.glitchTex);
				mat.SetVector(shaderNameHash_g.glitchTexST, parent.animPrmCell_.glitchTexST);
			}

			protected override void updateMatInFade(MatFaderCtrl parent, Material mat, float tRate)
			{
				mat.SetFloat(shaderNameHash_g.gPowRate, parent.animPrmCell_.gPowAC.Evaluate(tRate));
				mat.SetFloat(shaderNameHash_g.addNPow, parent.animPrmCell_.nPowAC.Evaluate(tRate));
				mat.SetFloat(shaderNameHash_g.multA, parent.animPrmCell_.alphaAC.Evaluate(tRate));
			}
		}

		private sealed class MatSetLabel: MatSetBase
		{
			public MatSetLabel(): base(0.25f, 1.3f) {}
			protected override void setupMatInFade(MatFaderCtrl parent, Material mat) {}

			protected override void updateMatInFade(MatFaderCtrl parent, Material mat, float tRate)
			{
				mat.SetFloat(shaderNameHash_g.shiftY, parent.animPrmLabel_.posAC.Evaluate(tRate));
				mat.SetFloat(shaderNameHash_g.multA, parent.animPrmLabel_.alphaAC.Evaluate(tRate));
			}
		}

		private sealed class MatSetNet: MatSetBase
		{
			/// <summary>
			/// A negative step reverses the stagger: the last slot starts first, and earlier slots
			/// follow 0.5 apart (see RendererSet.update).
			/// </summary>
			public MatSetNet(): base(-0.5f, 1.7f) {}
			protected override void setupMatInFade(MatFaderCtrl parent, Material mat) {}

			protected override void updateMatInFade(MatFaderCtrl parent, Material mat, float tRate)
			{
				mat.SetFloat(shaderNameHash_g.shiftY, parent.animPrmNet_.posAC.Evaluate(tRate));
				mat.SetFloat(shaderNameHash_g.multA, parent.animPrmNet_.alphaAC.Evaluate(tRate));
			}
		}

		/// <summary>
		/// Drives all materials of one renderer. lastMat_ starts as the renderer's shared materials
		/// and then records what was last assigned, so the renderer is written only when some slot
		/// switches material.
		/// </summary>
		private class RendererSet<MatSet>
			where MatSet: MatSetBase, new()
		{
			public readonly Renderer renderer;
			private MatSet[] matSet_;
			private Material[] lastMat_;
			public RendererSet(MatFaderCtrl parent, Renderer renderer)
			{
				this.renderer = renderer;
				lastMat_ = renderer.sharedMaterials;
				matSet_ = lastMat_.Select(i =>
				{
					MatSet ms = new MatSet();
					ms.setup(parent, i);
					return ms;
				}).ToArray();
			}

			public void update(MatFaderCtrl parent, float t)
			{
				bool materialChanged = false;
				for (int i = 0; i < matSet_.Length; ++i)
				{
					// A positive step offsets slot i by i steps. A negative step uses i - (Length
					// - 1), which is zero or below, so the last slot gets no offset. Example with
					// 3 net materials (step -0.5, length 1.7) at t = 1: slot 0 has offsetCnt -2
					// and tRate (1 - 1.0) / 1.7 = 0, while slot 2 has tRate 1 / 1.7 ≈ 0.59.
					int offsetCnt = 0 < matSet_[i].updSepT ? i : i - matSet_.Length + 1;
					float tRate = (t - offsetCnt * matSet_[i].updSepT) / matSet_[i].animTLen;
					matSet_[i].update(parent, tRate);
					materialChanged |= lastMat_[i] != matSet_[i].CurrentMat;
					lastMat_[i] = matSet_[i].CurrentMat;
				}

				if (materialChanged)
					renderer.sharedMaterials = lastMat_;
			}

			public void release()
			{
				for (int i = 0; i < matSet_.Length; ++i)
					matSet_[i].release();
			}
		}
		#endregion

		private RendererSet<MatSetCell> baseCellRS_;
		private RendererSet<MatSetCell> upperCellRS_;
		private RendererSet<MatSetLabel> labelRS_;
		private RendererSet<MatSetNet> netRS_;

		/// <summary>
		/// With the default of 999, rates come out at 1 or more unless delays are near that size,
		/// so the originals are shown; the slider offers only 0 to 2.
		/// </summary>
		[Range(0, 2)]
		public float animT = 999;

		#region Out function
		/// <summary>
		/// Can be called repeatedly: earlier sets release their clones first, and then the new sets
		/// read each renderer's current shared materials.
		/// </summary>
		public void rebuild(Renderer baseCellRndr, Renderer upperCellRndr, Renderer labelRndr, Renderer netRndr)
		{
			if (shaderNameHash_g == null) shaderNameHash_g = new ShaderNameHash();
			if (baseCellRS_ != null) baseCellRS_.release();
			if (upperCellRS_ != null) upperCellRS_.release();
			if (labelRS_ != null) labelRS_.release();
			if (netRS_ != null) netRS_.release();
			baseCellRS_ = new RendererSet<MatSetCell>(this, baseCellRndr);
			upperCellRS_ = new RendererSet<MatSetCell>(this, upperCellRndr);
			labelRS_ = new RendererSet<MatSetLabel>(this, labelRndr);
			netRS_ = new RendererSet<MatSetNet>(this, netRndr);
		}

		/// <summary>
		/// Does nothing until rebuild has run; each group receives animT minus its own delay.
		/// </summary>
		public void update()
		{
			if (baseCellRS_ == null) return;
			baseCellRS_.update(this, animT - delayTBaseCell_);
			upperCellRS_.update(this, animT - delayTUpperCell_);
			labelRS_.update(this, animT - delayTLabel_);
			netRS_.update(this, animT - delayTNet_);
		}
		#endregion
	}
}
