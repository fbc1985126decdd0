/*
 * Wraps a decoded map in typed, read-only objects. The top-level getters match the other stage
 * classes, and the result's optional Detail exposes a drop plan, modified sections, a party list
 * and a self slot. Each party entry pairs a Slot with a UserType that wraps equipment, weapons, a
 * profile and a unit. Nothing is cached: each getter reads the map again and wraps nodes in new
 * objects, so two reads of a list give two separate List instances.
 */
using System.Collections.Generic;
using System.Linq;

namespace WebApi.Decoder.Api.Multiquest
{
    public sealed class StartStage
    : YamlSchemaBakedClassGenerator.BakedBaseOuter<StartStage>
    {
        public StartStage(object yaml) : base(yaml)
        {
        }

        static StartStage()
        {
        }


        public string Debug
        {
            get
            {
                return AsMapAny.ContainsKey("debug")
                    ? asMapString("debug")
                    : (string)null;
            }
        }

        public long? ExpireAt
        {
            get
            {
                return AsMapAny.ContainsKey("expire_at")
                    ? (long?)asMapInteger("expire_at")
                    : null;
            }
        }

        public long? ReqId
        {
            get
            {
                return AsMapAny.ContainsKey("req_id")
                    ? (long?)asMapInteger("req_id")
                    : null;
            }
        }

        public ResultType Result
        {
            get
            {
                // Built fresh on every access from the "result" node; null only when that node is
                // null.
                var v = AsMapAny["result"];

                return v != null
                    ? new ResultType(v)
                    : null;
            }
        }

        public long ResultCode
        {
            get { return asMapInteger("result_code"); }
        }

        public long ServerTime
        {
            get { return asMapInteger("server_time"); }
        }

        public string SessionId
        {
            get
            {
                return AsMapAny.ContainsKey("session_id")
                    ? asMapString("session_id")
                    : (string)null;
            }
        }

        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml)
            {
            }

            public DetailType Detail
            {
                get
                {
                    // Only this level is optional; the lists inside DetailType are read without
                    // key checks.
                    return AsMapAny.ContainsKey("detail")
                        ? new DetailType(AsMapAny["detail"])
                        : null;
                }
            }

            public long Status
            {
                get { return asMapInteger("status"); }
            }

            public sealed class DetailType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public DetailType(object yaml) : base(yaml)
                {
                }

                public IList<CommonDropElementType> DropPlan
                {
                    get
                    {
                        // Each "drop_plan" element is wrapped in order and a null element stays
                        // null, so an array of four with one null gives a four-entry list.
                        return asMapArrayAny("drop_plan")
                            .Select(i => i != null ? new CommonDropElementType(i) : null)
                            .ToList();
                    }
                }

                public IList<CommonQuestSectionType> ModifiedSections
                {
                    get
                    {
                        return asMapArrayAny("modified_sections")
                            .Select(i => i != null ? new CommonQuestSectionType(i) : null)
                            .ToList();
                    }
                }

                public IList<PartyType> Party
                {
                    get
                    {
                        // Party order follows the source array. Entries are not sorted by Slot, so
                        // Party[0] is not necessarily slot 0.
                        return asMapArrayAny("party")
                            .Select(i => i != null ? new PartyType(i) : null)
                            .ToList();
                    }
                }

                public long SelfSlot
                {
                    // A plain integer. Nothing here looks it up in Party, so matching it to an
                    // entry means comparing it with each PartyType.Slot.
                    get { return asMapInteger("self_slot"); }
                }

                /// <summary>
                /// One element of the "party" array: a slot number and a user node.
                /// </summary>
                public sealed class PartyType : JsonSchemaBakedClassGenerator.BakedBase
                {
                    public PartyType(object yaml) : base(yaml)
                    {
                    }

                    public long Slot
                    {
                        get { return asMapInteger("slot"); }
                    }

                    public UserType User
                    {
                        get
                        {
                            // A "user" key holding null gives a null User, so a party entry may
                            // have a Slot but no user data.
                            var v = AsMapAny["user"];

                            return v != null
                                ? new UserType(v)
                                : null;
                        }
                    }

                    /// <summary>
                    /// Wraps the "user" node. Equipments and Weapons are required lists, while
                    /// Profile and Unit are single nodes that may be null.
                    /// </summary>
                    public sealed class UserType : JsonSchemaBakedClassGenerator.BakedBase
                    {
                        public UserType(object yaml) : base(yaml)
                        {
                        }

                        public IList<CommonEquipmentV2Type> Equipments
                        {
                            get
                            {
                                return asMapArrayAny("equipments")
                                    .Select(i => i != null ? new CommonEquipmentV2Type(i) : null)
                                    .ToList();
                            }
                        }

                        public CommonOtherProfileType Profile
                        {
                            get
                            {
                                // Uses CommonOtherProfileType, not the CommonProfileType found in
                                // the end-stage snapshots.
                                var v = AsMapAny["profile"];

                                return v != null
                                    ? new CommonOtherProfileType(v)
                                    : null;
                            }
                        }

                        public CommonUnitV2Type Unit
                        {
                            get
                            {
                                var v = AsMapAny["unit"];

                                return v != null
                                    ? new CommonUnitV2Type(v)
                                    : null;
                            }
                        }

                        public IList<CommonWeaponV2Type> Weapons
                        {
                            get
                            {
                                // A fresh list per call; null entries in "weapons" are kept as
                                // null items.
                                return asMapArrayAny("weapons")
                                    .Select(i => i != null ? new CommonWeaponV2Type(i) : null)
                                    .ToList();
                            }
                        }
                    }
                }
            }
        }
    }
}
