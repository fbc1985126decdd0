/*
 * Reads a login event: its title, comment, start and end times, event id, the user's progress and
 * the reward lists.
 */
using System.Linq;

namespace WebApi.Decoder {

    #region JsonSchemaClassGenerator


    public sealed class CommonEventLoginType : global::JsonSchemaBakedClassGenerator.BakedBase {



        public CommonEventLoginType(object yaml) : base(yaml) {}
        public string Comment => asMapString("comment");
        public long EndAt => asMapInteger("end_at");
        public long EventId => asMapInteger("event_id");
        /// <summary>
        /// rewards is an array of arrays. Each outer element becomes a RewardsType, and its Value
        /// wraps the inner array as CommonRewardType entries. For example, [[a, b], [c]] gives two
        /// RewardsType objects holding two rewards and one reward.
        /// </summary>
        public global::System.Collections.Generic.IList<global::WebApi.Decoder.CommonEventLoginType.RewardsType> Rewards => asMapArrayAny("rewards").Select(i => i != null ? new global::WebApi.Decoder.CommonEventLoginType.RewardsType(i) : null).ToList();
        public long StartAt => asMapInteger("start_at");
        public string Title => asMapString("title");
        public long UserProgress => asMapInteger("user_progress");


        /// <summary>
        /// Wraps one inner reward array. Its data is an array, not a map, so it is read through
        /// AsArrayAny.
        /// </summary>
        public sealed class RewardsType : global::JsonSchemaBakedClassGenerator.BakedBase {

            public global::System.Collections.Generic.IList<global::WebApi.Decoder.CommonRewardType> Value => AsArrayAny.Select(i => i != null ? new global::WebApi.Decoder.CommonRewardType(i) : null).ToList();


            public RewardsType(object yaml) : base(yaml) {}
        }

    }



    #endregion


}
