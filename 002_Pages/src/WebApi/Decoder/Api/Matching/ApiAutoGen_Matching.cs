/*
 * Gives typed views over decoded matching and lobby responses. Each of the five response classes
 * reads the shared envelope fields and exposes a nested ResultType built around a CommonLobbyType
 * wrapper. Four of them also carry a numeric state or status. No array fields appear, so this file
 * needs no System.Linq import, unlike the inbox and item decoders.
 */
using WebApi.Decoder.Api.Matching;

namespace WebApi.Decoder.Api.Matching
{
	public sealed class AcceptInvitation : YamlSchemaBakedClassGenerator.BakedBaseOuter<AcceptInvitation>
	{
		public AcceptInvitation(object yaml) : base(yaml) {}
		
		public string Debug => AsMapAny.ContainsKey("debug") ? asMapString("debug") : default(string);
		public long? ExpireAt => AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : default(long?);
		public long? ReqId => AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : default(long?);
		/// <summary>
		/// A null result gives null here, so callers must check Result before reading Lobby or
		/// State.
		/// </summary>
		public ResultType Result => AsMapAny["result"]==null ? null : new ResultType(AsMapAny["result"]);
		public long ResultCode => asMapInteger("result_code");
		public long ServerTime => asMapInteger("server_time");
		public string SessionId => AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : default(string);
		
		public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
		{
			public ResultType(object yaml) : base(yaml) {}
			/// <summary>
			/// Lobby is optional: an absent lobby key gives null, so an invitation result can carry
			/// a State without a lobby.
			/// </summary>
			public CommonLobbyType Lobby => AsMapAny.ContainsKey("lobby") ? new CommonLobbyType(AsMapAny["lobby"]) : default(CommonLobbyType);
			/// <summary>
			/// State has no presence check and is a plain long, so it is read from the map whether
			/// or not lobby exists.
			/// </summary>
			public long State => asMapInteger("state");
		}
	}
	
	public sealed class AcceptLobby : YamlSchemaBakedClassGenerator.BakedBaseOuter<AcceptLobby>
	{
		public AcceptLobby(object yaml) : base(yaml) {}
		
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
			/// AcceptLobby's result has no state. It reads lobby through the indexer with only a
			/// null check and no ContainsKey check.
			/// </summary>
			public CommonLobbyType Lobby => AsMapAny["lobby"]==null ? null : new CommonLobbyType(AsMapAny["lobby"]);
		}
	}
	
	public sealed class ChapterRecommendedJoinLobby : YamlSchemaBakedClassGenerator.BakedBaseOuter<ChapterRecommendedJoinLobby>
	{
		public ChapterRecommendedJoinLobby(object yaml) : base(yaml) {}
		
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
			/// Same shape as AcceptInvitation's result: an optional lobby and a required state.
			/// </summary>
			public CommonLobbyType Lobby => AsMapAny.ContainsKey("lobby") ? new CommonLobbyType(AsMapAny["lobby"]) : default(CommonLobbyType);
			public long State => asMapInteger("state");
		}
	}
	
	public sealed class CreateLobby : YamlSchemaBakedClassGenerator.BakedBaseOuter<CreateLobby>
	{
		public CreateLobby(object yaml) : base(yaml) {}
		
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
			public CommonLobbyType Lobby => AsMapAny.ContainsKey("lobby") ? new CommonLobbyType(AsMapAny["lobby"]) : default(CommonLobbyType);
			/// <summary>
			/// CreateLobby has an optional status typed long? instead of a required state. When the
			/// key is absent the value is null, not zero.
			/// </summary>
			public long? Status => AsMapAny.ContainsKey("status") ? asMapInteger("status") : default(long?);
		}
	}
	
	public sealed class DescribeLobby : YamlSchemaBakedClassGenerator.BakedBaseOuter<DescribeLobby>
	{
		public DescribeLobby(object yaml) : base(yaml) {}
		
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
			/// Only the key's presence is checked, so a lobby key present with a null value still
			/// builds a CommonLobbyType around null.
			/// </summary>
			public CommonLobbyType Lobby => AsMapAny.ContainsKey("lobby") ? new CommonLobbyType(AsMapAny["lobby"]) : default(CommonLobbyType);
			public long State => asMapInteger("state");
		}
	}
}
