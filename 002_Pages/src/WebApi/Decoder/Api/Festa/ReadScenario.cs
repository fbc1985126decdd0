/*
 * Decodes the reply to marking a scenario as read: envelope fields at the top, and a result map
 * with the newly read scenario ID, a status code and the remaining unread count, all read straight
 * from the map with no presence checks.
 */
using System.Text;

namespace WebApi.Decoder.Api.Festa
{
	public sealed class ReadScenario : YamlSchemaBakedClassGenerator.BakedBaseOuter<ReadScenario>
	{
		public ReadScenario(object yaml) : base(yaml)
		{
		}

		/// <summary>
		/// デバッグ情報
		/// </summary>
		public string Debug
		{
			get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : default(string); }
		}

		/// <summary>
		/// セッションの再発行日時(再発行が必要な場合はAuthエラー)
		/// </summary>
		public long? ExpireAt
		{
			get { return AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : null; }
		}

		/// <summary>
		/// リクエスト時と値が一致する(一致しなければ通信異常)
		/// </summary>
		public long? ReqId
		{
			get { return AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : null; }
		}

		public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
		{
			public ResultType(object yaml) : base(yaml)
			{
			}

			/// <summary>
			/// 新しく既読にしたシナリオ名ID
			/// </summary>
			public string NewUnreadScenarioId
			{
				// There is no ContainsKey guard, so a missing new_unread_scenario_id is left to
				// asMapString itself rather than mapped to null here.
				get { return asMapString("new_unread_scenario_id"); }
			}

			/// <summary>
			/// 状態
			/// </summary>
			public long Status
			{
				get { return asMapInteger("status"); }
			}

			/// <summary>
			/// 未読数
			/// </summary>
			public long UnreadCount
			{
				get { return asMapInteger("unread_count"); }
			}
		}

		public ResultType Result
		{
			get { var s = AsMapAny["result"]; return s == null ? null : new ResultType(s); }
		}

		/// <summary>
		/// エラーコード
		/// </summary>
		public long ResultCode
		{
			get { return asMapInteger("result_code"); }
		}

		/// <summary>
		/// サーバー側の正規時間
		/// </summary>
		public long ServerTime
		{
			// Unlike expire_at and req_id, there is no absent-key branch and no nullable type
			// here, so a missing server_time is left to asMapInteger.
			get { return asMapInteger("server_time"); }
		}

		/// <summary>
		/// セッションID
		/// </summary>
		public string SessionId
		{
			get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : default(string); }
		}
	}
}
