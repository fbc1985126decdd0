using UnityEngine;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap
{
	/// <summary>
	/// The colour of each map key, by key index, and the gradient of a key list for the key statues.
	/// </summary>
	public sealed class KeyColorList : ScriptableObject
	{
		[SerializeField] Color[] colors_ = new Color[0];

		public Color this[int index] { get { return colors_[index]; } }

		/// <summary>One texel a key, in list order; a key index past the list gives white.</summary>
		public Texture2D generateGradTex(byte[] keyIdxs)
		{
			var tex = new Texture2D(Mathf.Max(1, keyIdxs.Length), 1);
			tex.wrapMode = TextureWrapMode.Clamp;
			for (int ix = 0; ix < keyIdxs.Length; ix++) {
				tex.SetPixel(ix, 0, (keyIdxs[ix] < colors_.Length) ? colors_[keyIdxs[ix]] : Color.white);
			}
			tex.Apply();
			return tex;
		}

		public MaterialPropertyBlock generatePropBlock(Texture2D gradTex, float gradScale = 1.0f)
		{
			var block = new MaterialPropertyBlock();
			block.SetTexture("_GradTex", gradTex);
			block.SetFloat("_GradScl", gradScale);
			return block;
		}
	}
}
