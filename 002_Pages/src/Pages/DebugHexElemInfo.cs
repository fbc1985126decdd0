/*
 * Snapshot of one hex, read from a Frontier hex table when constructed and shared by the list row,
 * the map element and the battle launch code. All fields are readonly, so a change in the table
 * needs a new instance.
 */
using System.Linq;
using Common.PageLayout.BaseHolders;

namespace Pages
{
    namespace Frame.QuestTop.SubPages.FrontierMap.Debug
    {
        /// <summary>
        /// ヘックス選択リストの要素に用いるデータ
        /// </summary>
        public sealed class DebugHexElemInfo : ElemInfo
        {
            public readonly string hexId;
            public readonly string title;
            public readonly string desc;
            public readonly int posX;
            public readonly int posY;
            public readonly Frontier_HexTableAccessor.HexType type;
            public readonly string[] premiseHex;
            public readonly bool initOpen;
            public readonly string levelId;
            public readonly string stageId;
            public readonly int[] zakoLvl;
            public readonly int[] bossLvl;
            public readonly int[] zakoRound;
            public readonly int[] bossRound;
            public readonly uint[] addParamIds;

            #region Public methods
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="hexTbl"></param>
            /// <param name="id"></param>
            public DebugHexElemInfo(string id, Frontier_HexTableAccessor hexTbl)
            {
                this.hexId = id;
                // The table's name and description values are passed through Configs.getMessageStr
                // to get display text.
                this.title = Configs.getMessageStr(hexTbl.getName(id));
                this.desc = Configs.getMessageStr(hexTbl.getDesc(id));
                this.posX = hexTbl.getX(id);
                this.posY = hexTbl.getY(id);
                // The raw type value from the table is cast straight to HexType.
                this.type = (Frontier_HexTableAccessor.HexType)hexTbl.getHexType(id);
                // Prerequisites are stored as hashes and turned back into hex keys here, so they
                // can be looked up with the same keys the map uses for its dictionary.
                this.premiseHex = hexTbl.getPremiseHex(id).Select(i => hexTbl.getKeyFromHash(i)).ToArray();
                // A hex with no prerequisites starts open, e.g. an empty premise list gives length
                // 0 and initOpen true.
                this.initOpen = (this.premiseHex?.Length ?? 0) == 0;
                // Only Enemy, Boss and Rare hexes get a quest id as stageId; every other type
                // leaves it null. The battle launch code reads it only for those three types.
                switch (this.type)
                {
                    case Frontier_HexTableAccessor.HexType.Enemy:
                    case Frontier_HexTableAccessor.HexType.Boss:
                    case Frontier_HexTableAccessor.HexType.Rare:
                        this.stageId = hexTbl.getQuestId(hexId);
                        break;
                }
                // Buff ids granted for clearing this hex; DebugHexMapParamWindow collects them for
                // battle parameters.
                this.addParamIds = hexTbl.getClearBuffs(hexId).ToArray();
            }
            #endregion

            #region BaseHolder.ISpeedableSlideHolderElemInfo
            /// <summary>
            /// 所属カテゴリID取得.
            /// Holderでカテゴリごとにまとめる際に使用.
            /// </summary>
            /// <value> 所属カテゴリID. </value>
            public override uint CatId
            {
                // Every hex reports category 0, so the holder keeps them all in a single group.
                get { return 0; }
            }
            #endregion
        }
    }
}
