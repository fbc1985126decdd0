/*
 * Reads a decoded response map through typed properties. The nested result map exposes two integer
 * lists, fails and successes, through ResultType. Values are read from the map on each access
 * rather than stored.
 */
using System.Collections.Generic;
using System.Text;
namespace WebApi.Decoder.Api.Matching
{
public sealed class Invite:YamlSchemaBakedClassGenerator.BakedBaseOuter<Invite>
{
    public Invite(object yaml):base(yaml)
    {
    }
    static Invite()
    {
    }
    public string Debug{get{return AsMapAny.ContainsKey("debug")? asMapString("debug") :null;}}
    public long? ExpireAt{get{return AsMapAny.ContainsKey("expire_at")? (long?) asMapInteger("expire_at") :null;}}
    public long? ReqId{get{return AsMapAny.ContainsKey("req_id")? (long?) asMapInteger("req_id") :null;}}
    public ResultType Result{get{object o=AsMapAny["result"]; return  o==null? null :new ResultType(o);}}
        public long ResultCode{get{return asMapInteger("result_code");}}
        public long ServerTime{get{return asMapInteger("server_time");}}
    public string SessionId{get{return AsMapAny.ContainsKey("session_id")? asMapString("session_id") :null;}}
    
    
    public sealed class ResultType:JsonSchemaBakedClassGenerator.BakedBase
{
public ResultType(object yaml):base(yaml)
{
}
/// <summary>
/// Fails and Successes have no presence check, so both keys are treated as required in the result
/// map.
/// </summary>
public IList<long> Fails{get{return asMapArrayInteger("fails");}}
public IList<long> Successes{get{return asMapArrayInteger("successes");}}
}
}
}
