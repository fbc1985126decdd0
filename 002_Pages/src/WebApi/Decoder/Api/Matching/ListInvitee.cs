/*
 * Exposes a decoded response map as typed properties. ResultType maps the result's invitees array
 * to a list of CommonOtherUserType.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
namespace WebApi.Decoder.Api.Matching
{
public sealed class ListInvitee:YamlSchemaBakedClassGenerator.BakedBaseOuter<ListInvitee>
{
    public ListInvitee(object yaml):base(yaml)
    {
    }
    static ListInvitee()
    {
    }
    public string Debug{get{return AsMapAny.ContainsKey("debug")? asMapString("debug") :null;}}
    public long? ExpireAt{get{return AsMapAny.ContainsKey("expire_at")? (long?) asMapInteger("expire_at") :null;}}
    public long? ReqId{get{return AsMapAny.ContainsKey("req_id")? (long?) asMapInteger("req_id") :null;}}
    /// <summary>
    /// Reads result straight from the map, so null is returned only if the stored value itself is
    /// null.
    /// </summary>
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
/// Each access projects the array into a fresh list, keeping null entries as null and preserving
/// element order.
/// </summary>
public IList<CommonOtherUserType> Invitees{get{return asMapArrayAny("invitees").Select(i=>i==null? null :new CommonOtherUserType(i)).ToList();}}
}
}
}
