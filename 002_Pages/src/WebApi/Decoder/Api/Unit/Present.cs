/*
 * Exposes a decoded response as typed, read-only properties. The outer Present type reads envelope
 * fields from its map: debug text, expiry, request id, result code, server time and session id.
 * ResultType wraps the nested "result" value. Every getter looks up its key in AsMapAny on each
 * access and wraps nested maps or array elements in new typed objects, so nothing is cached and no
 * call order is needed. Optional keys give null when absent, while keys read without a ContainsKey
 * check are expected in every payload.
 */
using System.Collections.Generic;
using System.Linq;




namespace WebApi.Decoder.Api.Unit
{
    public sealed class Present : YamlSchemaBakedClassGenerator.BakedBaseOuter<Present>
    {
        public Present(object yaml) : base(yaml){}


        static Present(){}


        /// <summary>
        /// Optional envelope fields check ContainsKey first and return null when the key is
        /// missing. The (long?) cast gives both branches of the conditional one type, so null can
        /// be returned.
        /// </summary>
        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : null; } }
        public ResultType Result
        {
          get
          {
            // No ContainsKey check runs here, so the "result" key is expected to be present. A
            // stored null maps to a null ResultType rather than to a wrapper around null.
            object i = AsMapAny["result"];
            return i != null ? new ResultType(i) : null;
          }
        }
        /// <summary>
        /// ResultCode and ServerTime are non-nullable and read without a presence check, so each
        /// payload is expected to carry both keys.
        /// </summary>
        public long ResultCode { get { return asMapInteger("result_code"); } }
        public long ServerTime { get { return asMapInteger("server_time"); } }
        public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }


        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml){}


            public CommonActressType Actress
            {
              get
              {
                // Read like Result: the key is expected to be present, and a null value gives
                // null.
                object i = AsMapAny["actress"];
                return i != null ? new CommonActressType(i) : null;
              }
            }
            public long? AdditionalActressPoint { get { return AsMapAny.ContainsKey("additional_actress_point") ? (long?)asMapInteger("additional_actress_point") : null; } }
            public long? AdditionalPoint { get { return AsMapAny.ContainsKey("additional_point") ? (long?)asMapInteger("additional_point") : null; } }
            public CommonInventoryType Inventory
            {
              get
              {
                object i;
                // Only a missing key yields null here; a key that holds null is still passed to
                // the CommonInventoryType constructor.
                if (AsMapAny.ContainsKey("inventory"))
                {
                  i = AsMapAny["inventory"];
                }
                else
                {
                  return null;
                }
                return new CommonInventoryType(i);
              }
            }
            public InventryType Inventry
            {
              get
              {
                object i;
                // "inventry" is read separately from "inventory"; if both keys are present, each
                // property wraps its own value.
                if (AsMapAny.ContainsKey("inventry"))
                {
                  i = AsMapAny["inventry"];
                }
                else
                {
                  return null;
                }
                return new InventryType(i);
              }
            }
            public IList<CommonRewardIdType> LovePointRewardIds
            {
              get
              {
                if (!AsMapAny.ContainsKey("love_point_reward_ids"))
                {
                  return null;
                }
                // Each array element becomes a new CommonRewardIdType, and null elements stay null
                // at the same index; for example [a, null, b] gives a three-item list with null in
                // the middle. ToList builds a fresh list on every get.
                return asMapArrayAny("love_point_reward_ids").Select((i) => i != null ? new CommonRewardIdType(i) : null).ToList();
              }
            }
            public IList<CommonRewardType> LovePointRewards
            {
              get
              {
                if (!AsMapAny.ContainsKey("love_point_rewards"))
                {
                  return null;
                }
                return asMapArrayAny("love_point_rewards").Select((i) => i != null ? new CommonRewardType(i) : null).ToList();
              }
            }
            public IList<string> OpenScenarioIds
            {
              get
              {
                if (!AsMapAny.ContainsKey("open_scenario_ids"))
                {
                  return null;
                }
                // String arrays come straight from asMapArrayString, without per-element wrapping.
                return asMapArrayString("open_scenario_ids");
              }
            }
            /// <summary>
            /// Reaction has no presence check, so the key is expected in every result.
            /// </summary>
            public long Reaction { get { return asMapInteger("reaction"); } }
            public CommonTutorialProgressType TutorialProgress
            {
              get
              {
                object i;
                if (AsMapAny.ContainsKey("tutorial_progress"))
                {
                  i = AsMapAny["tutorial_progress"];
                }
                else
                {
                  return null;
                }
                return new CommonTutorialProgressType(i);
              }
            }


            public sealed class InventryType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public InventryType(object yaml) : base(yaml){}


                /// <summary>
                /// Unlike the list properties of ResultType, Items has no ContainsKey guard, so an
                /// "items" array is expected; null entries stay null and the others are wrapped in
                /// CommonItemType.
                /// </summary>
                public IList<CommonItemType> Items { get { return asMapArrayAny("items").Select((i) => i != null ? new CommonItemType(i) : null).ToList(); } }
            }
        }
    }
}
