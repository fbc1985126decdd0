
/*
 * Exposes the map passed to the constructor as typed properties. Optional top-level fields such as
 * debug, req_id and session_id give null when missing, and result_code and server_time are read
 * directly. Result wraps the result map into its gacha_id string and a CommonGachaPanelInfoType.
 */
namespace WebApi.Decoder.Api.Gacha {
	public sealed class GetPanelInfo : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetPanelInfo> {
		static GetPanelInfo()
		{
		}
		public GetPanelInfo(object yaml) : base(yaml)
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
			public string GachaId {
				get {
					return this.asMapString("gacha_id");
				}
			}
			public CommonGachaPanelInfoType PanelInfo {
				get {
					// panel_info is read by indexer with no presence probe; a stored null gives
					// null, and each read builds a new wrapper.
					var v = this.AsMapAny["panel_info"]; return v == null ? null : new CommonGachaPanelInfoType(v);
				}
			}
		}
	}
}
