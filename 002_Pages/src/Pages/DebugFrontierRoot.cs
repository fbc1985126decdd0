/*
 * The component has no behaviour of its own. Its nested class is a plain bag of public fields with
 * no logic, so whoever starts a battle from the debug screen must set every value; unset fields
 * keep defaults such as 0 and null.
 */
using UnityEngine;

namespace Pages
{
    namespace Frame.QuestTop.SubPages.FrontierMap.Debug
    {
        /// <summary>
        /// フロンティアのデバッグ画面.
        /// </summary>
        public sealed class DebugFrontierRoot : MonoBehaviour
        {
            /// <summary>
            /// デバッグ画面から戦闘へ渡す情報
            /// </summary>
            public sealed class DebugFrontierInfo
            {
                public uint frontierId;
                public string mapId;
                public long hexId;
                public QuestType.IdxT questType;
                public string stageCode;
                public int areaNo;
                public int zakoLevel;
                public int bossLevel;
                public int zakoRound;
                public int bossRound;
                public Stage_Data_TableAccessor tbl;
                public BattleStartSetting.AddParam[] addParams;
            }
        }
    }
}
