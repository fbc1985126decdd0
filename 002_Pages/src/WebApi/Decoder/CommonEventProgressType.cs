/*
 * Decodes event progress: a status number plus an optional detail block. The detail holds the
 * login event's times, ids, user progress, regular contents and bonus contents. Detail, Contents
 * and BonusContents are each null when their key is missing, so callers must check each level
 * before going deeper.
 */
using System.Linq;

namespace WebApi.Decoder {

    #region JsonSchemaClassGenerator


    public sealed class CommonEventProgressType : global::JsonSchemaBakedClassGenerator.BakedBase {


        public CommonEventProgressType(object yaml) : base(yaml) {}
        /// <summary>
        /// Detail is built only when the detail key exists. The value found under that key is
        /// wrapped as it is, without the null-value test that the list elements get.
        /// </summary>
        public global::WebApi.Decoder.CommonEventProgressType.DetailType Detail => AsMapAny.ContainsKey("detail") ? new global::WebApi.Decoder.CommonEventProgressType.DetailType(AsMapAny["detail"]) : null;
        public long Status => asMapInteger("status");


        public sealed class DetailType : global::JsonSchemaBakedClassGenerator.BakedBase {

            public DetailType(object yaml) : base(yaml) {}
            /// <summary>
            /// Each bonus_contents element is a full login content entry with a feature type and
            /// rewards, not a bare reward array as in contents.
            /// </summary>
            public global::System.Collections.Generic.IList<global::WebApi.Decoder.CommonEventLoginContentsType> BonusContents => AsMapAny.ContainsKey("bonus_contents") ? asMapArrayAny("bonus_contents").Select(i => i != null ? new global::WebApi.Decoder.CommonEventLoginContentsType(i) : null).ToList() : null;
            /// <summary>
            /// contents is an array of arrays. Each outer element becomes a ContentsType, whose
            /// Value wraps the inner array as CommonRewardType entries. For example, [[a], [b, c]]
            /// gives two ContentsType objects holding one reward and two rewards.
            /// </summary>
            public global::System.Collections.Generic.IList<global::WebApi.Decoder.CommonEventProgressType.DetailType.ContentsType> Contents => AsMapAny.ContainsKey("contents") ? asMapArrayAny("contents").Select(i => i != null ? new global::WebApi.Decoder.CommonEventProgressType.DetailType.ContentsType(i) : null).ToList() : null;
            public long EndAt => asMapInteger("end_at");
            public long EventId => asMapInteger("event_id");
            public string EventLoginId => asMapString("event_login_id");
            public long StartAt => asMapInteger("start_at");
            public long UserProgress => asMapInteger("user_progress");


            public sealed class ContentsType : global::JsonSchemaBakedClassGenerator.BakedBase {

                public global::System.Collections.Generic.IList<global::WebApi.Decoder.CommonRewardType> Value => AsArrayAny.Select(i => i != null ? new global::WebApi.Decoder.CommonRewardType(i) : null).ToList();


                public ContentsType(object yaml) : base(yaml) {}
            }

        }

    }



    #endregion


}
