/*
 * Wraps the map passed to the constructor with the same top-level fields as the other decoders,
 * but leaves result untyped: it is returned as a Dictionary of string to object for callers to
 * index themselves.
 */
using System.Collections.Generic;

namespace WebApi.Decoder.Api.Gacha {
	public sealed class LeavePanel : YamlSchemaBakedClassGenerator.BakedBaseOuter<LeavePanel> {
		static LeavePanel()
		{
		}
		public LeavePanel(object yaml) : base(yaml)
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
		public Dictionary<string, object> Result {
			get {
				// result has no presence probe and no typed wrapper, so reading any entry needs a
				// cast at the call site.
				return this.asMapMapAny("result");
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
	}
}
