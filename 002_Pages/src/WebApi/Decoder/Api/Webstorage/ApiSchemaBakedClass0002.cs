/*
 * Typed views over web-storage responses for reading and saving key-value pairs, both with the
 * same shape. The envelope properties read the decoded map on each call, and Result wraps the
 * result node in a ResultType. Its KeyValues turns the key_values array into a new list of
 * KeyValuesType wrappers. The list is rebuilt on every access and keeps the array's order and
 * length, with null elements kept as null rather than dropped. For example, an array [entry, null,
 * entry] gives three items with null in the middle.
 */
namespace WebApi.Decoder.Api.Webstorage
{
	/// <summary>キーバリュー取得</summary>
	public sealed class GetItems : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetItems>
	{
		// ネストした型 (再帰的に定義)
		public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
		{
			// ネストした型 (再帰的に定義)
			public sealed class KeyValuesType : JsonSchemaBakedClassGenerator.BakedBase
			{
				// プリミティブ型
				/// <summary>キー</summary>
				public string Key { get { return asMapString("key"); } }
				/// <summary>値</summary>
				public string Value { get { return asMapString("value"); } }

				// constructor
				public KeyValuesType(object yaml) : base(yaml) {}
			}

			// 配列 (参照型)
			/// <summary>キーバリュー</summary>
			public System.Collections.Generic.IList<GetItems.ResultType.KeyValuesType> KeyValues { get { return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select((System.Collections.Generic.IEnumerable<object>)asMapArrayAny("key_values"), i => i != null ? new GetItems.ResultType.KeyValuesType(i) : null)); } }

			// constructor
			public ResultType(object yaml) : base(yaml) {}
		}

		// constructor
		public GetItems(object yaml) : base(yaml) {}
		/// <summary>
		/// KeyValues casts asMapArrayAny's value to IEnumerable&lt;object&gt; and passes it to
		/// Enumerable.Select, so a null array would make Select throw ArgumentNullException. Key
		/// and Value inside each entry are read as strings with no ContainsKey check.
		/// </summary>
		static GetItems() {}
		/// <summary>デバッグ情報</summary>
		public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
		/// <summary>キャッシュ有効期限 ※レスポンスヘッダーに有効期限が付与されている場合以外はnull</summary>
		public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : ((long?)null); } }
		/// <summary>レスポンスと対になるリクエストID</summary>
		public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : ((long?)null); } }
		/// <summary>処理結果信号</summary>
		public GetItems.ResultType Result { get { return AsMapAny["result"] != null ? new GetItems.ResultType(AsMapAny["result"]) : null; } }
		/// <summary>処理エラーコード ※result:trueの場合は0がセットされ、result:falseの場合は0以外がセットされる</summary>
		public long ResultCode { get { return asMapInteger("result_code"); } }
		/// <summary>現在のサーバ日時(UNIXタイムスタンプ)</summary>
		public long ServerTime { get { return asMapInteger("server_time"); } }
		/// <summary>セッションID</summary>
		public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
	}
}
namespace WebApi.Decoder.Api.Webstorage
{
	/// <summary>WEBストレージ保存</summary>
	public sealed class SetItems : YamlSchemaBakedClassGenerator.BakedBaseOuter<SetItems>
	{
		// ネストした型 (再帰的に定義)
		public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
		{
			// ネストした型 (再帰的に定義)
			public sealed class KeyValuesType : JsonSchemaBakedClassGenerator.BakedBase
			{
				// プリミティブ型
				/// <summary>キー</summary>
				public string Key { get { return asMapString("key"); } }
				/// <summary>値</summary>
				public string Value { get { return asMapString("value"); } }

				// constructor
				public KeyValuesType(object yaml) : base(yaml) {}
			}

			// 配列 (参照型)
			/// <summary>キーバリュー</summary>
			public System.Collections.Generic.IList<SetItems.ResultType.KeyValuesType> KeyValues { get { return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select((System.Collections.Generic.IEnumerable<object>)asMapArrayAny("key_values"), i => i != null ? new SetItems.ResultType.KeyValuesType(i) : null)); } }

			// constructor
			public ResultType(object yaml) : base(yaml) {}
		}

		// constructor
		public SetItems(object yaml) : base(yaml) {}
		/// <summary>
		/// Mirrors GetItems, including its own nested KeyValuesType, so the two entry types are
		/// distinct and cannot be assigned to each other even though they read the same keys. Each
		/// get of Result, and of KeyValues, allocates new objects, so keep the list when iterating
		/// it more than once.
		/// </summary>
		static SetItems() {}
		/// <summary>デバッグ情報</summary>
		public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
		/// <summary>キャッシュ有効期限 ※レスポンスヘッダーに有効期限が付与されている場合以外はnull</summary>
		public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : ((long?)null); } }
		/// <summary>レスポンスと対になるリクエストID</summary>
		public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : ((long?)null); } }
		/// <summary>処理結果信号</summary>
		public SetItems.ResultType Result { get { return AsMapAny["result"] != null ? new SetItems.ResultType(AsMapAny["result"]) : null; } }
		/// <summary>処理エラーコード ※result:trueの場合は0がセットされ、result:falseの場合は0以外がセットされる</summary>
		public long ResultCode { get { return asMapInteger("result_code"); } }
		/// <summary>現在のサーバ日時(UNIXタイムスタンプ)</summary>
		public long ServerTime { get { return asMapInteger("server_time"); } }
		/// <summary>セッションID</summary>
		public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
	}
}
