/*
 * Uses the same envelope as the other response wrappers, with a smaller result holding the festa,
 * its scenario list and the user's festa state, each wrapped anew from the underlying map on every
 * read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace WebApi.Decoder.Api.Festa
{
	public sealed class GetScenarios : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetScenarios>
	{
		public GetScenarios(object yaml) : base(yaml)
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
			/// フェスタ情報
			/// </summary>
			public WebApi.Decoder.CommonFestaType Festa
			{
				get { var s = AsMapAny["festa"]; return s == null ? null : new WebApi.Decoder.CommonFestaType(s); }
			}

			public IList<CommonFestaScenarioType> FestaScenarios
			{
				// Unlike the guarded list getters in GetInfo, this reads festa_scenarios with no
				// ContainsKey check, so whatever asMapArrayAny does for a missing key applies;
				// null elements stay as null entries in the new list.
				get { return asMapArrayAny("festa_scenarios").Select(i => i != null ? new CommonFestaScenarioType(i) : null).ToList(); }
			}

			public WebApi.Decoder.CommonUserFestaType UserFesta
			{
				get { var s = AsMapAny["user_festa"]; return s == null ? null : new WebApi.Decoder.CommonUserFestaType(s); }
			}
		}

		public ResultType Result
		{
			// Each read constructs a new ResultType over the stored "result" value; a stored null
			// gives null, so check Result before reading its members.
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
