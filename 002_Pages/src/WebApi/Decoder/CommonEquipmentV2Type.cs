/*
 * Exposes an equipment record with more fields than CommonEquipmentType. It adds the equipment
 * number, equipped unit, exp, a favorite flag, quality and memoca slot ids, and keeps the same
 * optional stats.
 */
namespace WebApi.Decoder {

    #region JsonSchemaClassGenerator


    public sealed class CommonEquipmentV2Type : global::JsonSchemaBakedClassGenerator.BakedBase {


        public CommonEquipmentV2Type(object yaml) : base(yaml) {}
        /// <summary>
        /// As in CommonEquipmentType, a stat is read only when its key is present and is null
        /// otherwise.
        /// </summary>
        public long? Atk => AsMapAny.ContainsKey("atk") ? (long?)asMapInteger("atk") : default(long?);
        public long? Def => AsMapAny.ContainsKey("def") ? (long?)asMapInteger("def") : default(long?);
        public string EquipmentId => asMapString("equipment_id");
        public long EquipmentNumber => asMapInteger("equipment_number");
        public string EquippedUnitId => asMapString("equipped_unit_id");
        public long Exp => asMapInteger("exp");
        public long GradeupCount => asMapInteger("gradeup_count");
        public long? Hp => AsMapAny.ContainsKey("hp") ? (long?)asMapInteger("hp") : default(long?);
        public bool IsFavorite => asMapBoolean("is_favorite");
        public long Level => asMapInteger("level");
        /// <summary>
        /// MemocaSlots and PassiveSkills are string lists from asMapArrayString, and the call runs
        /// again on each access.
        /// </summary>
        public global::System.Collections.Generic.IList<string> MemocaSlots => asMapArrayString("memoca_slots");
        public global::System.Collections.Generic.IList<string> PassiveSkills => asMapArrayString("passive_skills");
        public long Quality => asMapInteger("quality");
        public long? Spd => AsMapAny.ContainsKey("spd") ? (long?)asMapInteger("spd") : default(long?);
    }



    #endregion


}
