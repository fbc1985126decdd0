/*
 * Wraps an already parsed bingo-screen response in typed views. The outer class reads the common
 * envelope fields. Result holds a status and an optional detail, and DetailType exposes the bingo
 * card, the line and mission rewards, the inventory and the resource. Every property re-reads its
 * key and builds new objects on each access, so read a wrapper once and keep it in a local.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JsonSchemaBakedClassGenerator;
using YamlSchemaBakedClassGenerator;

namespace WebApi.Decoder.Api.Home
{
	/// <summary>
	/// home-server Use Case: HomeBingo
	/// <para>ビンゴ画面情報を取得する</para>
	/// </summary>
	public sealed class Bingo : YamlSchemaBakedClassGenerator.BakedBaseOuter<Bingo>
	{
		public Bingo(object yaml) : base(yaml) { }
		static Bingo() { }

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
		/// A result entry holding null gives null. Each read constructs a new ResultType.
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
			/// Detail is null when the key is absent, so check for null before reaching the card or
			/// the rewards.
			/// </summary>
			public DetailType Detail => !AsMapAny.ContainsKey("detail") ? null : new DetailType(AsMapAny["detail"]);
			public long Status => asMapInteger("status");
			public sealed class DetailType : JsonSchemaBakedClassGenerator.BakedBase
			{
				public DetailType(object yaml) : base(yaml) { }

				/// <summary>
				/// bingo_card, inventory and resource are checked by stored value, not by key
				/// presence.
				/// </summary>
				public CommonBingoCardType BingoCard => AsMapAny["bingo_card"] == null ? null : new CommonBingoCardType(AsMapAny["bingo_card"]);
				public CommonInventoryType Inventory => AsMapAny["inventory"] == null ? null : new CommonInventoryType(AsMapAny["inventory"]);
				/// <summary>
				/// LineRewards and MissionRewards share the element type CommonBingoRewardType, so
				/// one handler can process both. Null elements stay null, and each read returns a
				/// new list.
				/// </summary>
				public IList<CommonBingoRewardType> LineRewards => asMapArrayAny("line_rewards").Select(i => i == null ? null : new CommonBingoRewardType(i)).ToList();
				public IList<CommonBingoRewardType> MissionRewards => asMapArrayAny("mission_rewards").Select(i => i == null ? null : new CommonBingoRewardType(i)).ToList();
				public CommonResourceType Resource => AsMapAny["resource"] == null ? null : new CommonResourceType(AsMapAny["resource"]);
			}
		}
	}
}
