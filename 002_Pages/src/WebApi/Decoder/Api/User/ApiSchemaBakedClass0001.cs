/*
 * Wraps decoded user-API responses in typed, read-only views. Each class hands the parsed node to
 * its base constructor, and every property getter looks up one key in AsMapAny when it is called,
 * so nothing is cached between calls. The envelope fields debug, expire_at, req_id and session_id
 * are checked with ContainsKey and come back null when absent. result_code and server_time are
 * read directly as long. The result entry is either wrapped in a nested ResultType, built anew on
 * each get, or returned as the raw map from asMapMapAny.
 */
namespace WebApi.Decoder.Api.User
{
	/// <summary>極振りタイプ選択</summary>
	public sealed class SetControlType : YamlSchemaBakedClassGenerator.BakedBaseOuter<SetControlType>
	{
		// ネストした型 (再帰的に定義)
		public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
		{
			// プリミティブ型
			/// <summary>極振りタイプ</summary>
			public long ControlType { get { return asMapInteger("control_type"); } }

			// constructor
			public ResultType(object yaml) : base(yaml) {}
		}

		/// <summary>
		/// Passes the node to the base without reading any key itself; each getter below does its
		/// own lookup when called, so the cost of any conversion is paid per access rather than
		/// here.
		/// </summary>
		public SetControlType(object yaml) : base(yaml) {}
		/// <summary>
		/// Result tests AsMapAny["result"] for null without a ContainsKey check, unlike Debug or
		/// ReqId, so the key is expected in every response. When its value is null the property
		/// returns null rather than an empty ResultType. Each get builds a new ResultType over the
		/// same node, so hold one reference when reading ControlType repeatedly.
		/// </summary>
		static SetControlType() {}
		/// <summary>デバッグ情報</summary>
		public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
		/// <summary>キャッシュ有効期限 ※レスポンスヘッダーに有効期限が付与されている場合以外はnull</summary>
		public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : ((long?)null); } }
		/// <summary>レスポンスと対になるリクエストID</summary>
		public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : ((long?)null); } }
		/// <summary>処理結果信号</summary>
		public SetControlType.ResultType Result { get { return AsMapAny["result"] != null ? new SetControlType.ResultType(AsMapAny["result"]) : null; } }
		/// <summary>処理エラーコード ※result:trueの場合は0がセットされ、result:falseの場合は0以外がセットされる</summary>
		public long ResultCode { get { return asMapInteger("result_code"); } }
		/// <summary>現在のサーバ日時(UNIXタイムスタンプ)</summary>
		public long ServerTime { get { return asMapInteger("server_time"); } }
		/// <summary>セッションID</summary>
		public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
	}
}
namespace WebApi.Decoder.Api.User
{
	/// <summary>
	/// Response wrapper with no nested result type. Result hands back the raw map from asMapMapAny,
	/// so callers read its entries by string key and get no typed accessors. The envelope
	/// properties behave like those of the other wrappers in this namespace.
	/// </summary>
	public sealed class SetEventAnnounceOlder : YamlSchemaBakedClassGenerator.BakedBaseOuter<SetEventAnnounceOlder>
	{

		/// <summary>
		/// Stores the node in the base; no key is looked up until a property getter runs.
		/// </summary>
		public SetEventAnnounceOlder(object yaml) : base(yaml) {}
		/// <summary>
		/// ResultCode and ServerTime are non-nullable and read without ContainsKey, whereas
		/// ExpireAt and ReqId become null when their keys are absent. For example, a map holding
		/// only result_code 0 and server_time 100 gives ResultCode 0, ServerTime 100, ExpireAt null
		/// and ReqId null.
		/// </summary>
		static SetEventAnnounceOlder() {}
		/// <summary>デバッグ情報</summary>
		public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
		/// <summary>キャッシュ有効期限 ※レスポンスヘッダーに有効期限が付与されている場合以外はnull</summary>
		public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : ((long?)null); } }
		/// <summary>レスポンスと対になるリクエストID</summary>
		public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : ((long?)null); } }
		/// <summary>処理結果信号</summary>
		public System.Collections.Generic.Dictionary<string, object> Result { get { return asMapMapAny("result"); } }
		/// <summary>処理エラーコード ※result:trueの場合は0がセットされ、result:falseの場合は0以外がセットされる</summary>
		public long ResultCode { get { return asMapInteger("result_code"); } }
		/// <summary>現在のサーバ日時(UNIXタイムスタンプ)</summary>
		public long ServerTime { get { return asMapInteger("server_time"); } }
		/// <summary>セッションID</summary>
		public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
	}
}
namespace WebApi.Decoder.Api.User
{
	/// <summary>チュートリアルステップをフロンティアへ進める</summary>
	public sealed class SetFrontierTutorialStep : YamlSchemaBakedClassGenerator.BakedBaseOuter<SetFrontierTutorialStep>
	{
		// ネストした型 (再帰的に定義)
		public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
		{
			// 参照型
			/// <summary>オプション ※ゲーム進行により獲得したオブジェクトが存在する場合のみ</summary>
			public CommonInventoryType Inventory { get { return AsMapAny.ContainsKey("inventory") ? new CommonInventoryType(AsMapAny["inventory"]) : null; } }
			/// <summary>チュートリアル進捗</summary>
			public CommonTutorialProgressType TutorialProgress { get { return AsMapAny["tutorial_progress"] != null ? new CommonTutorialProgressType(AsMapAny["tutorial_progress"]) : null; } }

			// constructor
			public ResultType(object yaml) : base(yaml) {}
		}

		// constructor
		public SetFrontierTutorialStep(object yaml) : base(yaml) {}
		/// <summary>
		/// Inside ResultType, Inventory is guarded with ContainsKey and is null when the server
		/// sent no inventory key. TutorialProgress indexes the map directly and is null only when
		/// that key holds a null value. Each get constructs a fresh CommonInventoryType or
		/// CommonTutorialProgressType, so read once and keep the object.
		/// </summary>
		static SetFrontierTutorialStep() {}
		/// <summary>デバッグ情報</summary>
		public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
		/// <summary>キャッシュ有効期限 ※レスポンスヘッダーに有効期限が付与されている場合以外はnull</summary>
		public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : ((long?)null); } }
		/// <summary>レスポンスと対になるリクエストID</summary>
		public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : ((long?)null); } }
		/// <summary>処理結果信号</summary>
		public SetFrontierTutorialStep.ResultType Result { get { return AsMapAny["result"] != null ? new SetFrontierTutorialStep.ResultType(AsMapAny["result"]) : null; } }
		/// <summary>処理エラーコード ※result:trueの場合は0がセットされ、result:falseの場合は0以外がセットされる</summary>
		public long ResultCode { get { return asMapInteger("result_code"); } }
		/// <summary>現在のサーバ日時(UNIXタイムスタンプ)</summary>
		public long ServerTime { get { return asMapInteger("server_time"); } }
		/// <summary>セッションID</summary>
		public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
	}
}
namespace WebApi.Decoder.Api.User
{
	/// <summary>プレイヤー名の変更</summary>
	public sealed class SetName : YamlSchemaBakedClassGenerator.BakedBaseOuter<SetName>
	{
		// ネストした型 (再帰的に定義)
		public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
		{
			// 参照型
			/// <summary>プロフィール変化情報</summary>
			public CommonProfileType Profile { get { return AsMapAny.ContainsKey("profile") ? new CommonProfileType(AsMapAny["profile"]) : null; } }

			// プリミティブ型
			/// <summary>適用結果 0:成功、101:入力名なし、102:文字数オーバー、103:絵文字混在、193:NGワードに引っ掛かり</summary>
			public long Status { get { return asMapInteger("status"); } }

			// constructor
			public ResultType(object yaml) : base(yaml) {}
		}

		// constructor
		public SetName(object yaml) : base(yaml) {}
		/// <summary>
		/// Result.Profile is optional through ContainsKey, while Result.Status is read as a long
		/// with no presence check. Status sits inside the result node and is separate from the
		/// envelope ResultCode, so a caller checking the outcome of a name change reads both
		/// values.
		/// </summary>
		static SetName() {}
		/// <summary>デバッグ情報</summary>
		public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
		/// <summary>キャッシュ有効期限 ※レスポンスヘッダーに有効期限が付与されている場合以外はnull</summary>
		public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : ((long?)null); } }
		/// <summary>レスポンスと対になるリクエストID</summary>
		public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : ((long?)null); } }
		/// <summary>処理結果信号</summary>
		public SetName.ResultType Result { get { return AsMapAny["result"] != null ? new SetName.ResultType(AsMapAny["result"]) : null; } }
		/// <summary>処理エラーコード ※result:trueの場合は0がセットされ、result:falseの場合は0以外がセットされる</summary>
		public long ResultCode { get { return asMapInteger("result_code"); } }
		/// <summary>現在のサーバ日時(UNIXタイムスタンプ)</summary>
		public long ServerTime { get { return asMapInteger("server_time"); } }
		/// <summary>セッションID</summary>
		public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
	}
}
namespace WebApi.Decoder.Api.User
{
	/// <summary>
	/// Same shape as SetEventAnnounceOlder: there is no nested ResultType, and Result is the raw
	/// dictionary from asMapMapAny keyed by strings.
	/// </summary>
	public sealed class SetOlder : YamlSchemaBakedClassGenerator.BakedBaseOuter<SetOlder>
	{

		/// <summary>
		/// Keeps the node in the base; every property below performs its own lookup at call time.
		/// </summary>
		public SetOlder(object yaml) : base(yaml) {}
		/// <summary>
		/// SessionId and Debug are null when their keys are missing, and the getter substitutes
		/// nothing else for a missing key, so a null here means the key was absent or its string
		/// reader gave null.
		/// </summary>
		static SetOlder() {}
		/// <summary>デバッグ情報</summary>
		public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
		/// <summary>キャッシュ有効期限 ※レスポンスヘッダーに有効期限が付与されている場合以外はnull</summary>
		public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : ((long?)null); } }
		/// <summary>レスポンスと対になるリクエストID</summary>
		public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : ((long?)null); } }
		/// <summary>処理結果信号</summary>
		public System.Collections.Generic.Dictionary<string, object> Result { get { return asMapMapAny("result"); } }
		/// <summary>処理エラーコード ※result:trueの場合は0がセットされ、result:falseの場合は0以外がセットされる</summary>
		public long ResultCode { get { return asMapInteger("result_code"); } }
		/// <summary>現在のサーバ日時(UNIXタイムスタンプ)</summary>
		public long ServerTime { get { return asMapInteger("server_time"); } }
		/// <summary>セッションID</summary>
		public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
	}
}
namespace WebApi.Decoder.Api.User
{
	/// <summary>保護者パスワード設定</summary>
	public sealed class SetParentalPassword : YamlSchemaBakedClassGenerator.BakedBaseOuter<SetParentalPassword>
	{
		// ネストした型 (再帰的に定義)
		public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
		{
			// プリミティブ型
			/// <summary>ステータス 0:有効化 1:無効化</summary>
			public long Status { get { return asMapInteger("status"); } }

			// constructor
			public ResultType(object yaml) : base(yaml) {}
		}

		/// <summary>
		/// Passes the node to the base; Result.Status is not read until asked for.
		/// </summary>
		public SetParentalPassword(object yaml) : base(yaml) {}
		/// <summary>
		/// Result.Status is read as a long with no ContainsKey check inside the result node. A null
		/// result value makes Result null, so check Result before reading Status to avoid a
		/// NullReferenceException.
		/// </summary>
		static SetParentalPassword() {}
		/// <summary>デバッグ情報</summary>
		public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
		/// <summary>キャッシュ有効期限 ※レスポンスヘッダーに有効期限が付与されている場合以外はnull</summary>
		public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : ((long?)null); } }
		/// <summary>レスポンスと対になるリクエストID</summary>
		public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : ((long?)null); } }
		/// <summary>処理結果信号</summary>
		public SetParentalPassword.ResultType Result { get { return AsMapAny["result"] != null ? new SetParentalPassword.ResultType(AsMapAny["result"]) : null; } }
		/// <summary>処理エラーコード ※result:trueの場合は0がセットされ、result:falseの場合は0以外がセットされる</summary>
		public long ResultCode { get { return asMapInteger("result_code"); } }
		/// <summary>現在のサーバ日時(UNIXタイムスタンプ)</summary>
		public long ServerTime { get { return asMapInteger("server_time"); } }
		/// <summary>セッションID</summary>
		public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
	}
}
namespace WebApi.Decoder.Api.User
{
	/// <summary>アカウント連携ステータス変更</summary>
	public sealed class SetPlatformConnectFlag : YamlSchemaBakedClassGenerator.BakedBaseOuter<SetPlatformConnectFlag>
	{

		/// <summary>
		/// Stores the node; nothing is parsed at construction.
		/// </summary>
		public SetPlatformConnectFlag(object yaml) : base(yaml) {}
		/// <summary>
		/// No nested result type exists here, so Result returns the raw string-keyed map from
		/// asMapMapAny, and any fields it carries are read by key.
		/// </summary>
		static SetPlatformConnectFlag() {}
		/// <summary>デバッグ情報</summary>
		public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
		/// <summary>キャッシュ有効期限 ※レスポンスヘッダーに有効期限が付与されている場合以外はnull</summary>
		public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : ((long?)null); } }
		/// <summary>レスポンスと対になるリクエストID</summary>
		public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : ((long?)null); } }
		/// <summary>処理結果信号</summary>
		public System.Collections.Generic.Dictionary<string, object> Result { get { return asMapMapAny("result"); } }
		/// <summary>処理エラーコード ※result:trueの場合は0がセットされ、result:falseの場合は0以外がセットされる</summary>
		public long ResultCode { get { return asMapInteger("result_code"); } }
		/// <summary>現在のサーバ日時(UNIXタイムスタンプ)</summary>
		public long ServerTime { get { return asMapInteger("server_time"); } }
		/// <summary>セッションID</summary>
		public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
	}
}
namespace WebApi.Decoder.Api.User
{
	/// <summary>プッシュ通知設定変更</summary>
	public sealed class SetPushNotify : YamlSchemaBakedClassGenerator.BakedBaseOuter<SetPushNotify>
	{
		// ネストした型 (再帰的に定義)
		public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
		{
			// プリミティブ型
			/// <summary>ステータス ※1:通知 0:通知しない</summary>
			public long Status { get { return asMapInteger("status"); } }

			// constructor
			public ResultType(object yaml) : base(yaml) {}
		}

		/// <summary>
		/// Hands the node to the base; the getters below do the lookups.
		/// </summary>
		public SetPushNotify(object yaml) : base(yaml) {}
		/// <summary>
		/// Example: a map with result_code 0, server_time 100 and result holding status 1 yields
		/// ResultCode 0, ServerTime 100, ExpireAt null (no expire_at key) and Result.Status 1. If
		/// result were null, Result would be null and reading Status would throw a
		/// NullReferenceException.
		/// </summary>
		static SetPushNotify() {}
		/// <summary>デバッグ情報</summary>
		public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
		/// <summary>キャッシュ有効期限 ※レスポンスヘッダーに有効期限が付与されている場合以外はnull</summary>
		public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : ((long?)null); } }
		/// <summary>レスポンスと対になるリクエストID</summary>
		public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : ((long?)null); } }
		/// <summary>処理結果信号</summary>
		public SetPushNotify.ResultType Result { get { return AsMapAny["result"] != null ? new SetPushNotify.ResultType(AsMapAny["result"]) : null; } }
		/// <summary>処理エラーコード ※result:trueの場合は0がセットされ、result:falseの場合は0以外がセットされる</summary>
		public long ResultCode { get { return asMapInteger("result_code"); } }
		/// <summary>現在のサーバ日時(UNIXタイムスタンプ)</summary>
		public long ServerTime { get { return asMapInteger("server_time"); } }
		/// <summary>セッションID</summary>
		public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
	}
}
namespace WebApi.Decoder.Api.User
{
	/// <summary>
	/// Response wrapper whose nested ResultType exposes a single Status, read as a long from the
	/// result node without a presence check.
	/// </summary>
	public sealed class SetStopper : YamlSchemaBakedClassGenerator.BakedBaseOuter<SetStopper>
	{
		// ネストした型 (再帰的に定義)
		public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
		{
			// プリミティブ型
			/// <summary>ステータス</summary>
			public long Status { get { return asMapInteger("status"); } }

			// constructor
			public ResultType(object yaml) : base(yaml) {}
		}

		/// <summary>
		/// Stores the node in the base; no lookup happens here.
		/// </summary>
		public SetStopper(object yaml) : base(yaml) {}
		/// <summary>
		/// Result builds a new ResultType on every get over the same result node, so two reads
		/// return distinct objects that see the same data.
		/// </summary>
		static SetStopper() {}
		/// <summary>デバッグ情報</summary>
		public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
		/// <summary>キャッシュ有効期限 ※レスポンスヘッダーに有効期限が付与されている場合以外はnull</summary>
		public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : ((long?)null); } }
		/// <summary>レスポンスと対になるリクエストID</summary>
		public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : ((long?)null); } }
		/// <summary>処理結果信号</summary>
		public SetStopper.ResultType Result { get { return AsMapAny["result"] != null ? new SetStopper.ResultType(AsMapAny["result"]) : null; } }
		/// <summary>処理エラーコード ※result:trueの場合は0がセットされ、result:falseの場合は0以外がセットされる</summary>
		public long ResultCode { get { return asMapInteger("result_code"); } }
		/// <summary>現在のサーバ日時(UNIXタイムスタンプ)</summary>
		public long ServerTime { get { return asMapInteger("server_time"); } }
		/// <summary>セッションID</summary>
		public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
	}
}
namespace WebApi.Decoder.Api.User
{
	/// <summary>称号変更</summary>
	public sealed class SetTitle : YamlSchemaBakedClassGenerator.BakedBaseOuter<SetTitle>
	{

		/// <summary>
		/// Keeps the node; properties read it on demand.
		/// </summary>
		public SetTitle(object yaml) : base(yaml) {}
		/// <summary>
		/// No nested ResultType here, so Result is the raw map from asMapMapAny. The other envelope
		/// properties follow the same null-on-missing rules as the other wrappers.
		/// </summary>
		static SetTitle() {}
		/// <summary>デバッグ情報</summary>
		public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
		/// <summary>キャッシュ有効期限 ※レスポンスヘッダーに有効期限が付与されている場合以外はnull</summary>
		public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : ((long?)null); } }
		/// <summary>レスポンスと対になるリクエストID</summary>
		public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : ((long?)null); } }
		/// <summary>処理結果信号</summary>
		public System.Collections.Generic.Dictionary<string, object> Result { get { return asMapMapAny("result"); } }
		/// <summary>処理エラーコード ※result:trueの場合は0がセットされ、result:falseの場合は0以外がセットされる</summary>
		public long ResultCode { get { return asMapInteger("result_code"); } }
		/// <summary>現在のサーバ日時(UNIXタイムスタンプ)</summary>
		public long ServerTime { get { return asMapInteger("server_time"); } }
		/// <summary>セッションID</summary>
		public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
	}
}
namespace WebApi.Decoder.Api.User
{
	/// <summary>チュートリアル終了フラグセット</summary>
	public sealed class SetTutorialFlag : YamlSchemaBakedClassGenerator.BakedBaseOuter<SetTutorialFlag>
	{
		// ネストした型 (再帰的に定義)
		public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
		{
			// 参照型
			/// <summary>チュートリアル進捗</summary>
			public CommonTutorialProgressType TutorialProgress { get { return AsMapAny["tutorial_progress"] != null ? new CommonTutorialProgressType(AsMapAny["tutorial_progress"]) : null; } }

			// constructor
			public ResultType(object yaml) : base(yaml) {}
		}

		// constructor
		public SetTutorialFlag(object yaml) : base(yaml) {}
		/// <summary>
		/// Result.TutorialProgress indexes the result map directly rather than testing ContainsKey,
		/// and is null only when the value is null. Reading Result and then TutorialProgress
		/// allocates two new wrappers each time, so cache the returned objects inside loops.
		/// </summary>
		static SetTutorialFlag() {}
		/// <summary>デバッグ情報</summary>
		public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
		/// <summary>キャッシュ有効期限 ※レスポンスヘッダーに有効期限が付与されている場合以外はnull</summary>
		public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : ((long?)null); } }
		/// <summary>レスポンスと対になるリクエストID</summary>
		public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : ((long?)null); } }
		/// <summary>処理結果信号</summary>
		public SetTutorialFlag.ResultType Result { get { return AsMapAny["result"] != null ? new SetTutorialFlag.ResultType(AsMapAny["result"]) : null; } }
		/// <summary>処理エラーコード ※result:trueの場合は0がセットされ、result:falseの場合は0以外がセットされる</summary>
		public long ResultCode { get { return asMapInteger("result_code"); } }
		/// <summary>現在のサーバ日時(UNIXタイムスタンプ)</summary>
		public long ServerTime { get { return asMapInteger("server_time"); } }
		/// <summary>セッションID</summary>
		public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
	}
}
namespace WebApi.Decoder.Api.User
{
	/// <summary>チュートリアルステップを進める</summary>
	public sealed class SetTutorialStep : YamlSchemaBakedClassGenerator.BakedBaseOuter<SetTutorialStep>
	{
		// ネストした型 (再帰的に定義)
		public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
		{
			// 参照型
			/// <summary>オプション ※ゲーム進行により獲得したオブジェクトが存在する場合のみ</summary>
			public CommonInventoryType Inventory { get { return AsMapAny.ContainsKey("inventory") ? new CommonInventoryType(AsMapAny["inventory"]) : null; } }
			/// <summary>プロフィール</summary>
			public CommonProfileType Profile { get { return AsMapAny["profile"] != null ? new CommonProfileType(AsMapAny["profile"]) : null; } }

			// constructor
			public ResultType(object yaml) : base(yaml) {}
		}

		// constructor
		public SetTutorialStep(object yaml) : base(yaml) {}
		/// <summary>
		/// Within ResultType, Inventory is null when its key is absent, whereas Profile is looked
		/// up by indexer and is null only when its value is null. The two fields therefore follow
		/// different presence rules even though both may be missing from a reply.
		/// </summary>
		static SetTutorialStep() {}
		/// <summary>デバッグ情報</summary>
		public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
		/// <summary>キャッシュ有効期限 ※レスポンスヘッダーに有効期限が付与されている場合以外はnull</summary>
		public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : ((long?)null); } }
		/// <summary>レスポンスと対になるリクエストID</summary>
		public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : ((long?)null); } }
		/// <summary>処理結果信号</summary>
		public SetTutorialStep.ResultType Result { get { return AsMapAny["result"] != null ? new SetTutorialStep.ResultType(AsMapAny["result"]) : null; } }
		/// <summary>処理エラーコード ※result:trueの場合は0がセットされ、result:falseの場合は0以外がセットされる</summary>
		public long ResultCode { get { return asMapInteger("result_code"); } }
		/// <summary>現在のサーバ日時(UNIXタイムスタンプ)</summary>
		public long ServerTime { get { return asMapInteger("server_time"); } }
		/// <summary>セッションID</summary>
		public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
	}
}
namespace WebApi.Decoder.Api.User
{
	/// <summary>フォロー解除</summary>
	public sealed class Unfollow : YamlSchemaBakedClassGenerator.BakedBaseOuter<Unfollow>
	{
		// ネストした型 (再帰的に定義)
		public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
		{
			// プリミティブ型
			/// <summary>ステータス</summary>
			public long Status { get { return asMapInteger("status"); } }

			// constructor
			public ResultType(object yaml) : base(yaml) {}
		}

		/// <summary>
		/// Stores the node; Result.Status is read on demand.
		/// </summary>
		public Unfollow(object yaml) : base(yaml) {}
		/// <summary>
		/// Result is null when the result value is null, so guard it before reading Status. Status
		/// itself is a plain long with no presence check.
		/// </summary>
		static Unfollow() {}
		/// <summary>デバッグ情報</summary>
		public string Debug { get { return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null; } }
		/// <summary>キャッシュ有効期限 ※レスポンスヘッダーに有効期限が付与されている場合以外はnull</summary>
		public long? ExpireAt { get { return AsMapAny.ContainsKey("expire_at") ? asMapInteger("expire_at") : ((long?)null); } }
		/// <summary>レスポンスと対になるリクエストID</summary>
		public long? ReqId { get { return AsMapAny.ContainsKey("req_id") ? asMapInteger("req_id") : ((long?)null); } }
		/// <summary>処理結果信号</summary>
		public Unfollow.ResultType Result { get { return AsMapAny["result"] != null ? new Unfollow.ResultType(AsMapAny["result"]) : null; } }
		/// <summary>処理エラーコード ※result:trueの場合は0がセットされ、result:falseの場合は0以外がセットされる</summary>
		public long ResultCode { get { return asMapInteger("result_code"); } }
		/// <summary>現在のサーバ日時(UNIXタイムスタンプ)</summary>
		public long ServerTime { get { return asMapInteger("server_time"); } }
		/// <summary>セッションID</summary>
		public string SessionId { get { return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null; } }
	}
}
