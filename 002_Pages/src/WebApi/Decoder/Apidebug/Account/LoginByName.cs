/*
 * Typed view over the debug name-login response. The envelope properties read the decoded map per
 * call, and Result wraps the result node, exposing asset version, tutorial progress, session id,
 * token, uh and user id. Session id appears twice: once as an optional envelope field that is null
 * when absent, and once inside Result, read without a presence check.
 */
namespace WebApi.Decoder.Apidebug.Account
{
	/// <summary>名前でログイン</summary>
	public sealed class LoginByName : YamlSchemaBakedClassGenerator.BakedBaseOuter<LoginByName>
	{
		// ネストした型 (再帰的に定義)
		public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
		{
			// 参照型
			/// <summary>アセット情報</summary>
			public CommonAssetVersionType AssetVersion { get { return AsMapAny["asset_version"] != null ? new CommonAssetVersionType(AsMapAny["asset_version"]) : null; } }
			/// <summary>チュートリアル進捗</summary>
			public CommonTutorialProgressType TutorialProgress { get { return AsMapAny["tutorial_progress"] != null ? new CommonTutorialProgressType(AsMapAny["tutorial_progress"]) : null; } }

			// プリミティブ型
			/// <summary>セッションID ※セッション維持に必要なため別途記録が必要</summary>
			public string SessionId { get { return asMapString("session_id"); } }
			/// <summary>トークン ※セッション維持に必要なため別途記録が必要</summary>
			public string Token { get { return asMapString("token"); } }
			/// <summary>
			/// Read as a string from the uh key with no ContainsKey check, like SessionId and Token
			/// above it.
			/// </summary>
			public string Uh { get { return asMapString("uh"); } }
			/// <summary>ユーザーID</summary>
			public long UserId { get { return asMapInteger("user_id"); } }

			// constructor
			public ResultType(object yaml) : base(yaml) {}
		}

		// constructor
		public LoginByName(object yaml) : base(yaml) {}
		/// <summary>
		/// AssetVersion and TutorialProgress in ResultType are null only when their values are
		/// null. Each get creates a new wrapper, so read Result once and keep it while pulling the
		/// session fields.
		/// </summary>
		static LoginByName() {}
		/// <summary>デバッグ情報</summary>
		public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
		/// <summary>キャッシュ有効期限 ※レスポンスヘッダーに有効期限が付与されている場合以外はnull</summary>
		public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : ((long?)null); } }
		/// <summary>レスポンスと対になるリクエストID</summary>
		public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : ((long?)null); } }
		/// <summary>処理結果信号</summary>
		public LoginByName.ResultType Result { get { return AsMapAny["result"] != null ? new LoginByName.ResultType(AsMapAny["result"]) : null; } }
		/// <summary>処理エラーコード ※result:trueの場合は0がセットされ、result:falseの場合は0以外がセットされる</summary>
		public long ResultCode { get { return asMapInteger("result_code"); } }
		/// <summary>現在のサーバ日時(UNIXタイムスタンプ)</summary>
		public long ServerTime { get { return asMapInteger("server_time"); } }
		/// <summary>セッションID</summary>
		public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
	}
}
