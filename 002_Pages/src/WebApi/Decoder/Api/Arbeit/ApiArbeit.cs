/*
 * Wraps the decoded responses of five arbeit calls in typed, read-only views. Each outer class
 * hands the raw object it receives to its base and reads the envelope fields (debug, expire_at,
 * req_id, result, result_code, server_time, session_id) from AsMapAny on every property access.
 * The result map is wrapped in a nested ResultType, whose properties in turn wrap sub-maps in
 * shared Common*Type classes from WebApi.Decoder. Nothing is cached, so each getter builds a fresh
 * wrapper or list. The classes differ only in their result fields: three carry progress,
 * inventory, resource and rewards, StartProject drops resource and rewards, and StartTask keeps
 * only progress.
 */
using YamlSchemaBakedClassGenerator;
using System.Linq;
using System.Collections.Generic;
using JsonSchemaBakedClassGenerator;

namespace WebApi.Decoder.Api.Arbeit
{
    /// <summary>
    /// Typed view of one response envelope. It passes itself as the type argument of
    /// BakedBaseOuter, so the base can refer back to this exact type.
    /// </summary>
    public sealed class EndProject : YamlSchemaBakedClassGenerator.BakedBaseOuter<global::WebApi.Decoder.Api.Arbeit.EndProject>
    {
        /// <summary>
        /// The constructor only forwards the raw object to the base and checks nothing, so a map of
        /// the wrong shape only shows up when a property is read.
        /// </summary>
        public EndProject(object yaml) : base(yaml)
        {
        }

        /// <summary>
        /// Optional text field. When the key is absent the getter returns null and never calls
        /// asMapString.
        /// </summary>
        public string Debug
        {
            get { return !AsMapAny.ContainsKey("debug") ? null : asMapString("debug"); }
        }

        /// <summary>
        /// Optional integer. The ContainsKey test turns a missing key into null instead of calling
        /// asMapInteger. For example, a map without "expire_at" gives null, and "expire_at": 120
        /// gives 120.
        /// </summary>
        public long? ExpireAt
        {
            get { return AsMapAny.ContainsKey("expire_at") ? new long?(asMapInteger("expire_at")) : null; }
        }

        public long? ReqId
        {
            get { return AsMapAny.ContainsKey("req_id") ? new long?(asMapInteger("req_id")) : null; }
        }

        /// <summary>
        /// Required nested object, read through the indexer without a ContainsKey guard. A missing
        /// key is handled however AsMapAny's indexer handles it, while a key present with a null
        /// value gives a null Result.
        /// </summary>
        public global::WebApi.Decoder.Api.Arbeit.EndProject.ResultType Result
        {
            get
            { 
               object item = AsMapAny["result"];
               return item == null ? null : new global::WebApi.Decoder.Api.Arbeit.EndProject.ResultType(item);
            }
        }

        /// <summary>
        /// Non-nullable, so it calls asMapInteger with no presence check and treats "result_code"
        /// as always present.
        /// </summary>
        public long ResultCode
        {
            get { return asMapInteger("result_code"); }
        }

        public long ServerTime
        {
            get { return asMapInteger("server_time"); }
        }

        public string SessionId
        {
            get { return !AsMapAny.ContainsKey("session_id") ? null : asMapString("session_id"); }
        }

        /// <summary>
        /// Wraps the "result" sub-map. It derives from the Json BakedBase rather than
        /// BakedBaseOuter, so it carries only the payload, not the envelope.
        /// </summary>
        public sealed class ResultType : global::JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml)
            {
            }

            /// <summary>
            /// Read like Result: an indexer lookup, then null for an explicit null value, otherwise
            /// a new wrapper on every access.
            /// </summary>
            public global::WebApi.Decoder.CommonArbeitProgressType ArbeitProgress
            {
                get
                { 
                   object item = AsMapAny["arbeit_progress"];
                   return item == null ? null : new global::WebApi.Decoder.CommonArbeitProgressType(item);
                }
            }

            public global::WebApi.Decoder.CommonInventoryType Inventory
            {
                get
                { 
                   object item = AsMapAny["inventory"];
                   return item == null ? null : new global::WebApi.Decoder.CommonInventoryType(item);
                }
            }

            /// <summary>
            /// Optional sub-object. A missing "resource" key gives null, while a present key always
            /// passes its value on to CommonResourceType.
            /// </summary>
            public global::WebApi.Decoder.CommonResourceType Resource
            {
                get { return !AsMapAny.ContainsKey("resource") ? null : new global::WebApi.Decoder.CommonResourceType(AsMapAny["resource"]); }
            }

            /// <summary>
            /// Builds a new List on every read, so changing the returned list does not touch the
            /// underlying map.
            /// </summary>
            public IList<CommonRewardType> Rewards
            {
                // Null elements stay null at the same index, so the count matches the source
                // array: [a, null] becomes [CommonRewardType(a), null]. "rewards" has no
                // ContainsKey guard, so it is treated as required.
                get { return asMapArrayAny("rewards").Select(i => i == null ? null : new global::WebApi.Decoder.CommonRewardType(i)).ToList(); }
            }
        }
    }

    /// <summary>
    /// Same envelope and result fields as EndProject, field for field, and only the class names
    /// differ. A change to the shared shape has to be made in both.
    /// </summary>
    public sealed class EndTask : YamlSchemaBakedClassGenerator.BakedBaseOuter<global::WebApi.Decoder.Api.Arbeit.EndTask>
    {
        public EndTask(object yaml) : base(yaml)
        {
        }

        public string Debug
        {
            get { return !AsMapAny.ContainsKey("debug") ? null : asMapString("debug"); }
        }

        public long? ExpireAt
        {
            get { return AsMapAny.ContainsKey("expire_at") ? new long?(asMapInteger("expire_at")) : null; }
        }

        public long? ReqId
        {
            get { return AsMapAny.ContainsKey("req_id") ? new long?(asMapInteger("req_id")) : null; }
        }

        /// <summary>
        /// Required, like every Result in this file: no ContainsKey guard, and null only for an
        /// explicit null value.
        /// </summary>
        public global::WebApi.Decoder.Api.Arbeit.EndTask.ResultType Result
        {
            get
            { 
               object item = AsMapAny["result"];
               return item == null ? null : new global::WebApi.Decoder.Api.Arbeit.EndTask.ResultType(item);
            }
        }

        public long ResultCode
        {
            get { return asMapInteger("result_code"); }
        }

        public long ServerTime
        {
            get { return asMapInteger("server_time"); }
        }

        public string SessionId
        {
            get { return !AsMapAny.ContainsKey("session_id") ? null : asMapString("session_id"); }
        }

        /// <summary>
        /// Holds the same four fields as EndProject.ResultType, with the same required or optional
        /// status.
        /// </summary>
        public sealed class ResultType : global::JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml)
            {
            }

            public global::WebApi.Decoder.CommonArbeitProgressType ArbeitProgress
            {
                get
                { 
                   object item = AsMapAny["arbeit_progress"];
                   return item == null ? null : new global::WebApi.Decoder.CommonArbeitProgressType(item);
                }
            }

            public global::WebApi.Decoder.CommonInventoryType Inventory
            {
                get
                { 
                   object item = AsMapAny["inventory"];
                   return item == null ? null : new global::WebApi.Decoder.CommonInventoryType(item);
                }
            }

            public global::WebApi.Decoder.CommonResourceType Resource
            {
                get { return !AsMapAny.ContainsKey("resource") ? null : new global::WebApi.Decoder.CommonResourceType(AsMapAny["resource"]); }
            }

            /// <summary>
            /// Each read re-projects the array into a new list of new wrappers.
            /// </summary>
            public IList<CommonRewardType> Rewards
            {
                get { return asMapArrayAny("rewards").Select(i => i == null ? null : new global::WebApi.Decoder.CommonRewardType(i)).ToList(); }
            }
        }
    }

    /// <summary>
    /// Again the full four-field result, the same as EndProject and EndTask.
    /// </summary>
    public sealed class InspectProject : YamlSchemaBakedClassGenerator.BakedBaseOuter<global::WebApi.Decoder.Api.Arbeit.InspectProject>
    {
        public InspectProject(object yaml) : base(yaml)
        {
        }

        public string Debug
        {
            get { return !AsMapAny.ContainsKey("debug") ? null : asMapString("debug"); }
        }

        public long? ExpireAt
        {
            get { return AsMapAny.ContainsKey("expire_at") ? new long?(asMapInteger("expire_at")) : null; }
        }

        public long? ReqId
        {
            get { return AsMapAny.ContainsKey("req_id") ? new long?(asMapInteger("req_id")) : null; }
        }

        public global::WebApi.Decoder.Api.Arbeit.InspectProject.ResultType Result
        {
            get
            { 
               object item = AsMapAny["result"];
               return item == null ? null : new global::WebApi.Decoder.Api.Arbeit.InspectProject.ResultType(item);
            }
        }

        public long ResultCode
        {
            get { return asMapInteger("result_code"); }
        }

        public long ServerTime
        {
            get { return asMapInteger("server_time"); }
        }

        public string SessionId
        {
            get { return !AsMapAny.ContainsKey("session_id") ? null : asMapString("session_id"); }
        }

        /// <summary>
        /// Progress and inventory are required, resource is optional and rewards is required,
        /// matching the two classes above.
        /// </summary>
        public sealed class ResultType : global::JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml)
            {
            }

            public global::WebApi.Decoder.CommonArbeitProgressType ArbeitProgress
            {
                get
                { 
                   object item = AsMapAny["arbeit_progress"];
                   return item == null ? null : new global::WebApi.Decoder.CommonArbeitProgressType(item);
                }
            }

            public global::WebApi.Decoder.CommonInventoryType Inventory
            {
                get
                { 
                   object item = AsMapAny["inventory"];
                   return item == null ? null : new global::WebApi.Decoder.CommonInventoryType(item);
                }
            }

            public global::WebApi.Decoder.CommonResourceType Resource
            {
                get { return !AsMapAny.ContainsKey("resource") ? null : new global::WebApi.Decoder.CommonResourceType(AsMapAny["resource"]); }
            }

            public IList<CommonRewardType> Rewards
            {
                get { return asMapArrayAny("rewards").Select(i => i == null ? null : new global::WebApi.Decoder.CommonRewardType(i)).ToList(); }
            }
        }
    }

    /// <summary>
    /// Its result holds only progress and inventory. It has no resource or rewards property, so any
    /// such keys in the map are never exposed.
    /// </summary>
    public sealed class StartProject : YamlSchemaBakedClassGenerator.BakedBaseOuter<global::WebApi.Decoder.Api.Arbeit.StartProject>
    {
        public StartProject(object yaml) : base(yaml)
        {
        }

        public string Debug
        {
            get { return !AsMapAny.ContainsKey("debug") ? null : asMapString("debug"); }
        }

        public long? ExpireAt
        {
            get { return AsMapAny.ContainsKey("expire_at") ? new long?(asMapInteger("expire_at")) : null; }
        }

        public long? ReqId
        {
            get { return AsMapAny.ContainsKey("req_id") ? new long?(asMapInteger("req_id")) : null; }
        }

        public global::WebApi.Decoder.Api.Arbeit.StartProject.ResultType Result
        {
            get
            { 
               object item = AsMapAny["result"];
               return item == null ? null : new global::WebApi.Decoder.Api.Arbeit.StartProject.ResultType(item);
            }
        }

        public long ResultCode
        {
            get { return asMapInteger("result_code"); }
        }

        public long ServerTime
        {
            get { return asMapInteger("server_time"); }
        }

        public string SessionId
        {
            get { return !AsMapAny.ContainsKey("session_id") ? null : asMapString("session_id"); }
        }

        /// <summary>
        /// Both properties use an indexer lookup, so neither key is treated as optional.
        /// </summary>
        public sealed class ResultType : global::JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml)
            {
            }

            public global::WebApi.Decoder.CommonArbeitProgressType ArbeitProgress
            {
                get
                { 
                   object item = AsMapAny["arbeit_progress"];
                   return item == null ? null : new global::WebApi.Decoder.CommonArbeitProgressType(item);
                }
            }

            public global::WebApi.Decoder.CommonInventoryType Inventory
            {
                get
                { 
                   object item = AsMapAny["inventory"];
                   return item == null ? null : new global::WebApi.Decoder.CommonInventoryType(item);
                }
            }
        }
    }

    /// <summary>
    /// The narrowest result in this file: only the arbeit progress is exposed.
    /// </summary>
    public sealed class StartTask : YamlSchemaBakedClassGenerator.BakedBaseOuter<global::WebApi.Decoder.Api.Arbeit.StartTask>
    {
        public StartTask(object yaml) : base(yaml)
        {
        }

        public string Debug
        {
            get { return !AsMapAny.ContainsKey("debug") ? null : asMapString("debug"); }
        }

        public long? ExpireAt
        {
            get { return AsMapAny.ContainsKey("expire_at") ? new long?(asMapInteger("expire_at")) : null; }
        }

        public long? ReqId
        {
            get { return AsMapAny.ContainsKey("req_id") ? new long?(asMapInteger("req_id")) : null; }
        }

        public global::WebApi.Decoder.Api.Arbeit.StartTask.ResultType Result
        {
            get
            { 
               object item = AsMapAny["result"];
               return item == null ? null : new global::WebApi.Decoder.Api.Arbeit.StartTask.ResultType(item);
            }
        }

        public long ResultCode
        {
            get { return asMapInteger("result_code"); }
        }

        public long ServerTime
        {
            get { return asMapInteger("server_time"); }
        }

        public string SessionId
        {
            get { return !AsMapAny.ContainsKey("session_id") ? null : asMapString("session_id"); }
        }

        /// <summary>
        /// Any other keys under "result" can be reached only through the base's map, not through
        /// this class.
        /// </summary>
        public sealed class ResultType : global::JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml)
            {
            }

            public global::WebApi.Decoder.CommonArbeitProgressType ArbeitProgress
            {
                get
                { 
                   object item = AsMapAny["arbeit_progress"];
                   return item == null ? null : new global::WebApi.Decoder.CommonArbeitProgressType(item);
                }
            }
        }
    }
}
