/*
 * Reads a decoded stage log map in which every field is an optional list. Each getter checks
 * ContainsKey and returns null when its key is absent. It then wraps each array element in a small
 * nested type holding a slot and a value; area_clear_time is the exception and is returned as a
 * bare integer list. The nested types share the slot-and-value shape but differ in the value's
 * type: a long for most, a bool for BrokePartType and a string list for TakenBadConditionType.
 * Nothing is cached, so each read rebuilds the wrappers and the list.
 */
namespace WebApi.Decoder
{
    using System.Linq;
    
    public sealed class CommonStageLogType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonStageLogType(object yaml) : base(yaml)
        {
        }

        public System.Collections.Generic.IList<ActiveSkillCountType> ActiveSkillCount
        {
            get
            {
                // A log without active_skill_count yields null, so check for it before iterating.
                // Null elements are kept: [{"slot":1,"value":3}, null] gives two items, the second
                // one null.
                return !AsMapAny.ContainsKey("active_skill_count") ? null : asMapArrayAny("active_skill_count").Select(i => i == null ? null : new ActiveSkillCountType(i)).ToList();
            }
        }

        public System.Collections.Generic.IList<long> AreaClearTime
        {
            get
            {
                // Unlike the other properties, this returns the integer list from
                // asMapArrayInteger directly, with no per-entry wrapper and no slot.
                return !AsMapAny.ContainsKey("area_clear_time") ? null : asMapArrayInteger("area_clear_time");
            }
        }

        public System.Collections.Generic.IList<BrokePartType> BrokePart
        {
            get
            {
                // Entries are wrapped as BrokePartType, whose value is read as a bool rather than
                // a number.
                return !AsMapAny.ContainsKey("broke_part") ? null : asMapArrayAny("broke_part").Select(i => i == null ? null : new BrokePartType(i)).ToList();
            }
        }

        public System.Collections.Generic.IList<RemainedHpType> RemainedHp
        {
            get
            {
                // {"remained_hp": [{"slot": 0, "value": 120}]} gives one RemainedHpType with Slot
                // 0 and Value 120.
                return !AsMapAny.ContainsKey("remained_hp") ? null : asMapArrayAny("remained_hp").Select(i => i == null ? null : new RemainedHpType(i)).ToList();
            }
        }

        public System.Collections.Generic.IList<SpSkillCountType> SpSkillCount
        {
            get
            {
                return !AsMapAny.ContainsKey("sp_skill_count") ? null : asMapArrayAny("sp_skill_count").Select(i => i == null ? null : new SpSkillCountType(i)).ToList();
            }
        }

        public System.Collections.Generic.IList<StageScoreType> StageScore
        {
            get
            {
                return !AsMapAny.ContainsKey("stage_score") ? null : asMapArrayAny("stage_score").Select(i => i == null ? null : new StageScoreType(i)).ToList();
            }
        }

        public System.Collections.Generic.IList<TakenBadConditionType> TakenBadCondition
        {
            get
            {
                // Each entry's value is a list of strings, not a single number.
                return !AsMapAny.ContainsKey("taken_bad_condition") ? null : asMapArrayAny("taken_bad_condition").Select(i => i == null ? null : new TakenBadConditionType(i)).ToList();
            }
        }

        public System.Collections.Generic.IList<TakenDamageType> TakenDamage
        {
            get
            {
                return !AsMapAny.ContainsKey("taken_damage") ? null : asMapArrayAny("taken_damage").Select(i => i == null ? null : new TakenDamageType(i)).ToList();
            }
        }
        
        /// <summary>
        /// A slot/value pair with both read as plain longs through asMapInteger. RemainedHpType,
        /// SpSkillCountType, StageScoreType and TakenDamageType read the same two keys the same
        /// way.
        /// </summary>
        public sealed class ActiveSkillCountType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ActiveSkillCountType(object yaml) : base(yaml)
            {
            }

            public long Slot
            {
                get
                {
                    return asMapInteger("slot");
                }
            }

            public long Value
            {
                get
                {
                    return asMapInteger("value");
                }
            }
        }
        
        /// <summary>
        /// Uses the same slot key as the other types, but value goes through asMapBoolean.
        /// </summary>
        public sealed class BrokePartType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public BrokePartType(object yaml) : base(yaml)
            {
            }

            public long Slot
            {
                get
                {
                    return asMapInteger("slot");
                }
            }

            public bool Value
            {
                get
                {
                    return asMapBoolean("value");
                }
            }
        }
        
        public sealed class RemainedHpType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public RemainedHpType(object yaml) : base(yaml)
            {
            }

            public long Slot
            {
                get
                {
                    return asMapInteger("slot");
                }
            }

            public long Value
            {
                get
                {
                    return asMapInteger("value");
                }
            }
        }
        
        public sealed class SpSkillCountType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public SpSkillCountType(object yaml) : base(yaml)
            {
            }

            public long Slot
            {
                get
                {
                    return asMapInteger("slot");
                }
            }

            public long Value
            {
                get
                {
                    return asMapInteger("value");
                }
            }
        }
        
        public sealed class StageScoreType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public StageScoreType(object yaml) : base(yaml)
            {
            }

            public long Slot
            {
                get
                {
                    return asMapInteger("slot");
                }
            }

            public long Value
            {
                get
                {
                    return asMapInteger("value");
                }
            }
        }

        /// <summary>
        /// A slot plus a string list, where the list comes straight from asMapArrayString without
        /// wrapping.
        /// </summary>
        public sealed class TakenBadConditionType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public TakenBadConditionType(object yaml) : base(yaml)
            {
            }

            public long Slot
            {
                get
                {
                    return asMapInteger("slot");
                }
            }

            public System.Collections.Generic.IList<string> Value
            {
                get
                {
                    return asMapArrayString("value");
                }
            }
        }
        
        public sealed class TakenDamageType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public TakenDamageType(object yaml) : base(yaml)
            {
            }

            public long Slot
            {
                get
                {
                    return asMapInteger("slot");
                }
            }

            public long Value
            {
                get
                {
                    return asMapInteger("value");
                }
            }
        }
    }
}
