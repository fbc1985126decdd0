/*
 * Gives typed access to a parsed map whose "result" section holds only a list of missions. It
 * shares its envelope fields (debug, expire_at, req_id, result_code, server_time, session_id) and
 * their null rules with the other wrappers. Missing optional keys read as null, and required
 * integers are read without a check.
 */
using System.Collections.Generic;
using System.Linq;

namespace WebApi.Decoder.Api.Achievement {
    public sealed class GetMissions : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetMissions> {
        public GetMissions(object yaml) : base(yaml) {
        }

        static GetMissions() {
        }

        public string Debug {
            get {
                return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null;
            }
        }

        public long? ExpireAt {
            get {
                return AsMapAny.ContainsKey("expire_at") ? (long?)(asMapInteger("expire_at")) : null;
            }
        }

        public long? ReqId {
            get {
                return AsMapAny.ContainsKey("req_id") ? (long?)(asMapInteger("req_id")) : null;
            }
        }

        public ResultType Result {
            get {
                var v = AsMapAny["result"];
                return v != null ? new ResultType(v) : null;
            }
        }

        public long ResultCode {
            get {
                return asMapInteger("result_code");
            }
        }

        public long ServerTime {
            get {
                return asMapInteger("server_time");
            }
        }

        public string SessionId {
            get {
                return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null;
            }
        }

        /// <summary>
        /// Its only field uses the same shared mission wrapper as the one that
        /// EndMissions.ResultType.Missions returns.
        /// </summary>
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase {
            public ResultType(object yaml) : base(yaml) {
            }

            public IList<CommonAchievementMissionType> Missions {
                get {
                    // Keeps null elements in place and builds a new list on each read; an empty
                    // "missions" array gives an empty list, not null.
                    return asMapArrayAny("missions").Select(i => i != null ? new CommonAchievementMissionType(i) : null).ToList();
                }
            }
        }
    }
}
