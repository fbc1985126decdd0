/*
 * Decodes the map passed to the constructor into typed properties: the shared top-level fields and
 * a ResultType. ResultType holds inventory, new_actresses, panel_info, prize_ids, resource,
 * rewards and status directly, with no nested detail map.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace WebApi.Decoder.Api.Gacha {
	public sealed class LotPanel : YamlSchemaBakedClassGenerator.BakedBaseOuter<LotPanel> {
		static LotPanel()
		{
		}
		public LotPanel(object yaml) : base(yaml)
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
			public CommonInventoryType Inventory {
				get {
					var v = this.AsMapAny["inventory"]; return v == null ? null : new CommonInventoryType(v);
				}
			}
			public IList<string> NewActresses {
				get {
					// new_actresses and prize_ids have no presence guard, so both keys are
					// expected even when their arrays are empty.
					return this.asMapArrayString("new_actresses");
				}
			}
			public CommonGachaPanelInfoType PanelInfo {
				get {
					var v = this.AsMapAny["panel_info"]; return v == null ? null : new CommonGachaPanelInfoType(v);
				}
			}
			public IList<long> PrizeIds {
				get {
					return this.asMapArrayInteger("prize_ids");
				}
			}
			public CommonResourceType Resource {
				get {
					// Here resource is guarded by ContainsKey, so a missing key gives null, but a
					// key mapped to null still builds a CommonResourceType around null. Inventory
					// and PanelInfo above use the indexer instead and return null for a stored
					// null.
					return this.AsMapAny.ContainsKey("resource") ? new CommonResourceType(this.AsMapAny["resource"]) : null;
				}
			}
			public IList<CommonRewardType> Rewards {
				get {
					// Null reward items are kept in place, and each read builds a new list of new
					// wrappers.
					return this.asMapArrayAny("rewards").Select(i => i == null ? null : new CommonRewardType(i)).ToList();
				}
			}
			public long Status {
				get {
					return this.asMapInteger("status");
				}
			}
		}
	}
}
