/*
 * Reads one chat message from a decoded map: the message text as a string, plus two required
 * integers for the send_at value and the sender user identifier. Each is read through the base
 * class on every access.
 */
namespace WebApi.Decoder
{
    public sealed class CommonChatMessageType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonChatMessageType(object yaml) : base(yaml)
        {
        }

        public string Message
        {
            get
            {
                return asMapString("message");
            }
        }
        public long SendAt
        {
            get
            {
                return asMapInteger("send_at");
            }
        }
        public long SenderUserId
        {
            get
            {
                return asMapInteger("sender_user_id");
            }
        }
    }
}
