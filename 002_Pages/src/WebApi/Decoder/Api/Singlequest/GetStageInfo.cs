/*
 * Wraps the stage info response, turning the decoded node into typed lists of advantage units,
 * preset units and supporters under Result. Each list is rebuilt from the node on every call.
 * preset_units is the only one of the three lists guarded by ContainsKey, so it alone comes back
 * null when its key is missing.
 */
using System.Linq;
using System.Collections.Generic;

namespace WebApi.Decoder.Api.Singlequest
{
    /// <summary>
    /// ステージで編成できる情報を返します
    /// </summary>
    public sealed class GetStageInfo : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetStageInfo>
    {
        /// <summary>
        /// The node passed here backs every property; nothing is copied out ahead of time.
        /// </summary>
        public GetStageInfo(object yaml) : base(yaml)
        {
        }
        /// <summary>
        /// デバッグ情報
        /// </summary>
        public string Debug
        {
            get
            {
                return
                    !this.AsMapAny.ContainsKey("debug")
                    ? null
                    : this.asMapString("debug")
                    ;
            }
        }
        public long? ExpireAt
        {
            get
            {
                // The conditional needs the (long?)null cast so that a missing expire_at returns
                // null.
                return
                    this.AsMapAny.ContainsKey("expire_at")
                    ? this.asMapInteger("expire_at")
                    : (long?)null
                    ;
            }
        }
        public long? ReqId
        {
            get
            {
                return
                    this.AsMapAny.ContainsKey("req_id")
                    ? this.asMapInteger("req_id")
                    : (long?)null
                    ;
            }
        }
        public ResultType Result
        {
            get
            {
                // result is read by indexer; a null value gives a null Result, and any other value
                // is wrapped in a new ResultType.
                var jsonBaked = this.AsMapAny["result"];
                return jsonBaked == null ? null : new ResultType(jsonBaked);
            }
        }
        public long ResultCode
        {
            get
            {
                return this.asMapInteger("result_code");
            }
        }
        public long ServerTime
        {
            get
            {
                // server_time is read with no null case.
                return this.asMapInteger("server_time");
            }
        }
        public string SessionId
        {
            get
            {
                // session_id is optional; a missing key gives null.
                return
                    !this.AsMapAny.ContainsKey("session_id")
                    ? null
                    : this.asMapString("session_id")
                    ;
            }
        }
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml) { }
            /// <summary>
            /// 演者の有利属性組み合わせなど
            /// </summary>
            public IList<CommonAdvantageUnitType> AdvantageUnits
            {
                get
                {
                    // Read without a presence check; null entries map to null so indexes match the
                    // source array.
                    return this.asMapArrayAny("advantage_units").Select(i => i == null ? null : new CommonAdvantageUnitType(i)).ToList();
                }
            }
            /// <summary>
            /// ステージが指定したプリセット班別の情報
            /// </summary>
            public IList<CommonPresetUnitType> PresetUnits
            {
                get
                {
                    // preset_units may be absent, giving null rather than an empty list, so check
                    // for null before iterating.
                    return
                        !this.AsMapAny.ContainsKey("preset_units")
                        ? null
                        : this.asMapArrayAny("preset_units").Select(i => i == null ? null : new CommonPresetUnitType(i)).ToList()
                        ;
                }
            }
            public IList<CommonSupporterType> Supporters
            {
                get
                {
                    // Each call runs Select and ToList again, producing a new list of new
                    // CommonSupporterType wrappers.
                    return this.asMapArrayAny("supporters").Select(i => i == null ? null : new CommonSupporterType(i)).ToList();
                }
            }
        }
    }
}
