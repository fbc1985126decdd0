using UnityEngine;
using Sub.UI.FastScrollHolder;
using Sub.UI.PlaceableScrollHolder;
using System;

namespace Scenario.LogHolder
{
	/// <summary>
	/// ロギング用のスクロールを管理する
	/// </summary>
	public class ScrollHolder : Common.PageLayout.BaseHolders.ScrollHolderSingle<ElemInfo>
	{
		//----------------------------------------------------------------------
		// public変数
		//  |-エディタ参照変数
		//----------------------------------------------------------------------
		[SerializeField]
		private Elem elementPrefab_ = null;


		//==========================================================
		//==========================================================
		//==========================================================
		// 一般にアクセスできるメソッド

		/// <summary>
		/// 要素変数の設定
		/// </summary>
		public void setup(TexClusterForImage.ManagerRoot texManager, System.Action<ElemInfo> onTapped)
		{
			setupCore(texManager, elementPrefab_, Sub.UI.FastScrollHolder.HolderBase.ScrollDirectionType.Vertical, Sub.UI.FastScrollHolder.HolderBase.PivotType.Top, HolderBase.BlanckElementAlignType.BottomXBottomY, 1.0f, -1.0f, 1, 0.0f, 999.0f, HoldingModeType.NoChange, SlidableDirectionType.BothUpDown, null, null, onTapped
#if UNITY_EDITOR
				, null);
#else
				);
#endif
		}

		/// <summary>
		/// 要素のプッシュ
		/// </summary>
		/// <param name="info">サイズを要素の物と同値であること。配置などはこちらで制御する</param>
		public void push(ElemInfo info)
		{
			// 挿入場所の特定
			for (var elemData = elemDatasFirst_; null != elemData; elemData = elemData.NextElem)
			{
				if (info.sortIndex < elemData.Info.sortIndex)
				{
					pushAfterCore(elemData.PrevElem, info);
					return;
				}
			}
			// 末端に挿入
			base.pushBack(info);
		}

		/// <summary>
		/// 要素の先頭追加
		/// </summary>
		public override void pushFront(ElemInfo info)
		{
			// 使わん
			throw new InvalidOperationException();
		}

		/// <summary>
		/// 要素の末尾追加
		/// </summary>
		public override void pushBack(ElemInfo info)
		{
			// 使わん
			throw new InvalidOperationException();
		}
	}
}
