/*
 * Wraps an already parsed home-screen response in typed views. The outer class reads the common
 * envelope fields, and Result carries the screen payload: badges, banners, event data, login
 * counters, optional inventory and resource, and the list of unread scenarios. Every property
 * looks up its key in AsMapAny at the moment it is read. Object and list properties build new
 * wrappers each time, so repeated reads allocate again and return distinct instances. Many payload
 * fields are optional and come back null; the rest are read without a guard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JsonSchemaBakedClassGenerator;
using YamlSchemaBakedClassGenerator;

namespace WebApi.Decoder.Api.Home
{
	/// <summary>
	/// home-server Use Case: HomeTop
	/// <para>ホーム画面情報を取得する</para>
	/// </summary>
	public sealed class Top : YamlSchemaBakedClassGenerator.BakedBaseOuter<Top>
	{
		/// <summary>
		/// Passes the parsed object to the base class; conversion happens per property read.
		/// </summary>
		public Top(object yaml) : base(yaml) { }
		static Top() { }

		/// <summary>
		/// バックエンド側から渡されるべき情報を記載します。リリースビルドの場合は省略します。
		/// </summary>
		public string Debug => AsMapAny.ContainsKey("debug") ? asMapString("debug") : null;
		/// <summary>
		/// リクエストが行われた時刻から照らしてどのくらいの時間であれば使用できるか。単位はミリ秒（milliseconds）。
		/// <para>コンテンツデータマネージャ管理下の静的コンテンツの提供などの場合は省略されます。</para>
		/// </summary>
		public long? ExpireAt => AsMapAny.ContainsKey("expire_at") ? (long?)asMapInteger("expire_at") : null;
		/// <summary>
		/// リクエスト ID を意味するシーケンス番号。サーバはこの値をそのままオウム返します。
		/// </summary>
		public long? ReqId => AsMapAny.ContainsKey("req_id") ? (long?)asMapInteger("req_id") : null;
		/// <summary>
		/// This null-checks the stored result value, and every read builds a new ResultType.
		/// </summary>
		public ResultType Result => AsMapAny["result"] == null ? null : new ResultType(AsMapAny["result"]);
		/// <summary>
		/// 結果コード。
		/// <para>「結果」1 は成功、 -1000 番台はクライアントが起こす不整合（リクエスト欠損とか）、 -2000 番台はサーバの起こす不</para>
		/// </summary>
		public long ResultCode => asMapInteger("result_code");
		/// <summary>
		/// サーバが返却した時点での時刻。
		/// </summary>
		public long ServerTime => asMapInteger("server_time");
		/// <summary>
		/// 同一の session_id が指定されたリクエストをリプレイ無効化の判定に使います。指定されていないもしくは Blank String や NULL であった場合はリプレイ無効化の検査を飛ばします。
		/// </summary>
		public string SessionId => AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null;
		public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
		{
			public ResultType(object yaml) : base(yaml) { }

			/// <summary>
			/// Optional lists give null when their key is absent. AdditionalNews, EventAnnounce and
			/// EventProgresses can therefore be null, while Badges, Banners, EventRewards and
			/// UnreadScenarios are read without a guard. Null elements inside any of these lists
			/// stay null.
			/// </summary>
			public IList<CommonAdditionalNewsType> AdditionalNews => !AsMapAny.ContainsKey("additional_news") ? null : asMapArrayAny("additional_news").Select(i => i == null ? null : new CommonAdditionalNewsType(i)).ToList();
			public IList<CommonBadgeType> Badges => asMapArrayAny("badges").Select(i => i == null ? null : new CommonBadgeType(i)).ToList();
			public IList<CommonHomeBannerType> Banners => asMapArrayAny("banners").Select(i => i == null ? null : new CommonHomeBannerType(i)).ToList();
			public CommonBingoInfoType BingoInfo => !AsMapAny.ContainsKey("bingo_info") ? null : new CommonBingoInfoType(AsMapAny["bingo_info"]);
			public CommonCountDownType CountDown => !AsMapAny.ContainsKey("count_down") ? null : new CommonCountDownType(AsMapAny["count_down"]);
			public IList<CommonEventAnnounceType> EventAnnounce => !AsMapAny.ContainsKey("event_announce") ? null : asMapArrayAny("event_announce").Select(i => i == null ? null : new CommonEventAnnounceType(i)).ToList();
			public CommonEventProgressType EventProgress => !AsMapAny.ContainsKey("event_progress") ? null : new CommonEventProgressType(AsMapAny["event_progress"]);
			/// <summary>
			/// Elements here are wrapped as CommonEventLoginBonusType, not as
			/// CommonEventProgressType like the single EventProgress above.
			/// </summary>
			public IList<CommonEventLoginBonusType> EventProgresses => !AsMapAny.ContainsKey("event_progresses") ? null : asMapArrayAny("event_progresses").Select(i => i == null ? null : new CommonEventLoginBonusType(i)).ToList();
			public IList<CommonRewardType> EventRewards => asMapArrayAny("event_rewards").Select(i => i == null ? null : new CommonRewardType(i)).ToList();
			/// <summary>
			/// choice-server Common Model
			/// <para>女優情報</para>
			/// </summary>
			public CommonActressType FavoriteActress => !AsMapAny.ContainsKey("favorite_actress") ? null : new CommonActressType(AsMapAny["favorite_actress"]);
			public CommonFestaType Festa => !AsMapAny.ContainsKey("festa") ? null : new CommonFestaType(AsMapAny["festa"]);
			/// <summary>
			/// 復帰可能なルームがあるか
			/// </summary>
			public bool HasRejoinableLobby => asMapBoolean("has_rejoinable_lobby");
			/// <summary>
			/// Here inventory and resource are guarded by key presence. The lot and bingo details
			/// check these same fields by stored value instead.
			/// </summary>
			public CommonInventoryType Inventory => !AsMapAny.ContainsKey("inventory") ? null : new CommonInventoryType(AsMapAny["inventory"]);
			public long LastLoginAt => asMapInteger("last_login_at");
			public long LoginCountToday => asMapInteger("login_count_today");
			/// <summary>
			/// Null when news_updated_at is absent. last_login_at and login_count_today above are
			/// required.
			/// </summary>
			public long? NewsUpdatedAt => AsMapAny.ContainsKey("news_updated_at") ? (long?)asMapInteger("news_updated_at") : null;
			public CommonResourceType Resource => !AsMapAny.ContainsKey("resource") ? null : new CommonResourceType(AsMapAny["resource"]);
			/// <summary>
			/// サポーターの報酬
			/// </summary>
			public CommonSupportRewardType SupportReward => AsMapAny["support_reward"] == null ? null : new CommonSupportRewardType(AsMapAny["support_reward"]);
			/// <summary>
			/// Null when total_login_days is absent, which is distinct from a present value of 0.
			/// </summary>
			public long? TotalLoginDays => AsMapAny.ContainsKey("total_login_days") ? (long?)asMapInteger("total_login_days") : null;
			/// <summary>
			/// Each non-null element becomes an UnreadScenariosType, and the list keeps the source
			/// order. For example, two actresses with 3 and 1 unread scenarios give two entries
			/// with Count 3 and 1.
			/// </summary>
			public IList<UnreadScenariosType> UnreadScenarios => asMapArrayAny("unread_scenarios").Select(i => i == null ? null : new UnreadScenariosType(i)).ToList();
			/// <summary>
			/// web_version is required and is read as an integer.
			/// </summary>
			public long WebVersion => asMapInteger("web_version");
			/// <summary>
			/// Pairs an actress id with a count, and both fields are read without a ContainsKey
			/// guard.
			/// </summary>
			public sealed class UnreadScenariosType : JsonSchemaBakedClassGenerator.BakedBase
			{
				public UnreadScenariosType(object yaml) : base(yaml) { }

				/// <summary>
				/// 未読の女優id
				/// </summary>
				public string ActressId => asMapString("actress_id");
				/// <summary>
				/// 未読のあるシナリオ数
				/// </summary>
				public long Count => asMapInteger("count");
			}
		}
	}
}
