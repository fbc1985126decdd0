/*
 * Horizontal paging holder for tutorial tip images, whose elements come from elemPrefab_.
 */
using System;
using UnityEngine;

namespace Common
{
	namespace TutorialTipsWin.Holder
	{
		/// <summary>チュートリアル Tips の画像を一枚ずつ横にめくるホルダー</summary>
		[AddComponentMenu("Common/TutorialTipsWin/ScrollHolder")]
		public sealed class ScrollHolder : Sub.UI.PagingScrollHolder.HolderBase<ElemInfo>
		{
			[SerializeField]
			private Elem elemPrefab_;

			public override ScrollDirectionType ScrollDirection { get { return ScrollDirectionType.Horizontal; } }

			public void setup(TexClusterForImage.ManagerRoot texManager, Action<ElemInfo> onShortTapped)
			{
				// Forwards the texture manager, the prefab and the tap callback to setupCore, with
				// null for the third argument.
				setupCore(texManager, elemPrefab_, null, onShortTapped);
			}
		}
	}
}
