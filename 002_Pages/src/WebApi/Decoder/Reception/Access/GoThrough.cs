/*
 * Decodes the reply to the access check that returns the servers to connect to. The reply holds
 * result_code, server_time and a result map whose envs array holds one map per server. No value is
 * cached, so each read of Result or Envs wraps the map again and builds a new list. Within a
 * server entry, apk_address and ssl_pinning may be absent, and their getters report that as null
 * instead of reading the key.
 */
using System.Linq;
using System.Collections.Generic;

namespace WebApi.Decoder.Reception.Access
{
    /// <summary>
    /// 認証情報を確認し、接続先サーバの一覧を返します
    /// </summary>
    public sealed class GoThrough : YamlSchemaBakedClassGenerator.BakedBaseOuter<GoThrough>
    {
        public GoThrough(object yaml) : base(yaml)
        {
        }
        public ResultType Result
        {
            get
            {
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
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml) { }
            /// <summary>
            /// 接続先サーバの一覧
            /// </summary>
            public IList<EnvType> Envs
            {
                get
                {
                    // Null entries of envs stay null in the list, so each element may be null.
                    return this.asMapArrayAny("envs").Select(i => i == null ? null : new EnvType(i)).ToList();
                }
            }
        }
        public sealed class EnvType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public EnvType(object yaml) : base(yaml) { }
            public string Name { get { return this.asMapString("name"); } }
            public string AssetAddress { get { return this.asMapString("asset_address"); } }
            public string ApiAddress { get { return this.asMapString("api_address"); } }
            /// <summary>
            /// asMapString is reached only when the key exists, so a server entry without
            /// apk_address gives null.
            /// </summary>
            public string ApkAddress { get { return !this.AsMapAny.ContainsKey("apk_address") ? null : this.asMapString("apk_address"); } }
            public string BootMode { get { return this.asMapString("boot_mode"); } }
            public string DbVersion { get { return this.asMapString("db_version"); } }
            /// <summary>
            /// There are three states: true or false when ssl_pinning is sent, and null when it is
            /// absent, so "not sent" stays apart from an explicit false.
            /// </summary>
            public bool? IsSslPinning { get { return this.AsMapAny.ContainsKey("ssl_pinning") ? this.asMapBoolean("ssl_pinning") : (bool?)null; } }
        }
    }
}
