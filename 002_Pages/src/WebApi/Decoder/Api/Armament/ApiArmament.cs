/*
 * Gives typed, read-only views over the responses of six armament calls. They share the envelope
 * layout of the other decoder files: optional fields are checked with ContainsKey and returned as
 * null, and required fields are read directly. Enhance, ExtendCapacity, Inheritance and Remodel
 * return paired BeforeType and AfterType snapshots inside their result, so a caller can compare
 * state across the operation. Sell reports the removed item numbers along with resource and reward
 * data, and SetFavorite exposes its result only as a raw dictionary. Every getter rebuilds its
 * wrapper or list on access, and nothing is stored between calls.
 */
using YamlSchemaBakedClassGenerator;
using System.Linq;
using System.Collections.Generic;
using JsonSchemaBakedClassGenerator;

namespace WebApi.Decoder.Api.Armament
{
    /// <summary>
    /// Envelope for the enhance response. Its result has the richest shape in this file:
    /// before/after snapshots plus two inventory views and tutorial progress.
    /// </summary>
    public sealed class Enhance : YamlSchemaBakedClassGenerator.BakedBaseOuter<global::WebApi.Decoder.Api.Armament.Enhance>
    {
        /// <summary>
        /// Forwards the raw object to BakedBaseOuter unchanged, and decoding happens only when a
        /// property is read.
        /// </summary>
        public Enhance(object yaml) : base(yaml)
        {
        }

        public string Debug
        {
            get { return !AsMapAny.ContainsKey("debug") ? null : asMapString("debug"); }
        }

        /// <summary>
        /// Null means the key was absent, while a present value is returned as is. For example,
        /// "expire_at": 300 gives 300.
        /// </summary>
        public long? ExpireAt
        {
            get { return AsMapAny.ContainsKey("expire_at") ? new long?(asMapInteger("expire_at")) : null; }
        }

        public long? ReqId
        {
            get { return AsMapAny.ContainsKey("req_id") ? new long?(asMapInteger("req_id")) : null; }
        }

        /// <summary>
        /// An explicit null under "result" gives null. Otherwise a new ResultType wraps the map on
        /// every access.
        /// </summary>
        public global::WebApi.Decoder.Api.Armament.Enhance.ResultType Result
        {
            get
            { 
               object item = AsMapAny["result"];
               return item == null ? null : new global::WebApi.Decoder.Api.Armament.Enhance.ResultType(item);
            }
        }

        /// <summary>
        /// Has no nullable form, so this key must be present for asMapInteger to produce a value.
        /// </summary>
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
            get { return !AsMapAny.ContainsKey("session_id") ? null : asMapString("session_id"); }
        }

        /// <summary>
        /// Derives from the Json BakedBase and holds only the payload fields of the enhance
        /// response.
        /// </summary>
        public sealed class ResultType : global::JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml)
            {
            }

            /// <summary>
            /// State after the enhance. It is read without a presence check, like Before, so the
            /// two snapshots are expected together.
            /// </summary>
            public global::WebApi.Decoder.Api.Armament.Enhance.ResultType.AfterType After
            {
                get
                { 
                   object item = AsMapAny["after"];
                   return item == null ? null : new global::WebApi.Decoder.Api.Armament.Enhance.ResultType.AfterType(item);
                }
            }

            /// <summary>
            /// State before the enhance. It mirrors After property for property, so the matching
            /// fields of the two can be compared directly.
            /// </summary>
            public global::WebApi.Decoder.Api.Armament.Enhance.ResultType.BeforeType Before
            {
                get
                { 
                   object item = AsMapAny["before"];
                   return item == null ? null : new global::WebApi.Decoder.Api.Armament.Enhance.ResultType.BeforeType(item);
                }
            }

            /// <summary>
            /// Uses the nested InventoryType declared below, not the shared CommonInventoryType. It
            /// exposes only mission lists.
            /// </summary>
            public global::WebApi.Decoder.Api.Armament.Enhance.ResultType.InventoryType Inventory
            {
                get
                { 
                   object item = AsMapAny["inventory"];
                   return item == null ? null : new global::WebApi.Decoder.Api.Armament.Enhance.ResultType.InventoryType(item);
                }
            }

            /// <summary>
            /// A second, optional inventory in the shared common shape. It can appear next to the
            /// required "inventory" and is read independently, with null when "inventory2" is
            /// absent.
            /// </summary>
            public global::WebApi.Decoder.CommonInventoryType Inventory2
            {
                get { return !AsMapAny.ContainsKey("inventory2") ? null : new global::WebApi.Decoder.CommonInventoryType(AsMapAny["inventory2"]); }
            }

            /// <summary>
            /// Optional, and null when "tutorial_progress" is missing.
            /// </summary>
            public global::WebApi.Decoder.CommonTutorialProgressType TutorialProgress
            {
                get { return !AsMapAny.ContainsKey("tutorial_progress") ? null : new global::WebApi.Decoder.CommonTutorialProgressType(AsMapAny["tutorial_progress"]); }
            }

            /// <summary>
            /// Snapshot type. Equipment and weapon are each optional and resource is required, so a
            /// snapshot can describe either kind of item while always carrying resources.
            /// </summary>
            public sealed class AfterType : global::JsonSchemaBakedClassGenerator.BakedBase
            {
                public AfterType(object yaml) : base(yaml)
                {
                }

                /// <summary>
                /// A missing "equipment" key gives null. Together with Weapon, this lets the same
                /// snapshot type serve equipment or weapon enhancements.
                /// </summary>
                public global::WebApi.Decoder.CommonEquipmentV2Type Equipment
                {
                    get { return !AsMapAny.ContainsKey("equipment") ? null : new global::WebApi.Decoder.CommonEquipmentV2Type(AsMapAny["equipment"]); }
                }

                /// <summary>
                /// Required: read through the indexer, and null only for an explicit null value.
                /// </summary>
                public global::WebApi.Decoder.CommonResourceType Resource
                {
                    get
                    { 
                       object item = AsMapAny["resource"];
                       return item == null ? null : new global::WebApi.Decoder.CommonResourceType(item);
                    }
                }

                public global::WebApi.Decoder.CommonWeaponV2Type Weapon
                {
                    get { return !AsMapAny.ContainsKey("weapon") ? null : new global::WebApi.Decoder.CommonWeaponV2Type(AsMapAny["weapon"]); }
                }
            }

            /// <summary>
            /// Same three fields and presence rules as AfterType, which keeps the before and after
            /// values comparable.
            /// </summary>
            public sealed class BeforeType : global::JsonSchemaBakedClassGenerator.BakedBase
            {
                public BeforeType(object yaml) : base(yaml)
                {
                }

                public global::WebApi.Decoder.CommonEquipmentV2Type Equipment
                {
                    get { return !AsMapAny.ContainsKey("equipment") ? null : new global::WebApi.Decoder.CommonEquipmentV2Type(AsMapAny["equipment"]); }
                }

                public global::WebApi.Decoder.CommonResourceType Resource
                {
                    get
                    { 
                       object item = AsMapAny["resource"];
                       return item == null ? null : new global::WebApi.Decoder.CommonResourceType(item);
                    }
                }

                public global::WebApi.Decoder.CommonWeaponV2Type Weapon
                {
                    get { return !AsMapAny.ContainsKey("weapon") ? null : new global::WebApi.Decoder.CommonWeaponV2Type(AsMapAny["weapon"]); }
                }
            }

            /// <summary>
            /// Mission lists carried in the enhance result.
            /// </summary>
            public sealed class InventoryType : global::JsonSchemaBakedClassGenerator.BakedBase
            {
                public InventoryType(object yaml) : base(yaml)
                {
                }

                public IList<CommonAchievementMissionType> Achievements
                {
                    // Each element is wrapped, or kept as null, in a new list. For example, [m1,
                    // m2] gives two CommonAchievementMissionType objects. The key has no
                    // ContainsKey guard.
                    get { return asMapArrayAny("achievements").Select(i => i == null ? null : new global::WebApi.Decoder.CommonAchievementMissionType(i)).ToList(); }
                }

                public IList<CommonOfferboardMissionType> Offerboards
                {
                    // Same projection as Achievements, applied to the "offerboards" array.
                    get { return asMapArrayAny("offerboards").Select(i => i == null ? null : new global::WebApi.Decoder.CommonOfferboardMissionType(i)).ToList(); }
                }
            }
        }
    }

    /// <summary>
    /// Envelope for the capacity extension response. Its result is a before/after pair of
    /// capacities and resources.
    /// </summary>
    public sealed class ExtendCapacity : YamlSchemaBakedClassGenerator.BakedBaseOuter<global::WebApi.Decoder.Api.Armament.ExtendCapacity>
    {
        public ExtendCapacity(object yaml) : base(yaml)
        {
        }

        public string Debug
        {
            get { return !AsMapAny.ContainsKey("debug") ? null : asMapString("debug"); }
        }

        public long? ExpireAt
        {
            get { return AsMapAny.ContainsKey("expire_at") ? new long?(asMapInteger("expire_at")) : null; }
        }

        public long? ReqId
        {
            get { return AsMapAny.ContainsKey("req_id") ? new long?(asMapInteger("req_id")) : null; }
        }

        /// <summary>
        /// Required nested object. A new ExtendCapacity.ResultType is built on each read.
        /// </summary>
        public global::WebApi.Decoder.Api.Armament.ExtendCapacity.ResultType Result
        {
            get
            { 
               object item = AsMapAny["result"];
               return item == null ? null : new global::WebApi.Decoder.Api.Armament.ExtendCapacity.ResultType(item);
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
            get { return !AsMapAny.ContainsKey("session_id") ? null : asMapString("session_id"); }
        }

        /// <summary>
        /// Holds only the After and Before snapshots, with no inventory or rewards.
        /// </summary>
        public sealed class ResultType : global::JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml)
            {
            }

            /// <summary>
            /// Capacities and resources after the extension.
            /// </summary>
            public global::WebApi.Decoder.Api.Armament.ExtendCapacity.ResultType.AfterType After
            {
                get
                { 
                   object item = AsMapAny["after"];
                   return item == null ? null : new global::WebApi.Decoder.Api.Armament.ExtendCapacity.ResultType.AfterType(item);
                }
            }

            /// <summary>
            /// Capacities and resources before the extension, in the same shape as After.
            /// </summary>
            public global::WebApi.Decoder.Api.Armament.ExtendCapacity.ResultType.BeforeType Before
            {
                get
                { 
                   object item = AsMapAny["before"];
                   return item == null ? null : new global::WebApi.Decoder.Api.Armament.ExtendCapacity.ResultType.BeforeType(item);
                }
            }

            /// <summary>
            /// Both fields are read through the indexer with no presence check, so unlike the
            /// Enhance snapshots neither is optional.
            /// </summary>
            public sealed class AfterType : global::JsonSchemaBakedClassGenerator.BakedBase
            {
                public AfterType(object yaml) : base(yaml)
                {
                }

                /// <summary>
                /// An explicit null gives null, and any other value is wrapped in a new
                /// CommonCapacitiesType.
                /// </summary>
                public global::WebApi.Decoder.CommonCapacitiesType Capacities
                {
                    get
                    { 
                       object item = AsMapAny["capacities"];
                       return item == null ? null : new global::WebApi.Decoder.CommonCapacitiesType(item);
                    }
                }

                public global::WebApi.Decoder.CommonResourceType Resource
                {
                    get
                    { 
                       object item = AsMapAny["resource"];
                       return item == null ? null : new global::WebApi.Decoder.CommonResourceType(item);
                    }
                }
            }

            /// <summary>
            /// Mirrors AfterType so the before and after capacities line up field for field.
            /// </summary>
            public sealed class BeforeType : global::JsonSchemaBakedClassGenerator.BakedBase
            {
                public BeforeType(object yaml) : base(yaml)
                {
                }

                public global::WebApi.Decoder.CommonCapacitiesType Capacities
                {
                    get
                    { 
                       object item = AsMapAny["capacities"];
                       return item == null ? null : new global::WebApi.Decoder.CommonCapacitiesType(item);
                    }
                }

                public global::WebApi.Decoder.CommonResourceType Resource
                {
                    get
                    { 
                       object item = AsMapAny["resource"];
                       return item == null ? null : new global::WebApi.Decoder.CommonResourceType(item);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Envelope for the inheritance response. Its result adds the numbers of the items removed by
    /// the operation to the before/after pair.
    /// </summary>
    public sealed class Inheritance : YamlSchemaBakedClassGenerator.BakedBaseOuter<global::WebApi.Decoder.Api.Armament.Inheritance>
    {
        public Inheritance(object yaml) : base(yaml)
        {
        }

        public string Debug
        {
            get { return !AsMapAny.ContainsKey("debug") ? null : asMapString("debug"); }
        }

        public long? ExpireAt
        {
            get { return AsMapAny.ContainsKey("expire_at") ? new long?(asMapInteger("expire_at")) : null; }
        }

        public long? ReqId
        {
            get { return AsMapAny.ContainsKey("req_id") ? new long?(asMapInteger("req_id")) : null; }
        }

        /// <summary>
        /// Read without a presence check, and only an explicit null gives null.
        /// </summary>
        public global::WebApi.Decoder.Api.Armament.Inheritance.ResultType Result
        {
            get
            { 
               object item = AsMapAny["result"];
               return item == null ? null : new global::WebApi.Decoder.Api.Armament.Inheritance.ResultType(item);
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
            get { return !AsMapAny.ContainsKey("session_id") ? null : asMapString("session_id"); }
        }

        /// <summary>
        /// Holds before/after snapshots, two lists of removed numbers and an optional status value.
        /// </summary>
        public sealed class ResultType : global::JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml)
            {
            }

            /// <summary>
            /// Snapshot after the operation. It has no resource field, unlike the Enhance
            /// snapshots.
            /// </summary>
            public global::WebApi.Decoder.Api.Armament.Inheritance.ResultType.AfterType After
            {
                get
                { 
                   object item = AsMapAny["after"];
                   return item == null ? null : new global::WebApi.Decoder.Api.Armament.Inheritance.ResultType.AfterType(item);
                }
            }

            public global::WebApi.Decoder.Api.Armament.Inheritance.ResultType.BeforeType Before
            {
                get
                { 
                   object item = AsMapAny["before"];
                   return item == null ? null : new global::WebApi.Decoder.Api.Armament.Inheritance.ResultType.BeforeType(item);
                }
            }

            /// <summary>
            /// Returns whatever asMapArrayInteger yields for the key, with no element wrapping and
            /// no presence guard.
            /// </summary>
            public IList<long> LostEquipmentNumbers
            {
                get { return asMapArrayInteger("lost_equipment_numbers"); }
            }

            /// <summary>
            /// Read the same way as LostEquipmentNumbers, for weapon numbers.
            /// </summary>
            public IList<long> LostWeaponNumbers
            {
                get { return asMapArrayInteger("lost_weapon_numbers"); }
            }

            /// <summary>
            /// Optional integer: null when "lot_status" is absent, otherwise the stored value, for
            /// example 2 gives 2.
            /// </summary>
            public long? LotStatus
            {
                get { return AsMapAny.ContainsKey("lot_status") ? new long?(asMapInteger("lot_status")) : null; }
            }

            /// <summary>
            /// Equipment and weapon are both optional, so a snapshot may hold either one, both or
            /// neither.
            /// </summary>
            public sealed class AfterType : global::JsonSchemaBakedClassGenerator.BakedBase
            {
                public AfterType(object yaml) : base(yaml)
                {
                }

                public global::WebApi.Decoder.CommonEquipmentV2Type Equipment
                {
                    get { return !AsMapAny.ContainsKey("equipment") ? null : new global::WebApi.Decoder.CommonEquipmentV2Type(AsMapAny["equipment"]); }
                }

                public global::WebApi.Decoder.CommonWeaponV2Type Weapon
                {
                    get { return !AsMapAny.ContainsKey("weapon") ? null : new global::WebApi.Decoder.CommonWeaponV2Type(AsMapAny["weapon"]); }
                }
            }

            /// <summary>
            /// Same fields and rules as AfterType in this class.
            /// </summary>
            public sealed class BeforeType : global::JsonSchemaBakedClassGenerator.BakedBase
            {
                public BeforeType(object yaml) : base(yaml)
                {
                }

                public global::WebApi.Decoder.CommonEquipmentV2Type Equipment
                {
                    get { return !AsMapAny.ContainsKey("equipment") ? null : new global::WebApi.Decoder.CommonEquipmentV2Type(AsMapAny["equipment"]); }
                }

                public global::WebApi.Decoder.CommonWeaponV2Type Weapon
                {
                    get { return !AsMapAny.ContainsKey("weapon") ? null : new global::WebApi.Decoder.CommonWeaponV2Type(AsMapAny["weapon"]); }
                }
            }
        }
    }

    /// <summary>
    /// Envelope for the remodel response: a before/after pair plus a shared-shape inventory.
    /// </summary>
    public sealed class Remodel : YamlSchemaBakedClassGenerator.BakedBaseOuter<global::WebApi.Decoder.Api.Armament.Remodel>
    {
        public Remodel(object yaml) : base(yaml)
        {
        }

        public string Debug
        {
            get { return !AsMapAny.ContainsKey("debug") ? null : asMapString("debug"); }
        }

        public long? ExpireAt
        {
            get { return AsMapAny.ContainsKey("expire_at") ? new long?(asMapInteger("expire_at")) : null; }
        }

        public long? ReqId
        {
            get { return AsMapAny.ContainsKey("req_id") ? new long?(asMapInteger("req_id")) : null; }
        }

        /// <summary>
        /// Required nested object, wrapped anew on every access.
        /// </summary>
        public global::WebApi.Decoder.Api.Armament.Remodel.ResultType Result
        {
            get
            { 
               object item = AsMapAny["result"];
               return item == null ? null : new global::WebApi.Decoder.Api.Armament.Remodel.ResultType(item);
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
            get { return !AsMapAny.ContainsKey("session_id") ? null : asMapString("session_id"); }
        }

        /// <summary>
        /// Unlike Enhance, its inventory uses the shared CommonInventoryType and there is no second
        /// inventory.
        /// </summary>
        public sealed class ResultType : global::JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml)
            {
            }

            public global::WebApi.Decoder.Api.Armament.Remodel.ResultType.AfterType After
            {
                get
                { 
                   object item = AsMapAny["after"];
                   return item == null ? null : new global::WebApi.Decoder.Api.Armament.Remodel.ResultType.AfterType(item);
                }
            }

            public global::WebApi.Decoder.Api.Armament.Remodel.ResultType.BeforeType Before
            {
                get
                { 
                   object item = AsMapAny["before"];
                   return item == null ? null : new global::WebApi.Decoder.Api.Armament.Remodel.ResultType.BeforeType(item);
                }
            }

            /// <summary>
            /// Read through the indexer with no ContainsKey guard, and null only for an explicit
            /// null value.
            /// </summary>
            public global::WebApi.Decoder.CommonInventoryType Inventory
            {
                get
                { 
                   object item = AsMapAny["inventory"];
                   return item == null ? null : new global::WebApi.Decoder.CommonInventoryType(item);
                }
            }

            /// <summary>
            /// Equipment and weapon, each optional and each null when its key is missing.
            /// </summary>
            public sealed class AfterType : global::JsonSchemaBakedClassGenerator.BakedBase
            {
                public AfterType(object yaml) : base(yaml)
                {
                }

                public global::WebApi.Decoder.CommonEquipmentV2Type Equipment
                {
                    get { return !AsMapAny.ContainsKey("equipment") ? null : new global::WebApi.Decoder.CommonEquipmentV2Type(AsMapAny["equipment"]); }
                }

                public global::WebApi.Decoder.CommonWeaponV2Type Weapon
                {
                    get { return !AsMapAny.ContainsKey("weapon") ? null : new global::WebApi.Decoder.CommonWeaponV2Type(AsMapAny["weapon"]); }
                }
            }

            /// <summary>
            /// Mirrors AfterType, so the before and after values can be compared property for
            /// property.
            /// </summary>
            public sealed class BeforeType : global::JsonSchemaBakedClassGenerator.BakedBase
            {
                public BeforeType(object yaml) : base(yaml)
                {
                }

                public global::WebApi.Decoder.CommonEquipmentV2Type Equipment
                {
                    get { return !AsMapAny.ContainsKey("equipment") ? null : new global::WebApi.Decoder.CommonEquipmentV2Type(AsMapAny["equipment"]); }
                }

                public global::WebApi.Decoder.CommonWeaponV2Type Weapon
                {
                    get { return !AsMapAny.ContainsKey("weapon") ? null : new global::WebApi.Decoder.CommonWeaponV2Type(AsMapAny["weapon"]); }
                }
            }
        }
    }

    /// <summary>
    /// Envelope for the sell response. Its result lists the removed item numbers along with
    /// inventory, resources and optional rewards.
    /// </summary>
    public sealed class Sell : YamlSchemaBakedClassGenerator.BakedBaseOuter<global::WebApi.Decoder.Api.Armament.Sell>
    {
        public Sell(object yaml) : base(yaml)
        {
        }

        public string Debug
        {
            get { return !AsMapAny.ContainsKey("debug") ? null : asMapString("debug"); }
        }

        public long? ExpireAt
        {
            get { return AsMapAny.ContainsKey("expire_at") ? new long?(asMapInteger("expire_at")) : null; }
        }

        public long? ReqId
        {
            get { return AsMapAny.ContainsKey("req_id") ? new long?(asMapInteger("req_id")) : null; }
        }

        /// <summary>
        /// A new Sell.ResultType is built from the "result" value on each read, or null is returned
        /// if that value is null.
        /// </summary>
        public global::WebApi.Decoder.Api.Armament.Sell.ResultType Result
        {
            get
            { 
               object item = AsMapAny["result"];
               return item == null ? null : new global::WebApi.Decoder.Api.Armament.Sell.ResultType(item);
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
            get { return !AsMapAny.ContainsKey("session_id") ? null : asMapString("session_id"); }
        }

        /// <summary>
        /// Has no before/after pair: only the final inventory and resources plus what was removed
        /// or granted.
        /// </summary>
        public sealed class ResultType : global::JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml)
            {
            }

            public global::WebApi.Decoder.CommonInventoryType Inventory
            {
                get
                { 
                   object item = AsMapAny["inventory"];
                   return item == null ? null : new global::WebApi.Decoder.CommonInventoryType(item);
                }
            }

            /// <summary>
            /// Plain integer list taken straight from asMapArrayInteger, with no presence check.
            /// </summary>
            public IList<long> LostEquipmentNumbers
            {
                get { return asMapArrayInteger("lost_equipment_numbers"); }
            }

            public IList<long> LostWeaponNumbers
            {
                get { return asMapArrayInteger("lost_weapon_numbers"); }
            }

            /// <summary>
            /// Required: read through the indexer and wrapped unless the value is null.
            /// </summary>
            public global::WebApi.Decoder.CommonResourceType Resource
            {
                get
                { 
                   object item = AsMapAny["resource"];
                   return item == null ? null : new global::WebApi.Decoder.CommonResourceType(item);
                }
            }

            /// <summary>
            /// Unlike the arbeit Rewards, this getter is guarded. A missing "rewards" key gives
            /// null rather than a list, while an empty array gives an empty list, so callers can
            /// tell the two apart.
            /// </summary>
            public IList<CommonRewardType> Rewards
            {
                get { return !AsMapAny.ContainsKey("rewards") ? null : asMapArrayAny("rewards").Select(i => i == null ? null : new global::WebApi.Decoder.CommonRewardType(i)).ToList(); }
            }
        }
    }

    /// <summary>
    /// Envelope for the favorite toggle response. It has no nested ResultType class.
    /// </summary>
    public sealed class SetFavorite : YamlSchemaBakedClassGenerator.BakedBaseOuter<global::WebApi.Decoder.Api.Armament.SetFavorite>
    {
        public SetFavorite(object yaml) : base(yaml)
        {
        }

        public string Debug
        {
            get { return !AsMapAny.ContainsKey("debug") ? null : asMapString("debug"); }
        }

        public long? ExpireAt
        {
            get { return AsMapAny.ContainsKey("expire_at") ? new long?(asMapInteger("expire_at")) : null; }
        }

        public long? ReqId
        {
            get { return AsMapAny.ContainsKey("req_id") ? new long?(asMapInteger("req_id")) : null; }
        }

        /// <summary>
        /// Exposes the result as the untyped dictionary from asMapMapAny, so callers look up keys
        /// and cast values themselves.
        /// </summary>
        public Dictionary<string, object> Result
        {
            get { return asMapMapAny("result"); }
        }

        /// <summary>
        /// Required status code, read with no presence check like in the other envelopes.
        /// </summary>
        public long ResultCode
        {
            get { return asMapInteger("result_code"); }
        }

        public long ServerTime
        {
            get { return asMapInteger("server_time"); }
        }

        /// <summary>
        /// Optional: null when "session_id" is absent.
        /// </summary>
        public string SessionId
        {
            get { return !AsMapAny.ContainsKey("session_id") ? null : asMapString("session_id"); }
        }
    }
}
