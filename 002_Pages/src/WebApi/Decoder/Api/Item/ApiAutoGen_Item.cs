/*
 * Gives typed views over decoded item responses: buying, exchanging, gacha point exchange,
 * exchange lists, marking the exchange list and using items. Each response class reads the same
 * envelope fields from its map when a property is read, and most wrap result in a nested
 * ResultType of Common* wrappers. SetOlderExchangeList is the exception and returns result as a
 * raw map. Each property read builds new wrapper objects, so two reads never return the same
 * instance.
 */
using WebApi.Decoder.Api.Item;
using System.Linq;

namespace WebApi.Decoder.Api.Item
{
	/// <summary>
	/// Buy passes its own type as the generic argument to BakedBaseOuter, and each response class
	/// in this file follows the same pattern.
	/// </summary>
	public sealed class Buy : YamlSchemaBakedClassGenerator.BakedBaseOuter<Buy>
	{
		public Buy(object yaml) : base(yaml) {}
		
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
			/// Inventory and resource are read through the indexer with only a null check and no
			/// ContainsKey check, so these properties rely on how AsMapAny handles a missing key.
			/// </summary>
			public CommonInventoryType Inventory => AsMapAny["inventory"]==null ? null : new CommonInventoryType(AsMapAny["inventory"]);
			public CommonResourceType Resource => AsMapAny["resource"]==null ? null : new CommonResourceType(AsMapAny["resource"]);
		}
	}
	
	public sealed class Exchange : YamlSchemaBakedClassGenerator.BakedBaseOuter<Exchange>
	{
		public Exchange(object yaml) : base(yaml) {}
		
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
			/// Group is optional. An absent key gives null; a key that is present builds a wrapper
			/// even when its value is null.
			/// </summary>
			public CommonItemExchangeGroupType Group => AsMapAny.ContainsKey("group") ? new CommonItemExchangeGroupType(AsMapAny["group"]) : default(CommonItemExchangeGroupType);
			public CommonInventoryType Inventory => AsMapAny["inventory"]==null ? null : new CommonInventoryType(AsMapAny["inventory"]);
			/// <summary>
			/// Here resource is checked with ContainsKey. In Buy and GachaPointExchange it is read
			/// through the indexer with a null check.
			/// </summary>
			public CommonResourceType Resource => AsMapAny.ContainsKey("resource") ? new CommonResourceType(AsMapAny["resource"]) : default(CommonResourceType);
			/// <summary>
			/// Rewards has no presence check and no null check on the array itself. Null elements
			/// stay null in the list, so its count matches the source array.
			/// </summary>
			public System.Collections.Generic.IList<CommonRewardType> Rewards => asMapArrayAny("rewards").Select(i => i==null ? null : new CommonRewardType(i)).ToList();
			/// <summary>
			/// Status is a plain long with no presence check, so it takes whatever asMapInteger
			/// returns for status.
			/// </summary>
			public long Status => asMapInteger("status");
		}
	}
	
	public sealed class GachaPointExchange : YamlSchemaBakedClassGenerator.BakedBaseOuter<GachaPointExchange>
	{
		public GachaPointExchange(object yaml) : base(yaml) {}
		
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
			public CommonInventoryType Inventory => AsMapAny["inventory"]==null ? null : new CommonInventoryType(AsMapAny["inventory"]);
			public CommonResourceType Resource => AsMapAny["resource"]==null ? null : new CommonResourceType(AsMapAny["resource"]);
		}
	}
	
	public sealed class GetExchangeList : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetExchangeList>
	{
		public GetExchangeList(object yaml) : base(yaml) {}
		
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
			/// Each read of Groups makes a new list of new wrappers, so comparing references
			/// between two reads finds no match. Keep one result if identity matters.
			/// </summary>
			public System.Collections.Generic.IList<CommonItemExchangeGroupType> Groups => asMapArrayAny("groups").Select(i => i==null ? null : new CommonItemExchangeGroupType(i)).ToList();
		}
	}
	
	public sealed class SetOlderExchangeList : YamlSchemaBakedClassGenerator.BakedBaseOuter<SetOlderExchangeList>
	{
		public SetOlderExchangeList(object yaml) : base(yaml) {}
		
		public string Debug => AsMapAny.ContainsKey("debug") ? asMapString("debug") : default(string);
		public long? ExpireAt => AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : default(long?);
		public long? ReqId => AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : default(long?);
		/// <summary>
		/// Returns the raw string-to-object map from asMapMapAny instead of a typed ResultType, so
		/// callers look up its keys by name.
		/// </summary>
		public System.Collections.Generic.Dictionary<string,object> Result => asMapMapAny("result");
		public long ResultCode => asMapInteger("result_code");
		public long ServerTime => asMapInteger("server_time");
		public string SessionId => AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : default(string);
	}
	
	public sealed class Use : YamlSchemaBakedClassGenerator.BakedBaseOuter<Use>
	{
		public Use(object yaml) : base(yaml) {}
		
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
			public CommonInventoryType Inventory => AsMapAny["inventory"]==null ? null : new CommonInventoryType(AsMapAny["inventory"]);
			/// <summary>
			/// item_effects is read with no presence check, like Rewards in Exchange, and null
			/// elements stay null.
			/// </summary>
			public System.Collections.Generic.IList<CommonItemEffectType> ItemEffects => asMapArrayAny("item_effects").Select(i => i==null ? null : new CommonItemEffectType(i)).ToList();
		}
	}
}
