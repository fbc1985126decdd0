/*
 * Wraps an already parsed gacha-draw response in typed views. The outer class reads the common
 * envelope fields. Result gives the status, an optional detail and optional tutorial progress.
 * DetailType exposes the drawn prize ids, the rewards, and the rank, inventory and resource maps.
 * Each property looks up its key on every read and builds new wrappers and lists, so nothing is
 * cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JsonSchemaBakedClassGenerator;
using YamlSchemaBakedClassGenerator;

namespace WebApi.Decoder.Api.Gacha3
{
	/// <summary>
	/// gacha-server ガチャを引く
	/// <para>抽選結果と獲得報酬を返します。</para>
	/// </summary>
	public sealed class Lot : YamlSchemaBakedClassGenerator.BakedBaseOuter<Lot>
	{
		public Lot(object yaml) : base(yaml) { }
		static Lot() { }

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
		/// Only the stored value is null-checked, and each read builds a new ResultType.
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
			/// Detail is null when its key is missing, so check for null before reading prizes or
			/// rewards from it.
			/// </summary>
			public DetailType Detail => !AsMapAny.ContainsKey("detail") ? null : new DetailType(AsMapAny["detail"]);
			public long Status => asMapInteger("status");
			/// <summary>
			/// Tutorial progress is optional and is null when the key is absent.
			/// </summary>
			public CommonTutorialProgressType TutorialProgress => !AsMapAny.ContainsKey("tutorial_progress") ? null : new CommonTutorialProgressType(AsMapAny["tutorial_progress"]);
			public sealed class DetailType : JsonSchemaBakedClassGenerator.BakedBase
			{
				public DetailType(object yaml) : base(yaml) { }

				public CommonGachaRankType GachaRank => AsMapAny["gacha_rank"] == null ? null : new CommonGachaRankType(AsMapAny["gacha_rank"]);
				public CommonInventoryType Inventory => AsMapAny["inventory"] == null ? null : new CommonInventoryType(AsMapAny["inventory"]);
				/// <summary>
				/// PrizeIds comes straight from asMapArrayInteger with no per-element mapping.
				/// Rewards below maps null elements to null and every other element to a new
				/// CommonRewardType, keeping the source length and order.
				/// </summary>
				public IList<long> PrizeIds => asMapArrayInteger("prize_ids");
				public CommonResourceType Resource => AsMapAny["resource"] == null ? null : new CommonResourceType(AsMapAny["resource"]);
				public IList<CommonRewardType> Rewards => asMapArrayAny("rewards").Select(i => i == null ? null : new CommonRewardType(i)).ToList();
			}
		}
	}
}
