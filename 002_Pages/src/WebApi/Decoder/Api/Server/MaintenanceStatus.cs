/*
 * Wraps the maintenance-state response and turns its decoded fields into typed properties on
 * demand. Nothing is stored beyond the node handed to the constructor, and every getter looks its
 * key up again. ResultType adds optional asset version and operator message fields next to the
 * status list and forced update level. The optional ones come back null when their keys are
 * absent.
 */
using System.Linq;
using System.Collections.Generic;

namespace WebApi.Decoder.Api.Server
{
    /// <summary>
    /// メンテナンスの状態を返します
    /// </summary>
    public sealed class MaintenanceStatus : YamlSchemaBakedClassGenerator.BakedBaseOuter<MaintenanceStatus>
    {
        public MaintenanceStatus(object yaml) : base(yaml)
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
                // req_id is optional: a missing key gives null, and a present one gives the
                // integer from asMapInteger.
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
                // No ContainsKey guard here, unlike Debug and SessionId; only a null value stored
                // under result produces a null Result.
                var jsonBaked = this.AsMapAny["result"];
                return jsonBaked == null ? null : new ResultType(jsonBaked);
            }
        }
        public long ResultCode
        {
            get
            {
                // result_code and server_time are plain long reads with no null case, unlike the
                // optional ExpireAt and ReqId.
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
            /// 実行されたアセットのバージョン情報
            /// </summary>
            public CommonAssetVersionType AssetVersion
            {
                get
                {
                    // The asset version sub-map is wrapped only if its key exists; its value is
                    // then passed to CommonAssetVersionType without a null check.
                    return
                        !this.AsMapAny.ContainsKey("asset_version")
                        ? null
                        : new CommonAssetVersionType(this.AsMapAny["asset_version"])
                        ;
                }
            }
            /// <summary>
            /// 運営からのメッセージ
            /// </summary>
            public string OperationalMessage
            {
                get
                {
                    // Optional message: null when operational_message is missing.
                    return
                        !this.AsMapAny.ContainsKey("operational_message")
                        ? null
                        : this.asMapString("operational_message")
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
                    // Keeps the source order and count; a null entry yields a null element instead
                    // of a wrapper.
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
                    // Read as a required integer; this getter has no fallback when the key is
                    // absent.
                    return this.asMapInteger("versionup_status");
                }
            }
        }
    }
}
