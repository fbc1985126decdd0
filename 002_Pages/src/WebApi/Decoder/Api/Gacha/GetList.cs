/*
 * Presents a map-shaped object, passed to the constructor, as typed read-only properties, and
 * converts each value only when its getter runs. The top level exposes fields such as result_code,
 * server_time and session_id next to a result map. ResultType turns that map into lists of
 * ExchangeHeadersType, CommonExchangeDetailType and HeadersType wrappers, plus news strings. Each
 * HeadersType carries a single cost block and optional bulk and discount blocks, and each block
 * nests a CostType with optional gem and ticket parts. Getters keep no cache, so each read of a
 * wrapper or Select-built list allocates new objects; code that reads one repeatedly should keep
 * the result.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace WebApi.Decoder.Api.Gacha {
	public sealed class GetList : YamlSchemaBakedClassGenerator.BakedBaseOuter<GetList> {
		static GetList()
		{
		}
		/// <summary>
		/// Passes the object to the base unchanged and adds no checks of its own; all key lookups
		/// happen later, one getter at a time.
		/// </summary>
		public GetList(object yaml) : base(yaml)
		{
		}
		public string Debug {
			get {
				// Checks for the key first, so a missing debug key gives null and asMapString
				// never sees it.
				return this.AsMapAny.ContainsKey("debug") ? this.asMapString("debug") : null;
			}
		}
		public long? ExpireAt {
			get {
				// Both branches are cast to long? so the conditional has one type; a missing
				// expire_at gives null, which callers can tell apart from 0.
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
				// Unlike the optional fields, result is read by indexer with no ContainsKey probe,
				// so the key is assumed present; a stored null gives null rather than an empty
				// ResultType.
				var v = this.AsMapAny["result"]; return v == null ? null : new ResultType(v);
			}
		}
		public long ResultCode {
			get {
				// There is no presence check and no nullable type here: result_code and
				// server_time are treated as required, and what happens when either is missing is
				// up to asMapInteger.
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
			public IList<ExchangeHeadersType> ExchangeHeaders {
				get {
					// Null array items are kept as null entries at their index rather than
					// dropped, so indexes match the source array; unlike Exchanges, this list has
					// no ContainsKey guard.
					return this.asMapArrayAny("exchange_headers").Select(i => i == null ? null : new ExchangeHeadersType(i)).ToList();
				}
			}
			public IList<CommonExchangeDetailType> Exchanges {
				get {
					// A missing exchanges key gives null, while a present empty array gives an
					// empty list, so callers must handle both.
					return this.AsMapAny.ContainsKey("exchanges") ? this.asMapArrayAny("exchanges").Select(i => i == null ? null : new CommonExchangeDetailType(i)).ToList() : null;
				}
			}
			public IList<HeadersType> Headers {
				get {
					return this.asMapArrayAny("headers").Select(i => i == null ? null : new HeadersType(i)).ToList();
				}
			}
			public IList<string> News {
				get {
					// news may be absent and then gives null, even though Headers above is read
					// without a guard.
					return this.AsMapAny.ContainsKey("news") ? this.asMapArrayString("news") : null;
				}
			}
			public sealed class ExchangeHeadersType : JsonSchemaBakedClassGenerator.BakedBase {
				public ExchangeHeadersType(object yaml) : base(yaml)
				{
				}
				public long EndAt {
					get {
						// Both ExchangeHeadersType fields are read without guards, so end_at and
						// gexch_id are expected in every entry.
						return this.asMapInteger("end_at");
					}
				}
				public string GexchId {
					get {
						return this.asMapString("gexch_id");
					}
				}
			}
			public sealed class HeadersType : JsonSchemaBakedClassGenerator.BakedBase {
				public HeadersType(object yaml) : base(yaml)
				{
				}
				public BulkType Bulk {
					get {
						// The guard tests only that the key exists. A bulk key mapped to null
						// still builds a BulkType around null, whereas Single below returns null
						// for a stored null.
						return this.AsMapAny.ContainsKey("bulk") ? new BulkType(this.AsMapAny["bulk"]) : null;
					}
				}
				public long? BulkGuaranteeRarity {
					get {
						// Nullable, so a missing bulk_guarantee_rarity reads as null instead of 0.
						return this.AsMapAny.ContainsKey("bulk_guarantee_rarity") ? (long?)this.asMapInteger("bulk_guarantee_rarity") : (long?)null;
					}
				}
				public DiscountType Discount {
					get {
						return this.AsMapAny.ContainsKey("discount") ? new DiscountType(this.AsMapAny["discount"]) : null;
					}
				}
				public long EndAt {
					get {
						return this.asMapInteger("end_at");
					}
				}
				public string GachaId {
					get {
						return this.asMapString("gacha_id");
					}
				}
				public IList<string> News {
					get {
						return this.AsMapAny.ContainsKey("news") ? this.asMapArrayString("news") : null;
					}
				}
				public long? RemainCountInDay {
					get {
						// remain_count_in_day may be absent: null here means the key was missing,
						// while 0 means the stored value was zero.
						return this.AsMapAny.ContainsKey("remain_count_in_day") ? (long?)this.asMapInteger("remain_count_in_day") : (long?)null;
					}
				}
				public SingleType Single {
					get {
						// single is read by indexer with no presence probe, so it is treated as
						// required, unlike bulk and discount.
						var v = this.AsMapAny["single"]; return v == null ? null : new SingleType(v);
					}
				}
				public string Type {
					get {
						return this.asMapString("type");
					}
				}
				/// <summary>
				/// BulkType, DiscountType and SingleType have the same members, but each declares
				/// its own CostType, GemType and TicketType, so these are three unrelated sets of
				/// types. A BulkType.CostType cannot be assigned to a SingleType.CostType variable,
				/// and a key change must be repeated in all three.
				/// </summary>
				public sealed class BulkType : JsonSchemaBakedClassGenerator.BakedBase {
					public BulkType(object yaml) : base(yaml)
					{
					}
					public CostType Cost {
						get {
							// In all three blocks cost is read by indexer without a presence
							// check, so each block is expected to carry one; a stored null gives a
							// null Cost.
							var v = this.AsMapAny["cost"]; return v == null ? null : new CostType(v);
						}
					}
					public long LotCount {
						get {
							return this.asMapInteger("lot_count");
						}
					}
					public sealed class CostType : JsonSchemaBakedClassGenerator.BakedBase {
						public CostType(object yaml) : base(yaml)
						{
						}
						public GemType Gem {
							get {
								// gem and ticket are separate optional keys. A cost may carry
								// either, both or neither, and when it carries neither both
								// getters return null.
								return this.AsMapAny.ContainsKey("gem") ? new GemType(this.AsMapAny["gem"]) : null;
							}
						}
						public TicketType Ticket {
							get {
								return this.AsMapAny.ContainsKey("ticket") ? new TicketType(this.AsMapAny["ticket"]) : null;
							}
						}
						public sealed class GemType : JsonSchemaBakedClassGenerator.BakedBase {
							public GemType(object yaml) : base(yaml)
							{
							}
							public long Amount {
								get {
									// amount and catalog_id are read without guards, so a gem
									// entry is expected to have both.
									return this.asMapInteger("amount");
								}
							}
							public string CatalogId {
								get {
									return this.asMapString("catalog_id");
								}
							}
						}
						public sealed class TicketType : JsonSchemaBakedClassGenerator.BakedBase {
							public TicketType(object yaml) : base(yaml)
							{
							}
							public long Amount {
								get {
									return this.asMapInteger("amount");
								}
							}
							public string CatalogId {
								get {
									return this.asMapString("catalog_id");
								}
							}
						}
					}
				}
				/// <summary>
				/// Same layout as BulkType; it is reached only when HeadersType finds a discount
				/// key.
				/// </summary>
				public sealed class DiscountType : JsonSchemaBakedClassGenerator.BakedBase {
					public DiscountType(object yaml) : base(yaml)
					{
					}
					public CostType Cost {
						get {
							var v = this.AsMapAny["cost"]; return v == null ? null : new CostType(v);
						}
					}
					public long LotCount {
						get {
							return this.asMapInteger("lot_count");
						}
					}
					public sealed class CostType : JsonSchemaBakedClassGenerator.BakedBase {
						public CostType(object yaml) : base(yaml)
						{
						}
						public GemType Gem {
							get {
								return this.AsMapAny.ContainsKey("gem") ? new GemType(this.AsMapAny["gem"]) : null;
							}
						}
						public TicketType Ticket {
							get {
								return this.AsMapAny.ContainsKey("ticket") ? new TicketType(this.AsMapAny["ticket"]) : null;
							}
						}
						public sealed class GemType : JsonSchemaBakedClassGenerator.BakedBase {
							public GemType(object yaml) : base(yaml)
							{
							}
							public long Amount {
								get {
									return this.asMapInteger("amount");
								}
							}
							public string CatalogId {
								get {
									return this.asMapString("catalog_id");
								}
							}
						}
						public sealed class TicketType : JsonSchemaBakedClassGenerator.BakedBase {
							public TicketType(object yaml) : base(yaml)
							{
							}
							public long Amount {
								get {
									return this.asMapInteger("amount");
								}
							}
							public string CatalogId {
								get {
									return this.asMapString("catalog_id");
								}
							}
						}
					}
				}
				/// <summary>
				/// Same layout as BulkType; this is the one block that HeadersType reads without a
				/// presence check.
				/// </summary>
				public sealed class SingleType : JsonSchemaBakedClassGenerator.BakedBase {
					public SingleType(object yaml) : base(yaml)
					{
					}
					public CostType Cost {
						get {
							var v = this.AsMapAny["cost"]; return v == null ? null : new CostType(v);
						}
					}
					public long LotCount {
						get {
							return this.asMapInteger("lot_count");
						}
					}
					public sealed class CostType : JsonSchemaBakedClassGenerator.BakedBase {
						public CostType(object yaml) : base(yaml)
						{
						}
						public GemType Gem {
							get {
								return this.AsMapAny.ContainsKey("gem") ? new GemType(this.AsMapAny["gem"]) : null;
							}
						}
						public TicketType Ticket {
							get {
								return this.AsMapAny.ContainsKey("ticket") ? new TicketType(this.AsMapAny["ticket"]) : null;
							}
						}
						public sealed class GemType : JsonSchemaBakedClassGenerator.BakedBase {
							public GemType(object yaml) : base(yaml)
							{
							}
							public long Amount {
								get {
									return this.asMapInteger("amount");
								}
							}
							public string CatalogId {
								get {
									return this.asMapString("catalog_id");
								}
							}
						}
						public sealed class TicketType : JsonSchemaBakedClassGenerator.BakedBase {
							public TicketType(object yaml) : base(yaml)
							{
							}
							public long Amount {
								get {
									return this.asMapInteger("amount");
								}
							}
							public string CatalogId {
								get {
									return this.asMapString("catalog_id");
								}
							}
						}
					}
				}
			}
		}
	}
}
