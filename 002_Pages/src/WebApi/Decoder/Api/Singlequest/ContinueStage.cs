
/*
 * Wraps the stage continue response as typed properties over the decoded node. The envelope fields
 * come first. ResultType carries an integer status and an optional detail, and its DetailType in
 * turn wraps the resource sub-map. Each level reads from its own map on every access, so an absent
 * detail stops the chain with null before resource is looked up.
 */
namespace WebApi.Decoder.Api.Singlequest
{
    /// <summary>
    /// ステージのコンテニューをします
    /// </summary>
    public sealed class ContinueStage : YamlSchemaBakedClassGenerator.BakedBaseOuter<ContinueStage>
    {
        public ContinueStage(object yaml) : base(yaml)
        {
        }
        /// <summary>
        /// デバッグ情報
        /// </summary>
        public string Debug
        {
            get
            {
                // Null when debug is missing; asMapString is only reached for a present key.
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
                // ReqId is null when req_id is absent; otherwise it holds the integer value.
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
                // Only a null stored under result gives null here; the key's presence itself is
                // not tested.
                var jsonBaked = this.AsMapAny["result"];
                return jsonBaked == null ? null : new ResultType(jsonBaked);
            }
        }
        public long ResultCode
        {
            get
            {
                // result_code is read without a presence check, as a plain long.
                return this.asMapInteger("result_code");
            }
        }
        public long ServerTime
        {
            get
            {
                return this.asMapInteger("server_time");
            }
        }
        public string SessionId
        {
            get
            {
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
            public DetailType Detail
            {
                get
                {
                    // Detail is optional: a missing detail key returns null, so callers must check
                    // it before reading Resource.
                    return
                        !this.AsMapAny.ContainsKey("detail")
                        ? null
                        : new DetailType(this.AsMapAny["detail"])
                        ;
                }
            }
            /// <summary>
            /// ステージ開始の状態
            /// </summary>
            public long Status
            {
                get
                {
                    // Required integer, returned as long with no null case.
                    return this.asMapInteger("status");
                }
            }
            public sealed class DetailType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public DetailType(object yaml) : base(yaml) { }
                public CommonResourceType Resource
                {
                    get
                    {
                        // Inside a present detail, resource is read by indexer and wrapped unless
                        // its value is null.
                        var jsonBaked = this.AsMapAny["resource"];
                        return jsonBaked == null ? null : new CommonResourceType(jsonBaked);
                    }
                }
            }
        }
    }
}
