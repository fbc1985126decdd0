/*
 * Paging scroll holder laid out horizontally. setup hands the texture manager, the serialized
 * element prefab and the short-tap callback to setupCore, and passes null for the third argument.
 */
using System;
using UnityEngine;

namespace Pages.Frame.QuestTop.SubPages.StoryTop.Holder
{
	/// <summary>物語トップの部を一枚ずつ横にめくるホルダー</summary>
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/StoryTop/Holder/ScrollHolder")]
	public sealed class ScrollHolder : Sub.UI.PagingScrollHolder.HolderBase<ElemInfo>
	{
		[SerializeField]
		private Elem elemPrefab_ = null;

		public override ScrollDirectionType ScrollDirection { get { return ScrollDirectionType.Horizontal; } }

		public void setup(TexClusterForImage.ManagerRoot texManager, Action<ElemInfo> onShortTapped)
		{
			setupCore(texManager, elemPrefab_, null, onShortTapped);
		}
	}
}
