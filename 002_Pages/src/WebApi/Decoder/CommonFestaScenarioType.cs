/*
 * Reads one festa scenario: its id, required point and status, plus a release time that is null
 * when release_at is missing from the map.
 */
namespace WebApi.Decoder {

    #region JsonSchemaClassGenerator


    public sealed class CommonFestaScenarioType : global::JsonSchemaBakedClassGenerator.BakedBase {


        public CommonFestaScenarioType(object yaml) : base(yaml) {}
        public long? ReleaseAt => AsMapAny.ContainsKey("release_at") ? (long?)asMapInteger("release_at") : default(long?);
        public long RequiredPoint => asMapInteger("required_point");
        public string ScenarioId => asMapString("scenario_id");
        public long Status => asMapInteger("status");
    }



    #endregion


}
