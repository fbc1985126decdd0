/*
 * Reads the state of a frontier accumulation bonus: the current and needed points, a pattern code,
 * and an optional addition block that describes points added.
 */
namespace WebApi.Decoder {

    #region JsonSchemaClassGenerator


    public sealed class CommonFrontierAccumBonusType : global::JsonSchemaBakedClassGenerator.BakedBase {


        /// <summary>
        /// 獲得ポイント情報
        /// </summary>
        public sealed class AdditionType : global::JsonSchemaBakedClassGenerator.BakedBase {


            public AdditionType(object yaml) : base(yaml) {}
            public long AdditionalPoint => asMapInteger("additional_point");
            public long AdditionalReason => asMapInteger("additional_reason");
            public long PrePoint => asMapInteger("pre_point");
        }

        public CommonFrontierAccumBonusType(object yaml) : base(yaml) {}
        /// <summary>
        /// Addition is null when the addition key is missing. When it is present, AdditionType
        /// gives the point before the addition, the points added and a numeric reason code.
        /// </summary>
        public global::WebApi.Decoder.CommonFrontierAccumBonusType.AdditionType Addition => AsMapAny.ContainsKey("addition") ? new global::WebApi.Decoder.CommonFrontierAccumBonusType.AdditionType(AsMapAny["addition"]) : null;
        public long CurrentPoint => asMapInteger("current_point");
        public long NeedPoint => asMapInteger("need_point");
        public long PatternCode => asMapInteger("pattern_code");
    }



    #endregion


}
