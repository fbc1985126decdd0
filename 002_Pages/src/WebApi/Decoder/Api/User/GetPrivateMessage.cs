/*
 * Decodes a private-message response: the envelope fields come from AsMapAny, and the "result" map
 * is wrapped in a ResultType listing chat messages. Every property re-reads its key on access,
 * optional envelope keys give null when missing, and required keys are read without checks.
 */
using System.Collections.Generic;
using System.Linq;




namespace WebApi.Decoder.Api.User
{
    public sealed class GetPrivateMessage : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetPrivateMessage>
    {
        public GetPrivateMessage(object yaml) : base(yaml){}


        static GetPrivateMessage(){}


        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : null; } }
        public ResultType Result
        {
          get
          {
            object i = AsMapAny["result"];
            // A null "result" value yields a null ResultType; the key is read without a presence
            // check.
            return i != null ? new ResultType(i) : null;
          }
        }
        public long ResultCode { get { return asMapInteger("result_code"); } }
        public long ServerTime { get { return asMapInteger("server_time"); } }
        public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }


        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml){}


            /// <summary>
            /// Each get builds a new list from "messages", with null entries kept as null and the
            /// others wrapped in CommonChatMessageType. "messages" has no ContainsKey guard, so a
            /// result is expected to carry the array.
            /// </summary>
            public IList<CommonChatMessageType> Messages { get { return asMapArrayAny("messages").Select((i) => i != null ? new CommonChatMessageType(i) : null).ToList(); } }
        }
    }
}
