/*
 * Wraps the supporter list response: the shared envelope fields plus a result holding one
 * supporters list, all read from the decoded node when a getter runs.
 */
using System.Linq;
using System.Collections.Generic;

namespace WebApi.Decoder.Api.Singlequest
{
    /// <summary>
    /// サポートリストを返します
    /// </summary>
    public sealed class GetSupporters : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetSupporters>
    {
        public GetSupporters(object yaml) : base(yaml)
        {
        }
        /// <summary>
        /// デバッグ情報
        /// </summary>
        public string Debug
        {
            get
            {
                // Null for a missing debug key; the string helper only sees keys that exist.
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
                // A missing expire_at yields null through the (long?)null branch.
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
                // The same rule holds for req_id: absent gives null.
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
                // No ContainsKey guard here; only a stored null gives a null Result.
                var jsonBaked = this.AsMapAny["result"];
                return jsonBaked == null ? null : new ResultType(jsonBaked);
            }
        }
        public long ResultCode
        {
            get
            {
                // result_code is a required read returned as a plain long.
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
            /// <summary>
            /// Hands the result sub-map to the base, and Supporters reads from it.
            /// </summary>
            public ResultType(object yaml) : base(yaml) { }
            /// <summary>
            /// サポートの基本情報リスト
            /// </summary>
            public IList<CommonSupporterType> Supporters
            {
                get
                {
                    // supporters is read without a presence check. Null entries stay null, so [a,
                    // null] yields Count 2, and a new list is built each time.
                    return this.asMapArrayAny("supporters").Select(i => i == null ? null : new CommonSupporterType(i)).ToList();
                }
            }
        }
    }
}
