/*
 * Decodes a frontier response whose result carries a status code and an optional detail that holds
 * only the updated resource block, read on demand from the wrapped map like the other response
 * types.
 */
using System.Text;

namespace WebApi.Decoder.Api.Frontier
{
	public sealed class ContinueStage : YamlSchemaBakedClassGenerator.BakedBaseOuter<ContinueStage>
	{
		public ContinueStage(object yaml) : base(yaml)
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

				public WebApi.Decoder.CommonResourceType Resource
				{
					// A stored null resource yields null.
					get { var s = AsMapAny["resource"]; return s == null ? null : new WebApi.Decoder.CommonResourceType(s); }
				}
			}

			public ContinueStage.ResultType.DetailType Detail
			{
				// Only the key's presence is tested: {} gives null, while {"detail": null} still
				// constructs a DetailType around the null value, unlike CloseMarch, which checks
				// the value instead.
				get { return AsMapAny.ContainsKey("detail") ? new ContinueStage.ResultType.DetailType(AsMapAny["detail"]) : default(ContinueStage.ResultType.DetailType); }
			}

			public long Status
			{
				// status is read with no presence check; its codes are not interpreted here.
				get { return asMapInteger("status"); }
			}
		}

		public ResultType Result
		{
			// Each read wraps "result" anew; a stored null gives null.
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
