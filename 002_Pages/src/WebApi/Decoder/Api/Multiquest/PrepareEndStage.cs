/*
 * Presents a decoded map as typed objects with the same top-level getters as the other stage
 * classes. Its result node carries only a Status and an optional Detail holding a single game id.
 * Every property reads the map again and returns a new wrapper, and this class adds no fields of
 * its own.
 */
namespace WebApi.Decoder.Api.Multiquest
{
    public sealed class PrepareEndStage
    : YamlSchemaBakedClassGenerator.BakedBaseOuter<PrepareEndStage>
    {
        public PrepareEndStage(object yaml) : base(yaml)
        {
        }

        static PrepareEndStage()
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

        /// <summary>
        /// A "result" key holding null gives null; the key itself is not tested first.
        /// </summary>
        public ResultType Result
        {
            get
            {
                var v = AsMapAny["result"];

                return v != null
                    ? new ResultType(v)
                    : null;
            }
        }

        /// <summary>
        /// "result_code" and "server_time" are read unguarded as plain longs, unlike the nullable
        /// ExpireAt and ReqId above.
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
                    // Null when "detail" is absent, so check it before reading GameId.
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

                /// <summary>
                /// Read with no key check; once a Detail exists, "game_id" is expected inside it.
                /// </summary>
                public string GameId
                {
                    get { return asMapString("game_id"); }
                }
            }
        }
    }
}
