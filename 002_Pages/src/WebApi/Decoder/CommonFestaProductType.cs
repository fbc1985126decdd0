/*
 * Reads one festa product: its id, the festa point it needs, its invest rewards, and an optional
 * invest status and start festa point.
 */
using System.Linq;

namespace WebApi.Decoder {

    #region JsonSchemaClassGenerator


    public sealed class CommonFestaProductType : global::JsonSchemaBakedClassGenerator.BakedBase {


        public CommonFestaProductType(object yaml) : base(yaml) {}
        public global::System.Collections.Generic.IList<global::WebApi.Decoder.CommonRewardType> InvestRewards => asMapArrayAny("invest_rewards").Select(i => i != null ? new global::WebApi.Decoder.CommonRewardType(i) : null).ToList();
        /// <summary>
        /// An optional key goes through ContainsKey first, so a missing invest_status or
        /// start_festa_point reads as null instead of a number.
        /// </summary>
        public long? InvestStatus => AsMapAny.ContainsKey("invest_status") ? (long?)asMapInteger("invest_status") : default(long?);
        public long NeedFestaPoint => asMapInteger("need_festa_point");
        public string ProductId => asMapString("product_id");
        public long? StartFestaPoint => AsMapAny.ContainsKey("start_festa_point") ? (long?)asMapInteger("start_festa_point") : default(long?);
    }



    #endregion


}
