/*
 * Decodes the API server status response into typed properties, reading each key from the stored
 * node whenever a getter is called. Besides the shared envelope, ResultType offers an asset
 * version, login count and limit, the status list and the forced update level. The counts and the
 * asset version are optional and come back null when missing. The list and the level are read
 * unconditionally.
 */
using System.Linq;
using System.Collections.Generic;

namespace WebApi.Decoder.Api.Server
{
    /// <summary>
    /// APIサーバーの稼働状態を返します。1分以上応答できない場合はタイムアウトです。
    /// </summary>
    public sealed class Status : YamlSchemaBakedClassGenerator.BakedBaseOuter<Status>
    {
        public Status(object yaml) : base(yaml)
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
                // Absent req_id gives null; the cast makes both conditional branches long?.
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
                // Read by indexer rather than guarded by ContainsKey, so only a stored null turns
                // into a null Result; otherwise a new ResultType is made each time.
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
                // Optional: a missing session_id gives null rather than a call to asMapString.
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
            /// アセットバンドルのバージョンや格納先のURL
            /// </summary>
            public CommonAssetVersionType AssetVersion
            {
                get
                {
                    // Built only when asset_version exists, and rebuilt as a new object on every
                    // access.
                    return
                        !this.AsMapAny.ContainsKey("asset_version")
                        ? null
                        : new CommonAssetVersionType(this.AsMapAny["asset_version"])
                        ;
                }
            }
            /// <summary>
            /// ログイン人数の上限
            /// </summary>
            public long? LimitCount
            {
                get
                {
                    // LimitCount and OnlineCount are each null when their key is absent, so check
                    // HasValue before comparing them. If either is null, the lifted comparison
                    // OnlineCount >= LimitCount evaluates to false.
                    return
                        this.AsMapAny.ContainsKey("limit_count")
                        ? this.asMapInteger("limit_count")
                        : (long?)null
                        ;
                }
            }
            /// <summary>
            /// ログイン人数
            /// </summary>
            public long? OnlineCount
            {
                get
                {
                    return
                        this.AsMapAny.ContainsKey("online_count")
                        ? this.asMapInteger("online_count")
                        : (long?)null
                        ;
                }
            }
            /// <summary>
            /// 状態のリスト
            /// </summary>
            public IList<CommonMaintenanceStatusType> Statuses
            {
                get
                {
                    // Null elements stay null, keeping positions: two entries with the second null
                    // yield a list of Count 2 whose element 1 is null.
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
                    // No presence check; the value is returned as a plain long.
                    return this.asMapInteger("versionup_status");
                }
            }
        }
    }
}
