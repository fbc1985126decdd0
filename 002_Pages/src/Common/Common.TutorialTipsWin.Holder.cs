/*
 * Defines the page element and the per-page data for the paging scroll holder used by the tutorial
 * tips window.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common
{
	namespace TutorialTipsWin.Holder
	{
		[AddComponentMenu("Common/TutorialTipsWin/Holder")]
		public sealed class Elem : Sub.UI.PagingScrollHolder.ElementBase<ElemInfo>
		{
		}
		public sealed class ElemInfo : Sub.UI.PagingScrollHolder.ElementInfoBase
		{
			/// <summary>
			/// A single texture name is used both as the sprite name and as the asset bundle name.
			/// </summary>
			public readonly string texName;
			///--------------------------------------------------------------
			public ElemInfo(string texName) : base()
			{
				this.texName = texName;
			}
			public override string SpriteName { get { return texName; } }
			public override string SpriteABName { get { return texName; } }
		}
	}
}
