/*
 * Exposes a decoded response map as typed properties, where the result map holds before and after
 * snapshots. ResultType reads each snapshot through AfterType or BeforeType. Both share one
 * layout: a capacities entry as CommonCapacitiesType and a resource entry as CommonResourceType.
 * Each property reads the underlying map on access.
 */
using System.Text;
namespace WebApi.Decoder.Api.Memoca
{
public sealed class ExtendCapacity:YamlSchemaBakedClassGenerator.BakedBaseOuter<ExtendCapacity>
{
    public ExtendCapacity(object yaml):base(yaml)
    {
    }
    static ExtendCapacity()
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
/// Uses the indexer with no ContainsKey check, so null is returned only when the stored after value
/// is null.
/// </summary>
public AfterType After{get{object o=AsMapAny["after"]; return  o==null? null :new AfterType(o);}}
/// <summary>
/// Mirrors BeforeType field for field, so keep the two in step when changing either.
/// </summary>
public sealed class AfterType:JsonSchemaBakedClassGenerator.BakedBase
{
public AfterType(object yaml):base(yaml)
{
}
public CommonCapacitiesType Capacities{get{object o=AsMapAny["capacities"]; return  o==null? null :new CommonCapacitiesType(o);}}
public CommonResourceType Resource{get{object o=AsMapAny["resource"]; return  o==null? null :new CommonResourceType(o);}}
}
public BeforeType Before{get{object o=AsMapAny["before"]; return  o==null? null :new BeforeType(o);}}
public sealed class BeforeType:JsonSchemaBakedClassGenerator.BakedBase
{
public BeforeType(object yaml):base(yaml)
{
}
/// <summary>
/// Capacities and Resource return null only when the stored value is null, the same rule as in
/// AfterType.
/// </summary>
public CommonCapacitiesType Capacities{get{object o=AsMapAny["capacities"]; return  o==null? null :new CommonCapacitiesType(o);}}
public CommonResourceType Resource{get{object o=AsMapAny["resource"]; return  o==null? null :new CommonResourceType(o);}}
}
}
}
}
