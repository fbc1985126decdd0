/*
 * Exposes a decoded response map as typed properties. ResultType reads only the nested lobby
 * entry, as CommonLobbyType.
 */
using System.Text;
namespace WebApi.Decoder.Api.Matching
{
public sealed class RefuseLobby:YamlSchemaBakedClassGenerator.BakedBaseOuter<RefuseLobby>
{
    public RefuseLobby(object yaml):base(yaml)
    {
    }
    static RefuseLobby()
    {
    }
    public string Debug{get{return AsMapAny.ContainsKey("debug")? asMapString("debug") :null;}}
    public long? ExpireAt{get{return AsMapAny.ContainsKey("expire_at")? (long?) asMapInteger("expire_at") :null;}}
    public long? ReqId{get{return AsMapAny.ContainsKey("req_id")? (long?) asMapInteger("req_id") :null;}}
    public ResultType Result{get{object o=AsMapAny["result"]; return  o==null? null :new ResultType(o);}}
        public long ResultCode{get{return asMapInteger("result_code");}}
        /// <summary>
        /// ServerTime has no presence check, so the key is treated as required in the map.
        /// </summary>
        public long ServerTime{get{return asMapInteger("server_time");}}
    public string SessionId{get{return AsMapAny.ContainsKey("session_id")? asMapString("session_id") :null;}}
    
    
    public sealed class ResultType:JsonSchemaBakedClassGenerator.BakedBase
{
public ResultType(object yaml):base(yaml)
{
}
/// <summary>
/// Unlike the lobby accessors in the other responses here, this one uses the indexer with no
/// ContainsKey check. Null is returned only when the stored value is null.
/// </summary>
public CommonLobbyType Lobby{get{object o=AsMapAny["lobby"]; return  o==null? null :new CommonLobbyType(o);}}
}
}
}
