/*
 * Gives typed read access to a decoded response map. The outer class reads the top-level keys, and
 * ResultType reads the nested result map, wrapping its lobby entry as CommonLobbyType. Every
 * property reads the map when it is accessed.
 */
using System.Text;
namespace WebApi.Decoder.Api.Matching
{
public sealed class InquiryRejoinableLobby:YamlSchemaBakedClassGenerator.BakedBaseOuter<InquiryRejoinableLobby>
{
    public InquiryRejoinableLobby(object yaml):base(yaml)
    {
    }
    static InquiryRejoinableLobby()
    {
    }
    public string Debug{get{return AsMapAny.ContainsKey("debug")? asMapString("debug") :null;}}
    public long? ExpireAt{get{return AsMapAny.ContainsKey("expire_at")? (long?) asMapInteger("expire_at") :null;}}
    public long? ReqId{get{return AsMapAny.ContainsKey("req_id")? (long?) asMapInteger("req_id") :null;}}
    /// <summary>
    /// Unlike the optional keys above, there is no ContainsKey check here, so null is returned only
    /// when the stored value is null.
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
public CommonLobbyType Lobby{get{return AsMapAny.ContainsKey("lobby")? new CommonLobbyType(AsMapAny["lobby"]) :null;}}
public long State{get{return asMapInteger("state");}}
}
}
}
