/*
 * Decodes the reply to a festa reward claim. The result carries the updated festa, scenario list,
 * inventory, resource totals and unread state, plus reward_array, whose elements are wrapped in
 * the nested RewardArrayType, each pairing a point value with its list of CommonRewardType
 * rewards. Every getter reads AsMapAny on demand and builds new objects each time, so nothing read
 * here is shared between calls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace WebApi.Decoder.Api.Festa
{
	public sealed class ReceiveRewards : YamlSchemaBakedClassGenerator.BakedBaseOuter<ReceiveRewards>
	{
		public ReceiveRewards(object yaml) : base(yaml)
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
			/// Wraps one element of reward_array; Point and Rewards have no absent-key branch, so a
			/// missing key in an element is left to the base accessors.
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
					// Null entries in rewards become null list items, keeping indexes aligned with
					// the source array.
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

			public IList<WebApi.Decoder.CommonFestaScenarioType> FestaScenarios
			{
				// festa_scenarios is read with no ContainsKey guard here, unlike in GetInfo, where
				// an absent key gives null.
				get { return asMapArrayAny("festa_scenarios").Select(i => i != null ? new WebApi.Decoder.CommonFestaScenarioType(i) : null).ToList(); }
			}

			public WebApi.Decoder.CommonInventoryType Inventory
			{
				get { var s = AsMapAny["inventory"]; return s == null ? null : new WebApi.Decoder.CommonInventoryType(s); }
			}

			/// <summary>
			/// 新しく既読にしたシナリオ名ID
			/// </summary>
			public string NewUnreadScenarioId
			{
				get { return asMapString("new_unread_scenario_id"); }
			}

			public WebApi.Decoder.CommonResourceType Resource
			{
				// A stored null yields null instead of a wrapper.
				get { var s = AsMapAny["resource"]; return s == null ? null : new WebApi.Decoder.CommonResourceType(s); }
			}

			public IList<ReceiveRewards.ResultType.RewardArrayType> RewardArray
			{
				// Each call rebuilds the whole list, so keep the returned list when iterating it
				// more than once; null elements of reward_array stay null.
				get { return asMapArrayAny("reward_array").Select(i => i != null ? new ReceiveRewards.ResultType.RewardArrayType(i) : null).ToList(); }
			}

			/// <summary>
			/// 未読数
			/// </summary>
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
