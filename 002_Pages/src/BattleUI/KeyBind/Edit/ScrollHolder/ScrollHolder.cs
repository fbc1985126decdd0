/*
 * Holds the key-binding rows in a vertical list pinned to the top, and gives each row the window
 * root and a list-reset callback. setup must run before rows read WindowRoot or call resetList.
 * Rows are added only through push, because pushFront and pushBack throw and push reaches the base
 * pushBack directly.
 */
using Common.PageLayout.BaseHolders;
using Sub.UI;
using Sub.UI.FastScrollHolder;
using System;
using UnityEngine;

namespace BattleUI.KeyBind.Edit.ScrollHolder
{
    /// <summary>
    /// スクロールホルダ
    /// </summary>
    [AddComponentMenu("BattleUI/KeyBind/ScrollHolder")]
    public class ScrollHolder : ScrollHolderSingle<ElemInfo>
    {
        /// <summary>エレメントPrefab</summary>
        [SerializeField]
        private Elem elementPrefab_;

        /// <summary> リセット時のイベント </summary>
        private Action onResetList_;

        #region 関数

        #region Setup関数

        /// <summary>
        /// 初期化を行う
        /// </summary>
        /// <param name="texManager">テクスチャマネージャ</param>
        /// <param name="windowRoot">ウィンドウのルート</param>
        /// <param name="onResetList">リセット時のイベント</param>
        public void setup(TexClusterForImage.ManagerRoot texManager, Transform windowRoot, Action onResetList)
        {
            // WindowのRectTransformを登録
            this.WindowRoot = windowRoot;

            // リセット時のイベントを記憶
            this.onResetList_ = onResetList;

            // ナローで上に詰める
            this.setupCore(
                texManager,
                this.elementPrefab_,
                HolderBase.ScrollDirectionType.Vertical,
				HolderBase.PivotType.Top,
				HolderBase.BlanckElementAlignType.BottomXBottomY,
                1.0f,
                -1.0f,
                1);
        }

        #endregion Setup関数

        /// <summary>
        /// データを末尾に追加する
        /// </summary>
        /// <param name="info">エレメント情報</param>
        public void push(ElemInfo info)
        {
            // Calling base skips this class's throwing override, which makes push the only way to
            // add data.
            base.pushBack(info);
        }

        /// <summary>
        /// データを先頭に追加する
        /// </summary>
        /// <param name="info">エレメント情報</param>
        public override void pushFront(ElemInfo info)
        {
            // Adding to the front is blocked by throwing, so any call fails at once.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// データを末尾に追加する
        /// </summary>
        /// <param name="info">エレメント情報</param>
        public override void pushBack(ElemInfo info)
        {
            // Blocked for outside callers as well; push is the entry point.
            throw new InvalidOperationException();
        }

        #endregion 関数

		#region プロパティ

		/// <summary> WindowRoot </summary>
		public Transform WindowRoot { get; protected set; }

		
		/// <summary> リセット </summary>
		public void resetList()
		{
			// Nothing happens if setup was never called or was given a null callback.
			if (this.onResetList_ != null)
			{
				this.onResetList_();
			}
		}
		#endregion プロパティ
        /// <summary>
        /// 要素の幅
        /// </summary>
        protected override float DefaultElementWidth
		{
			// This value is returned as the element width used by the base holder.
			get { return -1.0f; }
		}
}   }
