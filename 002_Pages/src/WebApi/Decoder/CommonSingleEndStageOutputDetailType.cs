/*
 * Reads a decoded end-of-stage result, held by the base class as a map, and exposes each field as
 * a typed property. Nothing is cached: every getter looks its key up again and builds fresh
 * wrapper objects, and every list getter builds a new list on each call. Nested maps go to other
 * BakedBase wrappers, including AfterType and BeforeType, which read the same six keys, and
 * StageMissionProgressesType. Fields handle a missing key in two ways: some check ContainsKey
 * first and return null, others read the key directly.
 */
namespace WebApi.Decoder
{
    using System.Linq;
    
    public sealed class CommonSingleEndStageOutputDetailType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonSingleEndStageOutputDetailType(object yaml) : base(yaml)
        {
        }

        /// <summary>
        /// There is no ContainsKey check, so a missing after key is left to how the AsMapAny
        /// indexer behaves. A key that is present with a null value comes back as null.
        /// </summary>
        public AfterType After
        {
            get
            {
                var value = AsMapAny["after"];
                return value == null ? null : new AfterType(value);
            }
        }

        public System.Collections.Generic.IList<CommonRewardIdType> ActressPointRewardIds
        {
            get
            {
                // The guard makes an absent key return null instead of reading it, so callers must
                // null-check before iterating.
                if (!AsMapAny.ContainsKey("actress_point_reward_ids"))
                {
                    return null;
                }
                // Each element gets its own CommonRewardIdType, and null elements stay as null
                // entries, so the count and order match the source. For example, [a, null, b]
                // gives three items with the middle one null.
                return asMapArrayAny("actress_point_reward_ids").Select(i => i == null ? null : new CommonRewardIdType(i)).ToList();
            }
        }

        public System.Collections.Generic.IList<CommonRewardType> ActressPointRewards
        {
            get
            {
                if (!AsMapAny.ContainsKey("actress_point_rewards"))
                {
                    return null;
                }
                return asMapArrayAny("actress_point_rewards").Select(i => i == null ? null : new CommonRewardType(i)).ToList();
            }
        }

        public CommonEndStageBasicRewardsType BasicRewards
        {
            get
            {
                var value = AsMapAny["basic_rewards"];
                return value == null ? null : new CommonEndStageBasicRewardsType(value);
            }
        }

        public BeforeType Before
        {
            get
            {
                var value = AsMapAny["before"];
                return value == null ? null : new BeforeType(value);
            }
        }

        /// <summary>
        /// Unlike ActressPointRewards there is no ContainsKey guard, so a missing clear_rewards key
        /// is handled by asMapArrayAny. ToList gives a new list on every access, so editing it does
        /// not change the decoded data.
        /// </summary>
        public System.Collections.Generic.IList<CommonRewardType> ClearRewards
        {
            get
            {
                return asMapArrayAny("clear_rewards").Select(i => i == null ? null : new CommonRewardType(i)).ToList();
            }
        }

        public System.Collections.Generic.IList<CommonRewardType> CompleteRewards
        {
            get
            {
                return asMapArrayAny("complete_rewards").Select(i => i == null ? null : new CommonRewardType(i)).ToList();
            }
        }

        public long? FollowForecast
        {
            get
            {
                // The result is nullable so that an absent key can be told apart from a stored
                // number. {"follow_forecast": 3} gives 3, and no key gives null without
                // asMapInteger being called.
                return AsMapAny.ContainsKey("follow_forecast") ? (long?)asMapInteger("follow_forecast") : (long?)null;
            }
        }

        public CommonInventoryType Inventory
        {
            get
            {
                var value = AsMapAny["inventory"];
                return value == null ? null : new CommonInventoryType(value);
            }
        }

        public System.Collections.Generic.IList<CommonQuestSectionType> ModifiedSections
        {
            get
            {
                return asMapArrayAny("modified_sections").Select(i => i == null ? null : new CommonQuestSectionType(i)).ToList();
            }
        }

        public System.Collections.Generic.IList<string> OpenChapterIds
        {
            get
            {
                // This is guarded like the reward id lists. When the key is present, the string
                // list from asMapArrayString is returned directly, with no Select and no wrapping.
                return !AsMapAny.ContainsKey("open_chapter_ids") ? null : asMapArrayString("open_chapter_ids");
            }
        }

        public StageMissionProgressesType StageMissionProgresses
        {
            get
            {
                // Only the key's presence is tested, not its value. Once the key exists, its value
                // is passed to the wrapper unchanged, whereas After and Before test the value
                // itself for null.
                return !AsMapAny.ContainsKey("stage_mission_progresses") ? null : new StageMissionProgressesType(AsMapAny["stage_mission_progresses"]);
            }
        }

        public System.Collections.Generic.IList<CommonStageMissionType> StageMissions
        {
            get
            {
                return asMapArrayAny("stage_missions").Select(i => i == null ? null : new CommonStageMissionType(i)).ToList();
            }
        }

        public System.Collections.Generic.IList<CommonTreasureType> Treasures
        {
            get
            {
                return asMapArrayAny("treasures").Select(i => i == null ? null : new CommonTreasureType(i)).ToList();
            }
        }

        public CommonUserLevelFluctuationType UserLevelFluctuation
        {
            get
            {
                // This uses the same presence-only check as StageMissionProgresses: an absent key
                // gives null, and a present key always produces a wrapper.
                return !AsMapAny.ContainsKey("user_level_fluctuation") ? null : new CommonUserLevelFluctuationType(AsMapAny["user_level_fluctuation"]);
            }
        }
        
        /// <summary>
        /// Reads actresses, capacities, max_resource, profile, resource and units in exactly the
        /// way BeforeType does. The two classes differ only in which parent key they wrap.
        /// </summary>
        public sealed class AfterType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public AfterType(object yaml) : base(yaml)
            {
            }

            /// <summary>
            /// Null array entries are kept, so each list position lines up with the source array.
            /// </summary>
            public System.Collections.Generic.IList<CommonActressType> Actresses
            {
                get
                {
                    return asMapArrayAny("actresses").Select(i => i == null ? null : new CommonActressType(i)).ToList();
                }
            }

            public CommonCapacitiesType Capacities
            {
                get
                {
                    var value = AsMapAny["capacities"];
                    return value == null ? null : new CommonCapacitiesType(value);
                }
            }

            public CommonMaxResourceType MaxResource
            {
                get
                {
                    var value = AsMapAny["max_resource"];
                    return value == null ? null : new CommonMaxResourceType(value);
                }
            }

            public CommonProfileType Profile
            {
                get
                {
                    var value = AsMapAny["profile"];
                    return value == null ? null : new CommonProfileType(value);
                }
            }

            public CommonResourceType Resource
            {
                get
                {
                    var value = AsMapAny["resource"];
                    return value == null ? null : new CommonResourceType(value);
                }
            }

            public System.Collections.Generic.IList<CommonUnitV2Type> Units
            {
                get
                {
                    return asMapArrayAny("units").Select(i => i == null ? null : new CommonUnitV2Type(i)).ToList();
                }
            }
        }
        
        /// <summary>
        /// Reads field for field the same as AfterType, applied to the map stored under before.
        /// </summary>
        public sealed class BeforeType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public BeforeType(object yaml) : base(yaml)
            {
            }

            public System.Collections.Generic.IList<CommonActressType> Actresses
            {
                get
                {
                    return asMapArrayAny("actresses").Select(i => i == null ? null : new CommonActressType(i)).ToList();
                }
            }

            public CommonCapacitiesType Capacities
            {
                get
                {
                    var value = AsMapAny["capacities"];
                    return value == null ? null : new CommonCapacitiesType(value);
                }
            }

            public CommonMaxResourceType MaxResource
            {
                get
                {
                    var value = AsMapAny["max_resource"];
                    return value == null ? null : new CommonMaxResourceType(value);
                }
            }

            public CommonProfileType Profile
            {
                get
                {
                    var value = AsMapAny["profile"];
                    return value == null ? null : new CommonProfileType(value);
                }
            }

            public CommonResourceType Resource
            {
                get
                {
                    var value = AsMapAny["resource"];
                    return value == null ? null : new CommonResourceType(value);
                }
            }

            public System.Collections.Generic.IList<CommonUnitV2Type> Units
            {
                get
                {
                    return asMapArrayAny("units").Select(i => i == null ? null : new CommonUnitV2Type(i)).ToList();
                }
            }
        }
        
        /// <summary>
        /// Wraps the stage_mission_progresses map: complete holds one progress entry and missions
        /// holds a list. Both are read as CommonStageMissionProgressType.
        /// </summary>
        public sealed class StageMissionProgressesType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public StageMissionProgressesType(object yaml) : base(yaml)
            {
            }

            public CommonStageMissionProgressType Complete
            {
                get
                {
                    // A null complete value gives null; other values are wrapped.
                    var value = AsMapAny["complete"];
                    return value == null ? null : new CommonStageMissionProgressType(value);
                }
            }

            public System.Collections.Generic.IList<CommonStageMissionProgressType> Missions
            {
                get
                {
                    return asMapArrayAny("missions").Select(i => i == null ? null : new CommonStageMissionProgressType(i)).ToList();
                }
            }
        }
    }
}
