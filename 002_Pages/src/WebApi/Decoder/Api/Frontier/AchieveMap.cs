/*
 * Decodes a frontier map response: envelope fields at the top, and a result holding a status code
 * and an optional detail with the frontier state and its list of hexes. Detail is the only getter
 * in this file that treats a missing key and a stored null alike, so callers need a single null
 * check before using it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace WebApi.Decoder.Api.Frontier
{
	public sealed class AchieveMap : YamlSchemaBakedClassGenerator.BakedBaseOuter<AchieveMap>
	{
		public AchieveMap(object yaml) : base(yaml)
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
			/// 踏破機能実装時は必ず返す。過去の互換性のため実装前はnull
			/// </summary>
			public sealed class DetailType : JsonSchemaBakedClassGenerator.BakedBase
			{
				public DetailType(object yaml) : base(yaml)
				{
				}

				public WebApi.Decoder.CommonFrontierType Frontier
				{
					get { var s = AsMapAny["frontier"]; return s == null ? null : new WebApi.Decoder.CommonFrontierType(s); }
				}

				public IList<WebApi.Decoder.CommonFrontierHexType> Hexes
				{
					// Hexes has no presence guard, so a missing key is left to asMapArrayAny; null
					// hex entries stay null so positions match the array.
					get { return asMapArrayAny("hexes").Select(i => i != null ? new WebApi.Decoder.CommonFrontierHexType(i) : null).ToList(); }
				}
			}

			/// <summary>
			/// Null when the key is absent or when the key holds null.
			/// </summary>
			public AchieveMap.ResultType.DetailType Detail
			{
				get { return AsMapAny.ContainsKey("detail") && AsMapAny["detail"] != null ? new AchieveMap.ResultType.DetailType(AsMapAny["detail"]) : default(AchieveMap.ResultType.DetailType); }
			}

			public long Status
			{
				// Status is returned as a raw integer; its codes are not interpreted here.
				get { return asMapInteger("status"); }
			}
		}

		public ResultType Result
		{
			// Result is null when "result" holds null; check it before reading Status or Detail.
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
