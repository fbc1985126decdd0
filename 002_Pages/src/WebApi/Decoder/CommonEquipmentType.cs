/*
 * Exposes one equipment record from a decoded map: its id, level, grade-up count, passive skill
 * ids and optional stat values.
 */
namespace WebApi.Decoder {

    #region JsonSchemaClassGenerator


    public sealed class CommonEquipmentType : global::JsonSchemaBakedClassGenerator.BakedBase {


        public CommonEquipmentType(object yaml) : base(yaml) {}
        /// <summary>
        /// The stat keys atk, def, hp and spd may be missing. ContainsKey is checked first, so the
        /// property is null in that case rather than a number.
        /// </summary>
        public long? Atk => AsMapAny.ContainsKey("atk") ? (long?)asMapInteger("atk") : default(long?);
        public long? Def => AsMapAny.ContainsKey("def") ? (long?)asMapInteger("def") : default(long?);
        public string EquipmentId => asMapString("equipment_id");
        public long GradeupCount => asMapInteger("gradeup_count");
        public long? Hp => AsMapAny.ContainsKey("hp") ? (long?)asMapInteger("hp") : default(long?);
        public long Level => asMapInteger("level");
        public global::System.Collections.Generic.IList<string> PassiveSkills => asMapArrayString("passive_skills");
        public long? Spd => AsMapAny.ContainsKey("spd") ? (long?)asMapInteger("spd") : default(long?);
    }



    #endregion


}
