/*
 * Wraps an already parsed gacha-list response in typed, read-only views. The outer class reads the
 * common envelope fields, Result leads to the list payload, and each nested type wraps one sub-map
 * of that payload. Every property is computed on each access by looking up its key in AsMapAny and
 * converting it through the base class helpers. Nothing is cached, so each read of an object or
 * list property builds new wrapper instances. Fields that may be absent are guarded with
 * ContainsKey and give null; the rest are read directly. Properties can be read in any order after
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JsonSchemaBakedClassGenerator;
using YamlSchemaBakedClassGenerator;

namespace WebApi.Decoder.Api.Gacha3
{
	/// <summary>
	/// gacha-server ガチャ一覧
	/// <para>ガチャの一覧を返します。注意点として、最大200件までしか返しません。（クライアント側で全部取るためにず</para>
	/// </summary>
	public sealed class GetList : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetList>
	{
		/// <summary>
		/// Hands the parsed object to the base class, which AsMapAny and the asMap helpers read
		/// from. No field of this class is converted here; each is converted only when its property
		/// is read.
		/// </summary>
		public GetList(object yaml) : base(yaml) { }
		/// <summary>
		/// Declaring a static constructor, even an empty one, makes the runtime initialize the type
		/// exactly at its first use, not at an earlier point of its own choosing.
		/// </summary>
		static GetList() { }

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
		/// This tests the stored value for null, not whether the key exists. A "result" entry
		/// holding null gives null, and the key's presence isn't checked first as the
		/// ContainsKey-guarded properties do. Each read creates a new ResultType, so keep one in a
		/// local when reading several of its fields.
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
			/// Each element becomes an ExchangeHeadersType, except null elements, which stay null,
			/// so the list keeps the source length and order. For example, [a, null, b] gives three
			/// entries with the middle one null. ToList builds a fresh list on every read, so
			/// adding to or removing from it leaves the parsed data unchanged.
			/// </summary>
			public IList<ExchangeHeadersType> ExchangeHeaders => asMapArrayAny("exchange_headers").Select(i => i == null ? null : new ExchangeHeadersType(i)).ToList();
			/// <summary>
			/// The lot response's detail wraps gacha_rank in the same CommonGachaRankType, so code
			/// that reads a rank can serve both responses.
			/// </summary>
			public CommonGachaRankType GachaRank => AsMapAny["gacha_rank"] == null ? null : new CommonGachaRankType(AsMapAny["gacha_rank"]);
			public IList<HeadersType> Headers => asMapArrayAny("headers").Select(i => i == null ? null : new HeadersType(i)).ToList();

			/// <summary>
			/// Unlike HeadersType, possible_count is optional here and comes back null when
			/// missing. end_at and gexch_id are read without a guard.
			/// </summary>
			public sealed class ExchangeHeadersType : JsonSchemaBakedClassGenerator.BakedBase
			{
				public ExchangeHeadersType(object yaml) : base(yaml) { }

				public long EndAt => asMapInteger("end_at");
				public string GexchId => asMapString("gexch_id");
				/// <summary>
				/// The (bool?) cast gives both branches of the conditional the type bool?, so a
				/// missing key yields null and not false.
				/// </summary>
				public bool? IsNew => AsMapAny.ContainsKey("is_new") ? (bool?)asMapBoolean("is_new") : null;
				public long? PossibleCount => AsMapAny.ContainsKey("possible_count") ? (long?)asMapInteger("possible_count") : null;
				/// <summary>
				/// sort_priority is read through asMapNumber as a double and is null when absent,
				/// so any sort on it must decide where the null entries go.
				/// </summary>
				public double? SortPriority => AsMapAny.ContainsKey("sort_priority") ? (double?)asMapNumber("sort_priority") : null;
			}
			/// <summary>
			/// The three price options, bulk, discount and single, have the same shape. Each still
			/// has its own nested CostType, GemType and TicketType, so a value from one option
			/// can't be assigned to another option's type.
			/// </summary>
			public sealed class HeadersType : JsonSchemaBakedClassGenerator.BakedBase
			{
				public HeadersType(object yaml) : base(yaml) { }

				/// <summary>
				/// Key presence decides here, not the value. A missing bulk key gives null, but a
				/// bulk key holding null still yields a BulkType that wraps null. The same holds
				/// for Discount and Single.
				/// </summary>
				public BulkType Bulk => !AsMapAny.ContainsKey("bulk") ? null : new BulkType(AsMapAny["bulk"]);
				public long? BulkGuaranteeRarity => AsMapAny.ContainsKey("bulk_guarantee_rarity") ? (long?)asMapInteger("bulk_guarantee_rarity") : null;
				public DiscountType Discount => !AsMapAny.ContainsKey("discount") ? null : new DiscountType(AsMapAny["discount"]);
				public long EndAt => asMapInteger("end_at");
				public string GachaGroupId => asMapString("gacha_group_id");
				public string GachaMachineId => asMapString("gacha_machine_id");
				public bool? HaveEverythingForPrize => AsMapAny.ContainsKey("have_everything_for_prize") ? (bool?)asMapBoolean("have_everything_for_prize") : null;
				public bool? IsDisplayEndAt => AsMapAny.ContainsKey("is_display_end_at") ? (bool?)asMapBoolean("is_display_end_at") : null;
				public bool? IsForFesta => AsMapAny.ContainsKey("is_for_festa") ? (bool?)asMapBoolean("is_for_festa") : null;
				public bool? IsNew => AsMapAny.ContainsKey("is_new") ? (bool?)asMapBoolean("is_new") : null;
				public string Message => asMapString("message");
				/// <summary>
				/// A missing news key gives null rather than an empty list, so check for null
				/// before enumerating.
				/// </summary>
				public IList<string> News => AsMapAny.ContainsKey("news") ? asMapArrayString("news") : null;
				/// <summary>
				/// Unlike the exchange entries, possible_count is required here and is read without
				/// a ContainsKey guard.
				/// </summary>
				public long PossibleCount => asMapInteger("possible_count");
				public long Rank => asMapInteger("rank");
				/// <summary>
				/// レアが残り in_gacha 必ず引ける回数
				/// </summary>
				public long? RemainCountInGacha => AsMapAny.ContainsKey("remain_count_in_gacha") ? (long?)asMapInteger("remain_count_in_gacha") : null;
				public SingleType Single => !AsMapAny.ContainsKey("single") ? null : new SingleType(AsMapAny["single"]);
				public double? SortPriority => AsMapAny.ContainsKey("sort_priority") ? (double?)asMapNumber("sort_priority") : null;
				public long Status => asMapInteger("status");
				public string Type => asMapString("type");
				public sealed class BulkType : JsonSchemaBakedClassGenerator.BakedBase
				{
					public BulkType(object yaml) : base(yaml) { }

					/// <summary>
					/// Cost is checked by its stored value, like Result. Gem and Ticket below are
					/// checked by key presence instead.
					/// </summary>
					public CostType Cost => AsMapAny["cost"] == null ? null : new CostType(AsMapAny["cost"]);
					public long LotCount => asMapInteger("lot_count");
					public sealed class CostType : JsonSchemaBakedClassGenerator.BakedBase
					{
						public CostType(object yaml) : base(yaml) { }

						/// <summary>
						/// Gem and Ticket are optional independently of each other. A cost may
						/// carry one, both or neither, and each is null when its key is absent.
						/// </summary>
						public GemType Gem => !AsMapAny.ContainsKey("gem") ? null : new GemType(AsMapAny["gem"]);
						public TicketType Ticket => !AsMapAny.ContainsKey("ticket") ? null : new TicketType(AsMapAny["ticket"]);
						public sealed class GemType : JsonSchemaBakedClassGenerator.BakedBase
						{
							public GemType(object yaml) : base(yaml) { }

							public long Amount => asMapInteger("amount");
							public string CatalogId => asMapString("catalog_id");
						}
						public sealed class TicketType : JsonSchemaBakedClassGenerator.BakedBase
						{
							public TicketType(object yaml) : base(yaml) { }

							public long Amount => asMapInteger("amount");
							public string CatalogId => asMapString("catalog_id");
						}
					}
				}
				public sealed class DiscountType : JsonSchemaBakedClassGenerator.BakedBase
				{
					public DiscountType(object yaml) : base(yaml) { }

					public CostType Cost => AsMapAny["cost"] == null ? null : new CostType(AsMapAny["cost"]);
					public long LotCount => asMapInteger("lot_count");
					public sealed class CostType : JsonSchemaBakedClassGenerator.BakedBase
					{
						public CostType(object yaml) : base(yaml) { }

						public GemType Gem => !AsMapAny.ContainsKey("gem") ? null : new GemType(AsMapAny["gem"]);
						public TicketType Ticket => !AsMapAny.ContainsKey("ticket") ? null : new TicketType(AsMapAny["ticket"]);
						public sealed class GemType : JsonSchemaBakedClassGenerator.BakedBase
						{
							public GemType(object yaml) : base(yaml) { }

							public long Amount => asMapInteger("amount");
							public string CatalogId => asMapString("catalog_id");
						}
						public sealed class TicketType : JsonSchemaBakedClassGenerator.BakedBase
						{
							public TicketType(object yaml) : base(yaml) { }

							public long Amount => asMapInteger("amount");
							public string CatalogId => asMapString("catalog_id");
						}
					}
				}
				public sealed class SingleType : JsonSchemaBakedClassGenerator.BakedBase
				{
					public SingleType(object yaml) : base(yaml) { }

					public CostType Cost => AsMapAny["cost"] == null ? null : new CostType(AsMapAny["cost"]);
					public long LotCount => asMapInteger("lot_count");
					public sealed class CostType : JsonSchemaBakedClassGenerator.BakedBase
					{
						public CostType(object yaml) : base(yaml) { }

						public GemType Gem => !AsMapAny.ContainsKey("gem") ? null : new GemType(AsMapAny["gem"]);
						public TicketType Ticket => !AsMapAny.ContainsKey("ticket") ? null : new TicketType(AsMapAny["ticket"]);
						public sealed class GemType : JsonSchemaBakedClassGenerator.BakedBase
						{
							public GemType(object yaml) : base(yaml) { }

							public long Amount => asMapInteger("amount");
							public string CatalogId => asMapString("catalog_id");
						}
						public sealed class TicketType : JsonSchemaBakedClassGenerator.BakedBase
						{
							public TicketType(object yaml) : base(yaml) { }

							public long Amount => asMapInteger("amount");
							public string CatalogId => asMapString("catalog_id");
						}
					}
				}
			}
		}
	}
}
