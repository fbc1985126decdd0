/*
 * Exposes a decoded response map as typed properties. ResultType reads the result map's lobby
 * entry as CommonLobbyType and its state integer.
 */
using System.Text;
namespace WebApi.Decoder.Api.Matching
{
public sealed class RejoinLobby:YamlSchemaBakedClassGenerator.BakedBaseOuter<RejoinLobby>
{
    public RejoinLobby(object yaml):base(yaml)
    {
    }
    static RejoinLobby()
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
/// Returns null when the lobby key is missing. Otherwise each access wraps the map value in a new
/// CommonLobbyType.
/// </summary>
public CommonLobbyType Lobby{get{return AsMapAny.ContainsKey("lobby")? new CommonLobbyType(AsMapAny["lobby"]) :null;}}
/// <summary>
/// State reads its key with no presence check, so the key is treated as required in the result map.
/// </summary>
public long State{get{return asMapInteger("state");}}
}
}
}
