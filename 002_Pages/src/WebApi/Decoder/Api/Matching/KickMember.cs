/*
 * Exposes a decoded response map as typed properties. Its nested result map carries only an
 * integer state, which is read through ResultType.
 */
using System.Text;
namespace WebApi.Decoder.Api.Matching
{
public sealed class KickMember:YamlSchemaBakedClassGenerator.BakedBaseOuter<KickMember>
{
    public KickMember(object yaml):base(yaml)
    {
    }
    static KickMember()
    {
    }
    public string Debug{get{return AsMapAny.ContainsKey("debug")? asMapString("debug") :null;}}
    public long? ExpireAt{get{return AsMapAny.ContainsKey("expire_at")? (long?) asMapInteger("expire_at") :null;}}
    public long? ReqId{get{return AsMapAny.ContainsKey("req_id")? (long?) asMapInteger("req_id") :null;}}
    public ResultType Result{get{object o=AsMapAny["result"]; return  o==null? null :new ResultType(o);}}
        /// <summary>
        /// ResultCode and ServerTime read their keys without a presence check, so both are treated
        /// as required, unlike the nullable fields around them.
        /// </summary>
        public long ResultCode{get{return asMapInteger("result_code");}}
        public long ServerTime{get{return asMapInteger("server_time");}}
    public string SessionId{get{return AsMapAny.ContainsKey("session_id")? asMapString("session_id") :null;}}
    
    
    public sealed class ResultType:JsonSchemaBakedClassGenerator.BakedBase
{
public ResultType(object yaml):base(yaml)
{
}
public long State{get{return asMapInteger("state");}}
}
}
}
