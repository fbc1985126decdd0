
/*
 * Wraps the stage end response as typed properties over the decoded node. Besides the shared
 * envelope fields, ResultType exposes a detail read without a presence check and optional tutorial
 * progress. Each is wrapped anew on every access.
 */
namespace WebApi.Decoder.Api.Singlequest
{
    /// <summary>
    /// ステージクリア報酬を返します。この報酬獲得の演出はクライアントで操作できます。
    /// </summary>
    public sealed class EndStage : YamlSchemaBakedClassGenerator.BakedBaseOuter<EndStage>
    {
        /// <summary>
        /// Every property below reads from the node passed in here.
        /// </summary>
        public EndStage(object yaml) : base(yaml)
        {
        }
        /// <summary>
        /// デバッグ情報
        /// </summary>
        public string Debug
        {
            get
            {
                // Debug is null when the debug key is missing.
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
                // req_id may be absent, which gives null.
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
                // Only a stored null becomes a null Result; the key's presence is not checked.
                var jsonBaked = this.AsMapAny["result"];
                return jsonBaked == null ? null : new ResultType(jsonBaked);
            }
        }
        public long ResultCode
        {
            get
            {
                // result_code is read as a required long.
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
                // Null for a missing session_id; otherwise the string from asMapString.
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
            public CommonSingleEndStageOutputDetailType Detail
            {
                get
                {
                    // detail is read by indexer with only a null-value check, whereas
                    // TutorialProgress below tests ContainsKey first.
                    var jsonBaked = this.AsMapAny["detail"];
                    return jsonBaked == null ? null : new CommonSingleEndStageOutputDetailType(jsonBaked);
                }
            }
            public CommonTutorialProgressType TutorialProgress
            {
                get
                {
                    // A missing tutorial_progress key yields null; a present one is wrapped in a
                    // new object on each read.
                    return
                        !this.AsMapAny.ContainsKey("tutorial_progress")
                        ? null
                        : new CommonTutorialProgressType(this.AsMapAny["tutorial_progress"])
                        ;
                }
            }
        }
    }
}
