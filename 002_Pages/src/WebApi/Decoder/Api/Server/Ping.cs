
/*
 * Wraps the ping response: the common envelope fields plus a result holding a single status
 * string, each read from the decoded node when accessed.
 */
namespace WebApi.Decoder.Api.Server
{
    /// <summary>
    /// Webのアプリケーションの生死監視APIです
    /// </summary>
    public sealed class Ping : YamlSchemaBakedClassGenerator.BakedBaseOuter<Ping>
    {
        /// <summary>
        /// Every property reads from the node passed in here; nothing else is set up.
        /// </summary>
        public Ping(object yaml) : base(yaml)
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
                // Yields null when expire_at is absent, else the integer read by asMapInteger.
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
                // A null result value gives a null ResultType; absence of the key is not tested
                // here and is left to the AsMapAny indexer.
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
                // server_time is read without a guard and returned as a plain long.
                return this.asMapInteger("server_time");
            }
        }
        public string SessionId
        {
            get
            {
                // session_id is optional and reads as null when missing.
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
            /// pongが返ってきた場合は死んでいない
            /// </summary>
            public string Status
            {
                get
                {
                    // Required read with no presence check; the text is returned as is, with no
                    // parsing into another type here.
                    return this.asMapString("status");
                }
            }
        }
    }
}
