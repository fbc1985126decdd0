/*
 * Wraps the map passed to the constructor in typed properties. The optional top-level fields
 * return null when missing, and result_code and server_time are read directly. The result map
 * exposes a single list, percentages, of CommonGachaPercentageType wrappers.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace WebApi.Decoder.Api.Gacha {
	public sealed class GetPercentage : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetPercentage> {
		static GetPercentage()
		{
		}
		public GetPercentage(object yaml) : base(yaml)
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
			public IList<CommonGachaPercentageType> Percentages {
				get {
					// percentages has no ContainsKey guard, so the key is expected. Null items
					// stay null in place, and each read builds a new list of new wrappers, so keep
					// the result when iterating more than once.
					return this.asMapArrayAny("percentages").Select(i => i == null ? null : new CommonGachaPercentageType(i)).ToList();
				}
			}
		}
	}
}
