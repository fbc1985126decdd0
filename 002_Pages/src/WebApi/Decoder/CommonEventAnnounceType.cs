/*
 * Reads an event announcement map. Id and target id are required, while the message text and
 * message id are optional and are null when their keys are missing.
 */
namespace WebApi.Decoder {

    #region JsonSchemaClassGenerator


    /// <summary>
    /// イベント情報
    /// </summary>
    public sealed class CommonEventAnnounceType : global::JsonSchemaBakedClassGenerator.BakedBase {


        public CommonEventAnnounceType(object yaml) : base(yaml) {}
        public long Id => asMapInteger("id");
        public string Message => AsMapAny.ContainsKey("message") ? asMapString("message") : null;
        public long? MessageId => AsMapAny.ContainsKey("message_id") ? (long?)asMapInteger("message_id") : default(long?);
        public long TargetId => asMapInteger("target_id");
    }



    #endregion


}
