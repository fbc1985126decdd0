/*
 * Pairs an event's progress with the rewards that come with the login bonus.
 */
using System.Linq;

namespace WebApi.Decoder {

    #region JsonSchemaClassGenerator


    public sealed class CommonEventLoginBonusType : global::JsonSchemaBakedClassGenerator.BakedBase {


        public CommonEventLoginBonusType(object yaml) : base(yaml) {}
        public global::WebApi.Decoder.CommonEventProgressType EventProgress { get { var r = AsMapAny["event_progress"]; return r != null ? new global::WebApi.Decoder.CommonEventProgressType(r) : null; } }
        /// <summary>
        /// event_rewards is mapped element by element into CommonRewardType. Null elements stay
        /// null, and the list is rebuilt on each read.
        /// </summary>
        public global::System.Collections.Generic.IList<global::WebApi.Decoder.CommonRewardType> EventRewards => asMapArrayAny("event_rewards").Select(i => i != null ? new global::WebApi.Decoder.CommonRewardType(i) : null).ToList();
    }



    #endregion


}
