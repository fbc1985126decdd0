/*
 * Reads a festa's id and its start and end times, plus a distribution end time that is null when
 * distribution_end_at is missing.
 */
namespace WebApi.Decoder {

    #region JsonSchemaClassGenerator


    public sealed class CommonFestaType : global::JsonSchemaBakedClassGenerator.BakedBase {


        public CommonFestaType(object yaml) : base(yaml) {}
        public long? DistributionEndAt => AsMapAny.ContainsKey("distribution_end_at") ? (long?)asMapInteger("distribution_end_at") : default(long?);
        public long EndAt => asMapInteger("end_at");
        public string FestaId => asMapString("festa_id");
        public long StartAt => asMapInteger("start_at");
    }



    #endregion


}
