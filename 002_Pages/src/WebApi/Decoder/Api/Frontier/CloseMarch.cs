/*
 * Decodes a frontier response whose result holds a status code and a detail block with the
 * frontier state, hexes, march, optional inventory and resource, and two optional reward lists.
 * The getters follow three null rules: presence-guarded ones return null for a missing key,
 * value-checked ones return null for a stored null, and unguarded ones leave a missing key to the
 * base accessors. Every read rebuilds its wrapper or list from AsMapAny.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace WebApi.Decoder.Api.Frontier
{
	public sealed class CloseMarch : YamlSchemaBakedClassGenerator.BakedBaseOuter<CloseMarch>
	{
		public CloseMarch(object yaml) : base(yaml)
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

			public sealed class DetailType : JsonSchemaBakedClassGenerator.BakedBase
			{
				public DetailType(object yaml) : base(yaml)
				{
				}

				/// <summary>
				/// ハードクリア時報酬受け取り後の場合はnull
				/// </summary>
				public IList<WebApi.Decoder.CommonRewardType> AchievementRewards
				{
					// A missing key gives null rather than an empty list, so check for null before
					// iterating; null entries inside the array stay as null items.
					get { return AsMapAny.ContainsKey("achievement_rewards") ? asMapArrayAny("achievement_rewards").Select(i => i != null ? new WebApi.Decoder.CommonRewardType(i) : null).ToList() : null; }
				}

				/// <summary>
				/// このマップで初めてもらえる報酬(すでに手にしている場合はnullになるので注意)
				/// </summary>
				public IList<WebApi.Decoder.CommonRewardType> ClearRewards
				{
					get { return AsMapAny.ContainsKey("clear_rewards") ? asMapArrayAny("clear_rewards").Select(i => i != null ? new WebApi.Decoder.CommonRewardType(i) : null).ToList() : null; }
				}

				public WebApi.Decoder.CommonFrontierType Frontier
				{
					get { var s = AsMapAny["frontier"]; return s == null ? null : new WebApi.Decoder.CommonFrontierType(s); }
				}

				public IList<WebApi.Decoder.CommonFrontierHexType> Hexes
				{
					// Hexes is read with no guard; null hex entries are kept as null list items.
					get { return asMapArrayAny("hexes").Select(i => i != null ? new WebApi.Decoder.CommonFrontierHexType(i) : null).ToList(); }
				}

				public WebApi.Decoder.CommonInventoryType Inventory
				{
					// Only presence is checked, so a key that holds null is still passed to the
					// CommonInventoryType constructor; the same holds for Resource below.
					get { return AsMapAny.ContainsKey("inventory") ? new WebApi.Decoder.CommonInventoryType(AsMapAny["inventory"]) : default(WebApi.Decoder.CommonInventoryType); }
				}

				public WebApi.Decoder.CommonMarchType March
				{
					// A stored null march yields null rather than a wrapper.
					get { var s = AsMapAny["march"]; return s == null ? null : new WebApi.Decoder.CommonMarchType(s); }
				}

				public WebApi.Decoder.CommonResourceType Resource
				{
					get { return AsMapAny.ContainsKey("resource") ? new WebApi.Decoder.CommonResourceType(AsMapAny["resource"]) : default(WebApi.Decoder.CommonResourceType); }
				}
			}

			public CloseMarch.ResultType.DetailType Detail
			{
				// Unlike AchieveMap, this getter does not test for a missing detail key; only a
				// stored null maps to null.
				get { var s = AsMapAny["detail"]; return s == null ? null : new CloseMarch.ResultType.DetailType(s); }
			}

			public long Status
			{
				get { return asMapInteger("status"); }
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
