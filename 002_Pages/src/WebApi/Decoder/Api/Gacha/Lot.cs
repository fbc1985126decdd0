/*
 * Decodes the map passed to the constructor into typed properties on three levels. The first holds
 * the top-level fields, the second is a ResultType with a required status plus optional detail and
 * tutorial_progress, and the third is a DetailType. DetailType holds inventory, prize_ids,
 * resource, rewards and an optional remain_count_in_day. Getters convert when read and keep no
 * cache, so each read of a wrapper or of rewards allocates new objects.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace WebApi.Decoder.Api.Gacha {
	public sealed class Lot : YamlSchemaBakedClassGenerator.BakedBaseOuter<Lot> {
		static Lot()
		{
		}
		public Lot(object yaml) : base(yaml)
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
					// detail is optional and gives null when the key is missing, but a detail key
					// mapped to null still builds a DetailType around null; status below is read
					// directly and is treated as always present.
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
					return this.AsMapAny.ContainsKey("tutorial_progress") ? new CommonTutorialProgressType(this.AsMapAny["tutorial_progress"]) : null;
				}
			}
			public sealed class DetailType : JsonSchemaBakedClassGenerator.BakedBase {
				public DetailType(object yaml) : base(yaml)
				{
				}
				public CommonInventoryType Inventory {
					get {
						// inventory and resource are read by indexer without a presence probe, so
						// both are expected in every detail; remain_count_in_day is the only
						// optional key at this level.
						var v = this.AsMapAny["inventory"]; return v == null ? null : new CommonInventoryType(v);
					}
				}
				public IList<long> PrizeIds {
					get {
						return this.asMapArrayInteger("prize_ids");
					}
				}
				public long? RemainCountInDay {
					get {
						return this.AsMapAny.ContainsKey("remain_count_in_day") ? (long?)this.asMapInteger("remain_count_in_day") : (long?)null;
					}
				}
				public CommonResourceType Resource {
					get {
						var v = this.AsMapAny["resource"]; return v == null ? null : new CommonResourceType(v);
					}
				}
				public IList<CommonRewardType> Rewards {
					get {
						// Null reward items stay as null entries at their index, and the list is
						// rebuilt on every read.
						return this.asMapArrayAny("rewards").Select(i => i == null ? null : new CommonRewardType(i)).ToList();
					}
				}
			}
		}
	}
}
