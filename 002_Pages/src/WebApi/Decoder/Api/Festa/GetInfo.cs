/*
 * Wraps one decoded response object and exposes its keys as typed, read-only properties. The
 * top-level class reads the envelope fields, and Result wraps the "result" map in ResultType,
 * whose getters wrap nested maps and arrays in the shared Common* decoder types. Nothing is
 * cached: every read looks its key up in AsMapAny and builds a fresh wrapper or list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace WebApi.Decoder.Api.Festa
{
	public sealed class GetInfo : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetInfo>
	{
		public GetInfo(object yaml) : base(yaml)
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
			// An absent key yields null rather than 0, so callers can tell a missing expire_at
			// from a stored zero.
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

			public IList<WebApi.Decoder.CommonFestaFacilityType> Facilities
			{
				// Null array elements are kept as null entries, so the list keeps the source
				// length and order: for example [a, null, b] becomes three items with the middle
				// one null. An absent key gives null, not an empty list.
				get { return AsMapAny.ContainsKey("facilities") ? asMapArrayAny("facilities").Select(i => i != null ? new WebApi.Decoder.CommonFestaFacilityType(i) : null).ToList() : null; }
			}

			public WebApi.Decoder.CommonFestaType Festa
			{
				get { var s = AsMapAny["festa"]; return s == null ? null : new WebApi.Decoder.CommonFestaType(s); }
			}

			public IList<WebApi.Decoder.CommonFestaResouceType> FestaResources
			{
				get { return AsMapAny.ContainsKey("festa_resources") ? asMapArrayAny("festa_resources").Select(i => i != null ? new WebApi.Decoder.CommonFestaResouceType(i) : null).ToList() : null; }
			}

			public IList<WebApi.Decoder.CommonFestaScenarioType> FestaScenarios
			{
				get { return AsMapAny.ContainsKey("festa_scenarios") ? asMapArrayAny("festa_scenarios").Select(i => i != null ? new WebApi.Decoder.CommonFestaScenarioType(i) : null).ToList() : null; }
			}

			public IList<string> GachaList
			{
				get { return AsMapAny.ContainsKey("gacha_list") ? asMapArrayString("gacha_list") : null; }
			}

			public bool IsFirst
			{
				get { return asMapBoolean("is_first"); }
			}

			public WebApi.Decoder.CommonFestaProductType Product
			{
				// Only the key's presence is checked here, so a key that holds null is still
				// handed to the CommonFestaProductType constructor, unlike Festa and UserFesta,
				// which return null for a stored null.
				get { return AsMapAny.ContainsKey("product") ? new WebApi.Decoder.CommonFestaProductType(AsMapAny["product"]) : default(WebApi.Decoder.CommonFestaProductType); }
			}

			public long UnreadCount
			{
				get { return asMapInteger("unread_count"); }
			}

			public WebApi.Decoder.CommonUserFestaType UserFesta
			{
				get { var s = AsMapAny["user_festa"]; return s == null ? null : new WebApi.Decoder.CommonUserFestaType(s); }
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
