/*
 * Decodes the festa update reply, which has the same envelope as the other responses and a result
 * with the festa, inventory, a first-time flag, per-point reward groups and the user's festa
 * state. RewardArrayType is declared again here with the same two fields as the one in
 * ReceiveRewards, but the two are separate types and cannot be used in place of each other.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace WebApi.Decoder.Api.Festa
{
	public sealed class Update : YamlSchemaBakedClassGenerator.BakedBaseOuter<Update>
	{
		public Update(object yaml) : base(yaml)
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
			/// Each instance wraps one reward_array element: Point is read as an integer, and
			/// Rewards maps every non-null entry to CommonRewardType while keeping null entries in
			/// place.
			/// </summary>
			public sealed class RewardArrayType : JsonSchemaBakedClassGenerator.BakedBase
			{
				public RewardArrayType(object yaml) : base(yaml)
				{
				}

				public long Point
				{
					get { return asMapInteger("point"); }
				}

				/// <summary>
				/// 報酬配列
				/// </summary>
				public IList<WebApi.Decoder.CommonRewardType> Rewards
				{
					get { return asMapArrayAny("rewards").Select(i => i != null ? new WebApi.Decoder.CommonRewardType(i) : null).ToList(); }
				}
			}

			/// <summary>
			/// フェスタ情報
			/// </summary>
			public WebApi.Decoder.CommonFestaType Festa
			{
				get { var s = AsMapAny["festa"]; return s == null ? null : new WebApi.Decoder.CommonFestaType(s); }
			}

			public WebApi.Decoder.CommonInventoryType Inventory
			{
				get { var s = AsMapAny["inventory"]; return s == null ? null : new WebApi.Decoder.CommonInventoryType(s); }
			}

			public bool IsFirst
			{
				// is_first has no ContainsKey guard and no nullable fallback, so the value is
				// whatever asMapBoolean returns for this map.
				get { return asMapBoolean("is_first"); }
			}

			public IList<Update.ResultType.RewardArrayType> RewardArray
			{
				get { return asMapArrayAny("reward_array").Select(i => i != null ? new Update.ResultType.RewardArrayType(i) : null).ToList(); }
			}

			public WebApi.Decoder.CommonUserFestaType UserFesta
			{
				get { var s = AsMapAny["user_festa"]; return s == null ? null : new WebApi.Decoder.CommonUserFestaType(s); }
			}
		}

		public ResultType Result
		{
			// A new ResultType is built on every read; a stored null gives null.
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
