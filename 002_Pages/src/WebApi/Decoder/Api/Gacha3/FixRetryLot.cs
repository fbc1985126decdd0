/*
 * Decodes the map passed to the constructor on the same three levels as Lot: the top-level fields,
 * a ResultType with a required status and optional detail and tutorial_progress, and a DetailType.
 * This DetailType adds gacha_rank, wrapped as CommonGachaRankType, and has no remain_count_in_day.
 * gacha_rank, inventory and resource are all read by indexer and give null only for a stored null.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace WebApi.Decoder.Api.Gacha3 {
	public sealed class FixRetryLot : YamlSchemaBakedClassGenerator.BakedBaseOuter<FixRetryLot> {
		static FixRetryLot()
		{
		}
		public FixRetryLot(object yaml) : base(yaml)
		{
		}
		public string Debug {
			get {
				return this.AsMapAny.ContainsKey("debug") ? this.asMapString("debug") : null;
			}
		}
		public long? ExpireAt {
			get {
				return this.AsMapAny.ContainsKey("expire_at") ? (long?)this.asMapInteger("expire_at") : (long?)null;
			}
		}
		public long? ReqId {
			get {
				return this.AsMapAny.ContainsKey("req_id") ? (long?)this.asMapInteger("req_id") : (long?)null;
			}
		}
		public ResultType Result {
			get {
				var v = this.AsMapAny["result"]; return v == null ? null : new ResultType(v);
			}
		}
		public long ResultCode {
			get {
				return this.asMapInteger("result_code");
			}
		}
		public long ServerTime {
			get {
				return this.asMapInteger("server_time");
			}
		}
		public string SessionId {
			get {
				return this.AsMapAny.ContainsKey("session_id") ? this.asMapString("session_id") : null;
			}
		}
		public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase {
			public ResultType(object yaml) : base(yaml)
			{
			}
			public DetailType Detail {
				get {
					// A missing detail key gives null, but a present one mapped to null still
					// builds a DetailType around null, unlike the indexer-read fields inside
					// DetailType.
					return this.AsMapAny.ContainsKey("detail") ? new DetailType(this.AsMapAny["detail"]) : null;
				}
			}
			public long Status {
				get {
					return this.asMapInteger("status");
				}
			}
			public CommonTutorialProgressType TutorialProgress {
				get {
					// tutorial_progress is optional and gives null when the key is missing.
					return this.AsMapAny.ContainsKey("tutorial_progress") ? new CommonTutorialProgressType(this.AsMapAny["tutorial_progress"]) : null;
				}
			}
			public sealed class DetailType : JsonSchemaBakedClassGenerator.BakedBase {
				public DetailType(object yaml) : base(yaml)
				{
				}
				public CommonGachaRankType GachaRank {
					get {
						var v = this.AsMapAny["gacha_rank"]; return v == null ? null : new CommonGachaRankType(v);
					}
				}
				public CommonInventoryType Inventory {
					get {
						var v = this.AsMapAny["inventory"]; return v == null ? null : new CommonInventoryType(v);
					}
				}
				public IList<long> PrizeIds {
					get {
						// prize_ids and rewards are read without guards; rewards keeps null items
						// in place and is rebuilt on each read.
						return this.asMapArrayInteger("prize_ids");
					}
				}
				public CommonResourceType Resource {
					get {
						var v = this.AsMapAny["resource"]; return v == null ? null : new CommonResourceType(v);
					}
				}
				public IList<CommonRewardType> Rewards {
					get {
						return this.asMapArrayAny("rewards").Select(i => i == null ? null : new CommonRewardType(i)).ToList();
					}
				}
			}
		}
	}
}
