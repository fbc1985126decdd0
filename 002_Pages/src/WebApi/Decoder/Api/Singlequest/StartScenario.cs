/*
 * Wraps the response of a single-quest start-scenario call as typed, read-only properties over the
 * map given to the constructor. The top-level getters read the envelope keys. Result wraps the
 * nested result map, and its Detail wraps detail, which holds the game and section ids, the quest
 * type, an optional trailer flag and a list of modified sections. Every getter rereads its key and
 * creates fresh wrapper objects and lists on each call, so callers that read a value repeatedly
 * should keep it in a local.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace WebApi.Decoder.Api.Singlequest
{
    public sealed class StartScenario : YamlSchemaBakedClassGenerator.BakedBaseOuter<StartScenario>
    {
        public StartScenario(object yaml) :
            base(yaml)
        {
        }

        static StartScenario()
        {
        }

        public string Debug
        {
            get
            {
                return AsMapAny.ContainsKey("debug")
                    ? asMapString("debug")
                    : null;
            }
        }
        public long? ExpireAt
        {
            get
            {
                return AsMapAny.ContainsKey("expire_at")
                    ? asMapInteger("expire_at")
                    : new Func<long?>(() => { return default(long?); })()
                    as long?;
            }
        }
        /// <summary>
        /// An absent req_id becomes null instead of a default number. The lambda's typed null keeps
        /// the conditional's result long? when asMapInteger supplies the value.
        /// </summary>
        public long? ReqId
        {
            get
            {
                return AsMapAny.ContainsKey("req_id")
                    ? asMapInteger("req_id")
                    : new Func<long?>(() => { return default(long?); })()
                    as long?;
            }
        }

        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) :
                base(yaml)
            {
            }

            public sealed class DetailType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public DetailType(object yaml) :
                    base(yaml)
                {
                }

                public string GameId
                {
                    get
                    {
                        // game_id has no ContainsKey guard, so this getter has no null fallback of
                        // its own. What an absent key gives is up to asMapString.
                        return asMapString("game_id");
                    }
                }
                public bool? HasTrailer
                {
                    get
                    {
                        // This gives three states: true or false when has_trailer is present, and
                        // null when the key is missing. Callers must not treat null as false
                        // without deciding to.
                        return AsMapAny.ContainsKey("has_trailer")
                            ? asMapBoolean("has_trailer")
                            : new Func<bool?>(() => { return default(bool?); })()
                            as bool?;
                    }
                }
                public IList<CommonQuestSectionType> ModifiedSections
                {
                    get
                    {
                        // Each non-null element is wrapped in CommonQuestSectionType, and null
                        // elements are kept, so the count and order match the array. For example,
                        // two sections and a null give a three-item list. A new list is built on
                        // each read.
                        return asMapArrayAny("modified_sections").Select(i => i != null ? new CommonQuestSectionType(i) : null).ToList();
                    }
                }
                public long QuestType
                {
                    get
                    {
                        return asMapInteger("quest_type");
                    }
                }
                public string SectionId
                {
                    get
                    {
                        return asMapString("section_id");
                    }
                }
            }

            public DetailType Detail
            {
                get
                {
                    return AsMapAny.ContainsKey("detail")
                        ? new DetailType(AsMapAny["detail"])
                        : null;
                }
            }

            public long Status
            {
                get
                {
                    return asMapInteger("status");
                }
            }
        }

        public ResultType Result
        {
            get
            {
                // The key is read directly and only a null value is mapped to null. Detail, by
                // contrast, checks ContainsKey first.
                var result = AsMapAny["result"];
                return result != null ? new ResultType(result) : null;
            }
        }
        public long ResultCode
        {
            get
            {
                return asMapInteger("result_code");
            }
        }
        public long ServerTime
        {
            get
            {
                return asMapInteger("server_time");
            }
        }
        public string SessionId
        {
            get
            {
                return AsMapAny.ContainsKey("session_id")
                    ? asMapString("session_id")
                    : null;
            }
        }
    }
}
