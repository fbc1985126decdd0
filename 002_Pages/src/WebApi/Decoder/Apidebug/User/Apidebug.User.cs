/*
 * Holds wrappers for five user debug responses that share the same envelope getters and differ
 * only in their result. Catalog add gives inventory plus optional max resource, profile and
 * resource data. Catalog delete gives catalog ids, tutorial modify gives inventory, mutual follow
 * gives a status, and quest open gives sections. Every getter reads the underlying map when called
 * and builds new wrappers on each access.
 */
#pragma warning disable 1591
using System;
using System.Linq;

namespace WebApi.Decoder.Apidebug.User
{
    public sealed class AddFromCatalog : YamlSchemaBakedClassGenerator.BakedBaseOuter<WebApi.Decoder.Apidebug.User.AddFromCatalog>
	{
        public AddFromCatalog(Object yaml) : base(yaml) {}

        /// <summary>
        /// Debug, ExpireAt, ReqId and SessionId are optional and become null when absent. The same
        /// pattern repeats in every class of this file.
        /// </summary>
        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?)null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : (long?)null; } }
        public ResultType Result { get { var o = AsMapAny["result"]; return (o != null) ? new ResultType(o) : null; } }
        /// <summary>
        /// ResultCode and ServerTime have no ContainsKey guard and always go through asMapInteger,
        /// so they are treated as required keys.
        /// </summary>
        public long ResultCode { get { return asMapInteger("result_code"); } }
        public long ServerTime { get { return asMapInteger("server_time"); } }
        public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }

        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(Object yaml) : base(yaml) {}

            /// <summary>
            /// Inventory tests the value itself for null, so a present inventory key holding null
            /// gives null here.
            /// </summary>
            public WebApi.Decoder.CommonInventoryType Inventory { get { var o = AsMapAny["inventory"]; return (o != null) ? new WebApi.Decoder.CommonInventoryType(o) : null; } }
            /// <summary>
            /// MaxResource, Profile and Resource test only key presence. An absent key gives null,
            /// while a present key is wrapped whatever its value, including null.
            /// </summary>
            public WebApi.Decoder.CommonMaxResourceType MaxResource { get { return AsMapAny.ContainsKey("max_resource") ? new WebApi.Decoder.CommonMaxResourceType(AsMapAny["max_resource"]) : null; } }
            public WebApi.Decoder.CommonProfileType Profile { get { return AsMapAny.ContainsKey("profile") ? new WebApi.Decoder.CommonProfileType(AsMapAny["profile"]) : null; } }
            public WebApi.Decoder.CommonResourceType Resource { get { return AsMapAny.ContainsKey("resource") ? new WebApi.Decoder.CommonResourceType(AsMapAny["resource"]) : null; } }
        }
    }
    public sealed class DeleteFromCatalog : YamlSchemaBakedClassGenerator.BakedBaseOuter<WebApi.Decoder.Apidebug.User.DeleteFromCatalog>
	{
        public DeleteFromCatalog(Object yaml) : base(yaml) {}

        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?)null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : (long?)null; } }
        public ResultType Result { get { var o = AsMapAny["result"]; return (o != null) ? new ResultType(o) : null; } }
        public long ResultCode { get { return asMapInteger("result_code"); } }
        public long ServerTime { get { return asMapInteger("server_time"); } }
        public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }

        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(Object yaml) : base(yaml) {}

            /// <summary>
            /// Returned as asMapArrayString gives it, with no per-element wrapping.
            /// </summary>
            public System.Collections.Generic.IList<System.String> CatalogIds { get { return asMapArrayString("catalog_ids"); } }
        }
    }
    public sealed class ModifyAllTutorial : YamlSchemaBakedClassGenerator.BakedBaseOuter<WebApi.Decoder.Apidebug.User.ModifyAllTutorial>
	{
        public ModifyAllTutorial(Object yaml) : base(yaml) {}

        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?)null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : (long?)null; } }
        public ResultType Result { get { var o = AsMapAny["result"]; return (o != null) ? new ResultType(o) : null; } }
        public long ResultCode { get { return asMapInteger("result_code"); } }
        public long ServerTime { get { return asMapInteger("server_time"); } }
        public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }

        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(Object yaml) : base(yaml) {}

            /// <summary>
            /// Uses the same null-value rule as Inventory in AddFromCatalog: null gives null, and
            /// anything else becomes a new CommonInventoryType.
            /// </summary>
            public WebApi.Decoder.CommonInventoryType Inventory { get { var o = AsMapAny["inventory"]; return (o != null) ? new WebApi.Decoder.CommonInventoryType(o) : null; } }
        }
    }
    public sealed class MutualFollow : YamlSchemaBakedClassGenerator.BakedBaseOuter<WebApi.Decoder.Apidebug.User.MutualFollow>
	{
        public MutualFollow(Object yaml) : base(yaml) {}

        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?)null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : (long?)null; } }
        /// <summary>
        /// A null result value gives null. Otherwise ResultType wraps it, and Status is read from
        /// it with no presence check.
        /// </summary>
        public ResultType Result { get { var o = AsMapAny["result"]; return (o != null) ? new ResultType(o) : null; } }
        public long ResultCode { get { return asMapInteger("result_code"); } }
        public long ServerTime { get { return asMapInteger("server_time"); } }
        public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }

        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(Object yaml) : base(yaml) {}

            /// <summary>
            /// Read as a required integer through asMapInteger, with no ContainsKey guard.
            /// </summary>
            public long Status { get { return asMapInteger("status"); } }
        }
    }
    public sealed class OpenQuest : YamlSchemaBakedClassGenerator.BakedBaseOuter<WebApi.Decoder.Apidebug.User.OpenQuest>
	{
        public OpenQuest(Object yaml) : base(yaml) {}

        public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
        public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : (long?)null; } }
        public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : (long?)null; } }
        public ResultType Result { get { var o = AsMapAny["result"]; return (o != null) ? new ResultType(o) : null; } }
        public long ResultCode { get { return asMapInteger("result_code"); } }
        public long ServerTime { get { return asMapInteger("server_time"); } }
        public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }

        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(Object yaml) : base(yaml) {}

            /// <summary>
            /// Builds a new list per read, keeping order and null entries. For example, sections
            /// holding one item followed by null gives two elements, with null second.
            /// </summary>
            public System.Collections.Generic.IList<WebApi.Decoder.CommonQuestSectionType> Sections { get { return asMapArrayAny("sections").Select(i => (i != null) ? new WebApi.Decoder.CommonQuestSectionType(i) : null).ToList(); } }
        }
    }
}
