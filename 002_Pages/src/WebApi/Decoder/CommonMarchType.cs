/*
 * Reads a frontier march: its progress status, optional scores and level, clear count and rewards,
 * the score added by the last battle, and the team. The team lists its units in sortie order and
 * keeps per-slot stocks, each with a unit, weapons, equipment and continuation. Optional values
 * are nullable, so absence is never confused with zero. Every read builds fresh wrappers from the
 * raw map.
 */
using System.Linq;
using System.Collections.Generic;

namespace WebApi.Decoder
{
    /// <summary>
    /// フロンティアの遠征 (マーチ) の進行状況と部隊
    /// </summary>
    public sealed class CommonMarchType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonMarchType(object yaml) : base(yaml) { }
        /// <summary>
        /// March.Data.ProgressState の値
        /// </summary>
        public long Status { get { return asMapInteger("status"); } }
        /// <summary>
        /// Level, Score, CumulativeScore and NextBonusScore are null when absent, so zero stays a
        /// real value.
        /// </summary>
        public long? Level { get { return AsMapAny.ContainsKey("level") ? asMapInteger("level") : (long?)null; } }
        public long? Score { get { return AsMapAny.ContainsKey("score") ? asMapInteger("score") : (long?)null; } }
        public long? CumulativeScore { get { return AsMapAny.ContainsKey("cumulative_score") ? asMapInteger("cumulative_score") : (long?)null; } }
        /// <summary>
        /// HighScores and ClearRewards give null when absent rather than an empty list.
        /// </summary>
        public IList<long> HighScores { get { return AsMapAny.ContainsKey("high_scores") ? asMapArrayInteger("high_scores") : null; } }
        public long? NextBonusScore { get { return AsMapAny.ContainsKey("next_bonus_score") ? asMapInteger("next_bonus_score") : (long?)null; } }
        public long ClearCount { get { return asMapInteger("clear_count"); } }
        public IList<CommonRewardType> ClearRewards { get { return AsMapAny.ContainsKey("clear_rewards") ? asMapArrayAny("clear_rewards").Select(i => i == null ? null : new CommonRewardType(i)).ToList() : null; } }
        /// <summary>
        /// この戦闘で加わったスコア (ヘックスの分とボーナス)
        /// </summary>
        public AdditionScoreType AdditionScore { get { return AsMapAny.ContainsKey("addition_score") && AsMapAny["addition_score"] != null ? new AdditionScoreType(AsMapAny["addition_score"]) : null; } }
        public TeamType Team { get { return AsMapAny.ContainsKey("team") && AsMapAny["team"] != null ? new TeamType(AsMapAny["team"]) : null; } }

        /// <summary>
        /// Splits the added score into its hex part and its bonus part.
        /// </summary>
        public sealed class AdditionScoreType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public AdditionScoreType(object yaml) : base(yaml) { }
            public long HexScore { get { return asMapInteger("hex_score"); } }
            public long BonusScore { get { return asMapInteger("bonus_score"); } }
        }

        public sealed class TeamType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public TeamType(object yaml) : base(yaml) { }
            /// <summary>
            /// 出撃順のユニットID
            /// </summary>
            public IList<string> OrderUnitIds { get { return asMapArrayString("order_unit_ids"); } }
            public IList<StocksType> Stocks { get { return asMapArrayAny("stocks").Select(i => i == null ? null : new StocksType(i)).ToList(); } }

            /// <summary>
            /// One stocked unit in a team slot, with its weapons, equipment and continuation.
            /// </summary>
            public sealed class StocksType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public StocksType(object yaml) : base(yaml) { }
                /// <summary>
                /// 0..4
                /// </summary>
                public long Slot { get { return asMapInteger("slot"); } }
                /// <summary>
                /// Unit and Continuation always return a wrapper, whatever the stored value holds.
                /// </summary>
                public CommonUnitV2Type Unit { get { return new CommonUnitV2Type(AsMapAny["unit"]); } }
                public IList<CommonWeaponV2Type> Weapons { get { return asMapArrayAny("weapons").Select(i => i == null ? null : new CommonWeaponV2Type(i)).ToList(); } }
                public IList<CommonEquipmentV2Type> Equipments { get { return asMapArrayAny("equipments").Select(i => i == null ? null : new CommonEquipmentV2Type(i)).ToList(); } }
                public CommonContinuationType Continuation { get { return new CommonContinuationType(AsMapAny["continuation"]); } }
            }
        }
    }
}
