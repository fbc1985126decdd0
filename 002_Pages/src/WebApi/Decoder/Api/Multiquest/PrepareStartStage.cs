/*
 * Reads a decoded map through typed getters laid out like PrepareEndStage. These are the top-level
 * fields, then a result with a Status and an optional Detail exposing one "game_id" string.
 * Nothing is cached; each read goes back to the map and builds a new wrapper.
 */
namespace WebApi.Decoder.Api.Multiquest
{
    public sealed class PrepareStartStage
    : YamlSchemaBakedClassGenerator.BakedBaseOuter<PrepareStartStage>
    {
        public PrepareStartStage(object yaml) : base(yaml)
        {
        }

        static PrepareStartStage()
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

        /// <summary>
        /// Nullable: gives null for a missing "expire_at", and ReqId below does the same for
        /// "req_id".
        /// </summary>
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
                // No ContainsKey guard here, unlike Detail inside ResultType; a present null value
                // is the only path to null.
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
                    // Guarded by the key, so an absent "detail" gives null, while a present null
                    // value still builds a DetailType.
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

                public string GameId
                {
                    // A plain asMapString read; no null-or-missing handling is added at this
                    // level.
                    get { return asMapString("game_id"); }
                }
            }
        }
    }
}
