/*
 * Decodes a user's festa state: exchanged and current points, a festa id, an optional list of
 * newly readable scenarios and a nested next_reward map. NextRewardType carries its own point
 * value plus scenario and reward lists, with optional is_completed and release_at. Array elements
 * are wrapped one by one, and null values become null wrappers.
 */
namespace WebApi.Decoder
{
    using System.Collections.Generic;
    using System.Linq;

    public sealed class CommonUserFestaType
        : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonUserFestaType(object yaml)
            : base(yaml)
        {
        }

        // exchanged_point
        public long ExchangedPoint
        {
            get
            {
                return asMapInteger("exchanged_point");
            }
        }

        // festa_id
        public string FestaId
        {
            get
            {
                return asMapString("festa_id");
            }
        }

        // new_readable_scenarios
        public IList<CommonFestaScenarioType> NewReadableScenarios
        {
            get
            {
                // ContainsKey runs first, so an absent new_readable_scenarios gives a null list; a
                // present array of two scenarios gives a two-item list, with any null element kept
                // as null.
                return AsMapAny.ContainsKey("new_readable_scenarios") ? asMapArrayAny("new_readable_scenarios").Select(i => i == null ? default(CommonFestaScenarioType) : new CommonFestaScenarioType(i)).ToList() : (IList<CommonFestaScenarioType>) default(IList<CommonFestaScenarioType>);
            }
        }

        // next_reward
        public NextRewardType NextReward
        {
            get
            {
                // A null next_reward value yields null, so callers check before reading its point
                // or rewards.
                var j = AsMapAny["next_reward"];
                return j == null ? default(NextRewardType) : new NextRewardType(j);
            }
        }

        // point
        public long Point
        {
            get
            {
                return asMapInteger("point");
            }
        }

        /// <summary>
        /// The nested point is separate from the outer Point; each is read from its own map.
        /// </summary>
        public sealed class NextRewardType
            : JsonSchemaBakedClassGenerator.BakedBase
        {
            public NextRewardType(object yaml)
                : base(yaml)
            {
            }

            // festa_scenarios
            public IList<CommonFestaScenarioType> FestaScenarios
            {
                get
                {
                    // Read unguarded, unlike new_readable_scenarios on the outer type.
                    return asMapArrayAny("festa_scenarios").Select(i => i == null ? default(CommonFestaScenarioType) : new CommonFestaScenarioType(i)).ToList();
                }
            }

            // is_completed
            public bool? IsCompleted
            {
                get
                {
                    // Nullable bool: a missing is_completed key gives null, distinct from an
                    // explicit false.
                    return AsMapAny.ContainsKey("is_completed") ? (bool?) asMapBoolean("is_completed") : default(bool?);
                }
            }

            // point
            public long Point
            {
                get
                {
                    return asMapInteger("point");
                }
            }

            // release_at
            public long? ReleaseAt
            {
                get
                {
                    return AsMapAny.ContainsKey("release_at") ? (long?) asMapInteger("release_at") : default(long?);
                }
            }

            // rewards
            public IList<CommonRewardType> Rewards
            {
                get
                {
                    return asMapArrayAny("rewards").Select(i => i == null ? default(CommonRewardType) : new CommonRewardType(i)).ToList();
                }
            }
        }
    }
}
