/*
 * Gives typed, read-only views over decoded inbox responses. GetReceivables and Receive hand the
 * parsed object to their base class and read the envelope fields from its map each time a property
 * is read. The result map goes into a nested ResultType, whose list properties turn each array
 * element into a Common* wrapper. Nothing is cached, so each read builds new wrappers and lists.
 */
using WebApi.Decoder.Api.Inbox;
using System.Linq;

namespace WebApi.Decoder.Api.Inbox
{
	public sealed class GetReceivables : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetReceivables>
	{
		public GetReceivables(object yaml) : base(yaml) {}
		
		/// <summary>
		/// Optional keys are checked with ContainsKey first, so when debug is absent the result is
		/// null and asMapString is never called.
		/// </summary>
		public string Debug => AsMapAny.ContainsKey("debug") ? asMapString("debug") : default(string);
		public long? ExpireAt => AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : default(long?);
		public long? ReqId => AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : default(long?);
		/// <summary>
		/// result is read through the indexer with no ContainsKey check. A null value gives a null
		/// Result; what happens when the key is missing depends on the AsMapAny indexer.
		/// </summary>
		public ResultType Result => AsMapAny["result"]==null ? null : new ResultType(AsMapAny["result"]);
		/// <summary>
		/// Required fields skip the presence check and call asMapInteger directly, so what a
		/// missing result_code does depends on that accessor.
		/// </summary>
		public long ResultCode => asMapInteger("result_code");
		public long ServerTime => asMapInteger("server_time");
		public string SessionId => AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : default(string);
		
		public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
		{
			public ResultType(object yaml) : base(yaml) {}
			/// <summary>
			/// Builds a new List on each read and keeps null elements as null entries: the array
			/// [a, null, b] gives three items with the middle one null. Changing the returned list
			/// does not change the map.
			/// </summary>
			public System.Collections.Generic.IList<CommonInboxReceiveType> Receivables => asMapArrayAny("receivables").Select(i => i==null ? null : new CommonInboxReceiveType(i)).ToList();
		}
	}
	
	public sealed class Receive : YamlSchemaBakedClassGenerator.BakedBaseOuter<Receive>
	{
		public Receive(object yaml) : base(yaml) {}
		
		public string Debug => AsMapAny.ContainsKey("debug") ? asMapString("debug") : default(string);
		public long? ExpireAt => AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : default(long?);
		public long? ReqId => AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : default(long?);
		public ResultType Result => AsMapAny["result"]==null ? null : new ResultType(AsMapAny["result"]);
		public long ResultCode => asMapInteger("result_code");
		public long ServerTime => asMapInteger("server_time");
		public string SessionId => AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : default(string);
		
		public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
		{
			public ResultType(object yaml) : base(yaml) {}
			/// <summary>
			/// Converteds is optional and wraps its elements as CommonInboxFailedType, the same
			/// type Faileds uses. An absent key gives null, not an empty list.
			/// </summary>
			public System.Collections.Generic.IList<CommonInboxFailedType> Converteds => AsMapAny.ContainsKey("converteds") ? asMapArrayAny("converteds").Select(i => i==null ? null : new CommonInboxFailedType(i)).ToList() : default(System.Collections.Generic.IList<CommonInboxFailedType>);
			public System.Collections.Generic.IList<CommonInboxFailedType> Faileds => asMapArrayAny("faileds").Select(i => i==null ? null : new CommonInboxFailedType(i)).ToList();
			public System.Collections.Generic.IList<GradeupUnitsType> GradeupUnits => AsMapAny.ContainsKey("gradeup_units") ? asMapArrayAny("gradeup_units").Select(i => i==null ? null : new GradeupUnitsType(i)).ToList() : default(System.Collections.Generic.IList<GradeupUnitsType>);
			public CommonInventoryType Inventory => AsMapAny["inventory"]==null ? null : new CommonInventoryType(AsMapAny["inventory"]);
			/// <summary>
			/// Only the key's presence is checked here, so a max_resource that is present but null
			/// still gets a CommonMaxResourceType built around null. Inventory, by contrast,
			/// returns null for a null value.
			/// </summary>
			public CommonMaxResourceType MaxResource => AsMapAny.ContainsKey("max_resource") ? new CommonMaxResourceType(AsMapAny["max_resource"]) : default(CommonMaxResourceType);
			public CommonProfileType Profile => AsMapAny.ContainsKey("profile") ? new CommonProfileType(AsMapAny["profile"]) : default(CommonProfileType);
			public System.Collections.Generic.IList<CommonInboxReceiveType> Receiveds => asMapArrayAny("receiveds").Select(i => i==null ? null : new CommonInboxReceiveType(i)).ToList();
			public CommonResourceType Resource => AsMapAny.ContainsKey("resource") ? new CommonResourceType(AsMapAny["resource"]) : default(CommonResourceType);
			
			public sealed class GradeupUnitsType : JsonSchemaBakedClassGenerator.BakedBase
			{
				public GradeupUnitsType(object yaml): base(yaml) {}
				public long GradeupCount => asMapInteger("gradeup_count");
				public long InboxNumber => asMapInteger("inbox_number");
			}
		}
	}
}
