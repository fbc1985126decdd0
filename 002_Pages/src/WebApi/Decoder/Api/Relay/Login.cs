/*
 * Exposes a decoded relay login response through typed getters nested two levels deep. ResultType
 * leads to AgentsType, which holds two server lists, and to CipherType, which holds string and
 * integer fields. Every field inside the nested types is read with no ContainsKey check. Each
 * access builds new wrapper objects over the same underlying map.
 */
using System.Linq;
namespace WebApi.Decoder.Api.Relay
{
    public sealed class Login : YamlSchemaBakedClassGenerator.BakedBaseOuter<Login>
    {
        public Login(object yaml) : base(yaml) { }
        static Login() { }
        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?)null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : (long?)null; } }
        /// <summary>
        /// Result, Agents and Cipher all use the same pattern: the value is indexed directly and
        /// wrapped only when it is not null.
        /// </summary>
        public ResultType Result { get { var g = AsMapAny["result"]; return g == null ? null : new ResultType(g); } }
        public long ResultCode { get { return asMapInteger("result_code"); } }
        public long ServerTime { get { return asMapInteger("server_time"); } }
        public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
        
        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml) { }
            public AgentsType Agents { get { var g = AsMapAny["agents"]; return g == null ? null : new AgentsType(g); } }
            public CipherType Cipher { get { var g = AsMapAny["cipher"]; return g == null ? null : new CipherType(g); } }
            public sealed class AgentsType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public AgentsType(object yaml) : base(yaml) { }
                /// <summary>
                /// Rpc and Udp are separate required arrays. Both are mapped element by element
                /// into CommonAgentServerType, with null elements kept as null entries.
                /// </summary>
                public System.Collections.Generic.IList<CommonAgentServerType> Rpc { get { return asMapArrayAny("rpc").Select(i => i == null ? null : new CommonAgentServerType(i)).ToList(); } }
                public System.Collections.Generic.IList<CommonAgentServerType> Udp { get { return asMapArrayAny("udp").Select(i => i == null ? null : new CommonAgentServerType(i)).ToList(); } }
            }
            public sealed class CipherType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public CipherType(object yaml) : base(yaml) { }
                /// <summary>
                /// Key, MacKey and Nonce are returned exactly as stored strings, with no decoding
                /// or length checks in this code.
                /// </summary>
                public string Key { get { return asMapString("key"); } }
                public string MacKey { get { return asMapString("mac_key"); } }
                public string Nonce { get { return asMapString("nonce"); } }
                public long Seq { get { return asMapInteger("seq"); } }
                /// <summary>
                /// This required session_id lives in the cipher map. It is separate from the
                /// optional session_id on the outer response, and the two are read from different
                /// maps.
                /// </summary>
                public string SessionId { get { return asMapString("session_id"); } }
            }
        }
    }
}
