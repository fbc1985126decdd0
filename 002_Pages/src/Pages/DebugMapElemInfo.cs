/*
 * Holds one map's id, display title and sort priority, read from the Frontier map table singleton
 * when constructed.
 */
using Common.PageLayout.BaseHolders;

namespace Pages
{
    namespace Frame.QuestTop.SubPages.FrontierMap.Debug
    {
        /// <summary>
        /// マップ選択リストの要素に渡すデータ.
        /// </summary>
        public sealed class DebugMapElemInfo : ElemInfo
        {
            public readonly string mapId;
            public readonly string title;
            public readonly float sortPriority;

            #region Public methods
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="id"></param>
            public DebugMapElemInfo(string id)
            {
                this.mapId = id;
                var tbl = Singleton<Frontier_MapTableAccessor>.Instance;
                // The table's name value is passed through Configs.getMessageStr to get display
                // text.
                this.title = Configs.getMessageStr(tbl.getName(id));
                this.sortPriority = tbl.getSortPriority(id);
            }
            #endregion

            #region BaseHolder.ElemInfo
            /// <summary>
            /// 所属カテゴリID取得.
            /// Holderでカテゴリごとにまとめる際に使用.
            /// </summary>
            /// <value> 所属カテゴリID. </value>
            public override uint CatId
            {
                // Every map reports category 0, so the holder keeps them all in one group.
                get { return 0; }
            }
            #endregion
        }
    }
}
