/*
 * Reads one festa facility: its id, release time, the festa resources needed to invest, the
 * rewards for investing and an optional invest status.
 */
using System.Linq;

namespace WebApi.Decoder {

    #region JsonSchemaClassGenerator




    public sealed class CommonFestaFacilityType : global::JsonSchemaBakedClassGenerator.BakedBase {


        public CommonFestaFacilityType(object yaml) : base(yaml) {}
        public string FacilityId => asMapString("facility_id");
        public global::System.Collections.Generic.IList<global::WebApi.Decoder.CommonRewardType> InvestRewards => asMapArrayAny("invest_rewards").Select(i => i != null ? new global::WebApi.Decoder.CommonRewardType(i) : null).ToList();
        public long? InvestStatus => AsMapAny.ContainsKey("invest_status") ? (long?)asMapInteger("invest_status") : default(long?);
        /// <summary>
        /// Both lists are rebuilt on each read and keep null elements as null. invest_status is
        /// null when its key is missing.
        /// </summary>
        public global::System.Collections.Generic.IList<global::WebApi.Decoder.CommonFestaResouceType> NeedFestaResources => asMapArrayAny("need_festa_resources").Select(i => i != null ? new global::WebApi.Decoder.CommonFestaResouceType(i) : null).ToList();
        public long ReleaseTime => asMapInteger("release_time");
    }



    #endregion


}
