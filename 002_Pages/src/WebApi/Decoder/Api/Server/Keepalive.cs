/*
 * Exposes a keepalive response as typed properties, reading each field from the decoded node on
 * every access. The envelope fields match the other response wrappers. ResultType wraps the result
 * sub-map, and its statuses list and versionup_status value are read without presence checks.
 */
using System.Linq;
using System.Collections.Generic;

namespace WebApi.Decoder.Api.Server
{
    /// <summary>
    /// メンテナンス一覧
    /// </summary>
    public sealed class Keepalive : YamlSchemaBakedClassGenerator.BakedBaseOuter<Keepalive>
    {
        public Keepalive(object yaml) : base(yaml)
        {
        }
        /// <summary>
        /// デバッグ情報
        /// </summary>
        public string Debug
        {
            get
            {
                // Returns null when debug is missing, so the string helper runs only for keys that
                // exist.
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
                // An absent expire_at maps to null; the cast on null is what lets the conditional
                // yield long?.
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
                // result is fetched straight from AsMapAny. A present null gives a null
                // ResultType; any other value is wrapped in a new ResultType on each read.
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
            /// <summary>
            /// 状態のリスト
            /// </summary>
            public IList<CommonMaintenanceStatusType> Statuses
            {
                get
                {
                    // Null array entries are kept as null in place so indexes line up with the
                    // source; a fresh list is built on each call.
                    return this.asMapArrayAny("statuses").Select(i => i == null ? null : new CommonMaintenanceStatusType(i)).ToList();
                }
            }
            /// <summary>
            /// バージョン強制アップレベル
            /// </summary>
            public long VersionupStatus
            {
                get
                {
                    return this.asMapInteger("versionup_status");
                }
            }
        }
    }
}
