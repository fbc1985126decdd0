/*
 * Builds the gacha and exchange entries from one get_list header joined with the local group,
 * prize and exchange tables. Server fields that are missing fall back to fixed defaults, or to
 * table values where the code reads the table.
 */
using System.Linq;
using WebApi.Decoder.Api.Gacha3;

namespace Pages.Frame.GachaTop {
	public partial class GachaManager {
		public partial class GachaInfo {
			/// <summary>get_list の見出し一件と、グループ表（id = gacha_group_id）から</summary>
			public GachaInfo(GetList.ResultType.HeadersType h)
				: base(StrId.cnv(h.GachaGroupId), (float)(h.SortPriority ?? 0), h.EndAt, h.IsDisplayEndAt ?? false, h.Status == 0,
					h.Message, Gacha_GroupTableAccessor.Instance.getStageAsset(StrId.cnv(h.GachaGroupId)),
					Gacha_GroupTableAccessor.Instance.getMusic(StrId.cnv(h.GachaGroupId)), h.IsNew ?? false) {
				var gTbl = Gacha_GroupTableAccessor.Instance;
				machineId = StrId.cnv(h.GachaMachineId);
				mode = (Mode)gTbl.getType(id);
				name_ = gTbl.getName(id);
				// A missing Single, Discount or Bulk block leaves its LotInfo null, which tells
				// callers that the machine has no such lot.
				snglLI = h.Single == null ? null : lotInfo(h.Single.LotCount, h.Single.Cost?.Gem?.Amount, h.Single.Cost?.Ticket?.CatalogId, h.Single.Cost?.Ticket?.Amount);
				sngl1stLI = h.Discount == null ? null : lotInfo(h.Discount.LotCount, h.Discount.Cost?.Gem?.Amount, h.Discount.Cost?.Ticket?.CatalogId, h.Discount.Cost?.Ticket?.Amount);
				bulkLI = h.Bulk == null ? null : lotInfo(h.Bulk.LotCount, h.Bulk.Cost?.Gem?.Amount, h.Bulk.Cost?.Ticket?.CatalogId, h.Bulk.Cost?.Ticket?.Amount);
				using(var gPrzT = new Gacha3_PrizeTableAccessor(gTbl.getPrize(id))) {
					// Only prize rows flagged as pickup are kept. The accessor is disposed when
					// the using block ends, so the array is built before that.
					pickupList = gPrzT.HashKeys.Where(k => gPrzT.getPickup(k)).Select(k => new Pickup(gPrzT, k)).ToArray();
				}
				bulkGuaRarity = (int)(h.BulkGuaranteeRarity ?? 0);
				// A missing news list becomes an empty array, so readers never see null here.
				newsLines = h.News == null ? new string[0] : h.News.ToArray();
				promoTktId = gTbl.getPromoTicketId(id);
				haveEverything = h.HaveEverythingForPrize ?? false;
				// The server flag wins; the group table value is used only when the server sends
				// none.
				isFestaOnly = h.IsForFesta ?? gTbl.getIsForFesta(id);
				remainCnt = (int?)h.RemainCountInGacha;
				groupPackId = gTbl.getGroupPackId(id);
			}

			/// <summary>値の無い費用は -1（その支払い方法は無い）</summary>
			private static LotInfo lotInfo(long amt, long? gem, string tktCatId, long? tkt) {
				// Example: a lot with a gem cost of 300 and no ticket becomes LotInfo(count, 300,
				// 0, -1). RootBase.makeCosts treats -1 and a ticket id of 0 as "not payable this
				// way".
				return new LotInfo(amt, gem ?? -1, string.IsNullOrEmpty(tktCatId) ? 0 : StrId.cnv(tktCatId), tkt ?? -1);
			}
		}

		public partial class ExchgrInfo {
			/// <summary>get_list の交換所一件と、交換所表（id = gexch_id）・交換品表から</summary>
			public ExchgrInfo(GetList.ResultType.ExchangeHeadersType h)
				: base(StrId.cnv(h.GexchId), (float)(h.SortPriority ?? 0), h.EndAt, true, true,
					Singleton<Gacha_ExchangeTableAccessor>.Instance.getDesc(StrId.cnv(h.GexchId)),
					Singleton<Gacha_ExchangeTableAccessor>.Instance.getStageAsset(StrId.cnv(h.GexchId)),
					Singleton<Gacha_ExchangeTableAccessor>.Instance.getMusic(StrId.cnv(h.GexchId)), h.IsNew ?? false) {
				name_ = Singleton<Gacha_ExchangeTableAccessor>.Instance.getName(id);
				var pTbl = Singleton<Gacha_Exchange_PrizeTableAccessor>.Instance;
				// Rows are ordered by ascending sort priority. Each element carries its catalog
				// id, its cost id and amount, and parallel arrays of attachment ids and amounts.
				elems = pTbl.HashKeys.OrderBy(k => pTbl.getSortPriority(k))
					.Select(k => new Elem(pTbl.getCatalogId(k), pTbl.getCostId(k), pTbl.getCostAmount(k),
						pTbl.getAttachmentCatalogIds(k).toArray(), pTbl.getAttachmentAmounts(k).toArray()))
					.ToArray();
			}
		}
	}
}
