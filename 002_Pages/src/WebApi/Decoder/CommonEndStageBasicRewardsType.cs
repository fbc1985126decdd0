/*
 * Reads stage-end reward amounts from a decoded map, where some keys are required and others may
 * be missing.
 */
namespace WebApi.Decoder {

    #region JsonSchemaClassGenerator


    public sealed class CommonEndStageBasicRewardsType : global::JsonSchemaBakedClassGenerator.BakedBase {


        public CommonEndStageBasicRewardsType(object yaml) : base(yaml) {}
        public long ActressPoint => asMapInteger("actress_point");
        /// <summary>
        /// An optional key is tested with ContainsKey first, so a missing converted_energy gives
        /// null instead of reaching asMapInteger. Energy, Gold, SupportEnergy and
        /// UnitAffectionPoint follow the same pattern.
        /// </summary>
        public long? ConvertedEnergy => AsMapAny.ContainsKey("converted_energy") ? (long?)asMapInteger("converted_energy") : default(long?);
        public long? Energy => AsMapAny.ContainsKey("energy") ? (long?)asMapInteger("energy") : default(long?);
        public long? Gold => AsMapAny.ContainsKey("gold") ? (long?)asMapInteger("gold") : default(long?);
        public long? SupportEnergy => AsMapAny.ContainsKey("support_energy") ? (long?)asMapInteger("support_energy") : default(long?);
        public long? UnitAffectionPoint => AsMapAny.ContainsKey("unit_affection_point") ? (long?)asMapInteger("unit_affection_point") : default(long?);
        /// <summary>
        /// UnitExp, UserExp and UserMultiExp read their keys with no presence check and return a
        /// plain long.
        /// </summary>
        public long UnitExp => asMapInteger("unit_exp");
        public long UserExp => asMapInteger("user_exp");
        public long UserMultiExp => asMapInteger("user_multi_exp");
    }



    #endregion


}
