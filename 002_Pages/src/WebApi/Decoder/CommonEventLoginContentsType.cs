/*
 * Holds one login content entry: a numeric feature type and its rewards. Each reward element is
 * wrapped as CommonRewardType, and null entries are kept as null.
 */
using System.Linq;

namespace WebApi.Decoder {

    #region JsonSchemaClassGenerator


    public sealed class CommonEventLoginContentsType : global::JsonSchemaBakedClassGenerator.BakedBase {


        public CommonEventLoginContentsType(object yaml) : base(yaml) {}
        public long FeatureType => asMapInteger("feature_type");
        public global::System.Collections.Generic.IList<global::WebApi.Decoder.CommonRewardType> Rewards => asMapArrayAny("rewards").Select(i => i != null ? new global::WebApi.Decoder.CommonRewardType(i) : null).ToList();
    }



    #endregion


}
