/*
 * Reads a decoded start-of-stage result map on demand: plain ids and numbers, lists wrapped
 * element by element, and two nested types for party entries and the supporter. Every access
 * re-reads the map and builds new wrappers and lists. Only support_type and supporter check
 * ContainsKey and come back null when absent; the other fields are read directly.
 */
namespace WebApi.Decoder
{
    using System.Linq;
    
    public sealed class CommonSingleStartStageOutputDetailType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonSingleStartStageOutputDetailType(object yaml) : base(yaml)
        {
        }

        public System.Collections.Generic.IList<CommonDropElementType> DropPlan
        {
            get
            {
                return asMapArrayAny("drop_plan").Select(i => i == null ? null : new CommonDropElementType(i)).ToList();
            }
        }

        public string GameId
        {
            get
            {
                return asMapString("game_id");
            }
        }

        /// <summary>
        /// Returned as a plain long, so there is no null case; a missing or non-integer level is
        /// left to asMapInteger.
        /// </summary>
        public long Level
        {
            get
            {
                return asMapInteger("level");
            }
        }

        public System.Collections.Generic.IList<CommonQuestSectionType> ModifiedSections
        {
            get
            {
                return asMapArrayAny("modified_sections").Select(i => i == null ? null : new CommonQuestSectionType(i)).ToList();
            }
        }

        public System.Collections.Generic.IList<PartyType> Party
        {
            get
            {
                // Builds one PartyType per array entry and keeps null entries in place, so list
                // indexes match source positions. Each entry also carries its own slot value.
                return asMapArrayAny("party").Select(i => i == null ? null : new PartyType(i)).ToList();
            }
        }

        public long PartyNumber
        {
            get
            {
                return asMapInteger("party_number");
            }
        }

        public long QuestType
        {
            get
            {
                return asMapInteger("quest_type");
            }
        }

        public string SectionId
        {
            get
            {
                return asMapString("section_id");
            }
        }

        public long? SupportType
        {
            get
            {
                // Nullable so that an absent key can be told apart from a stored value.
                // {"support_type": 2} gives 2, and no key gives null.
                return AsMapAny.ContainsKey("support_type") ? (long?)asMapInteger("support_type") : (long?)null;
            }
        }

        public SupporterType Supporter
        {
            get
            {
                // Only the key's existence is checked. A present key's value goes to SupporterType
                // unchanged, even if that value is null.
                return !AsMapAny.ContainsKey("supporter") ? null : new SupporterType(AsMapAny["supporter"]);
            }
        }
        
        /// <summary>
        /// Reads one party entry: a slot number, one unit, and lists of equipments and weapons.
        /// Unit is null only when its stored value is null.
        /// </summary>
        public sealed class PartyType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public PartyType(object yaml) : base(yaml)
            {
            }

            public System.Collections.Generic.IList<CommonEquipmentV2Type> Equipments
            {
                get
                {
                    return asMapArrayAny("equipments").Select(i => i == null ? null : new CommonEquipmentV2Type(i)).ToList();
                }
            }

            public long Slot
            {
                get
                {
                    return asMapInteger("slot");
                }
            }

            public CommonUnitV2Type Unit
            {
                get
                {
                    var value = AsMapAny["unit"];
                    return value == null ? null : new CommonUnitV2Type(value);
                }
            }

            public System.Collections.Generic.IList<CommonWeaponV2Type> Weapons
            {
                get
                {
                    return asMapArrayAny("weapons").Select(i => i == null ? null : new CommonWeaponV2Type(i)).ToList();
                }
            }
        }
        
        /// <summary>
        /// Reads the same unit, equipments and weapons keys as PartyType, but has no slot.
        /// </summary>
        public sealed class SupporterType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public SupporterType(object yaml) : base(yaml)
            {
            }

            public System.Collections.Generic.IList<CommonEquipmentV2Type> Equipments
            {
                get
                {
                    return asMapArrayAny("equipments").Select(i => i == null ? null : new CommonEquipmentV2Type(i)).ToList();
                }
            }

            public CommonUnitV2Type Unit
            {
                get
                {
                    var value = AsMapAny["unit"];
                    return value == null ? null : new CommonUnitV2Type(value);
                }
            }

            public System.Collections.Generic.IList<CommonWeaponV2Type> Weapons
            {
                get
                {
                    return asMapArrayAny("weapons").Select(i => i == null ? null : new CommonWeaponV2Type(i)).ToList();
                }
            }
        }
    }
}
