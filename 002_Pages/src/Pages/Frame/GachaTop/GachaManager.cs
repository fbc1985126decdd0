/*
 * Drives the gacha screen: setup fetches the gacha and exchanger lists and the player's gacha rank
 * from the server, picks the gacha with the lowest sortPrio as Current, then runs the callback. A
 * pull is two steps that must run in order: gachaPlay fills GachaResult, then gachaPlayPostProc
 * does whatever the entry's mode still needs. Normal modes send the lot request in gachaPlay and
 * build GachaResult from the server reply. Tutorial and Retry modes simulate the pull locally from
 * the prize and machine tables, and the post step only reports the chosen catalog ids to the
 * server. With the static debug flag on, gachaPlay lists every prize of the entry and the post
 * step does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using WebApi;
using WebApi.Decoder.Api.Gacha3;

namespace Pages.Frame.GachaTop {
	public partial class GachaManager {
		/// <summary>
		/// When true, gachaPlay and gachaPlayPostProc skip both the server and the simulator and
		/// show every prize of the current entry; being static, it affects every instance.
		/// </summary>
		public static bool allPrizeDebugMode_g = false;

		public EntryInfo Current { get; private set; } // setupのGachaListの中に
		/// <summary>
		/// Null when Current is an exchanger entry, just as CurExchgr is null for a gacha entry, so
		/// callers must use the view that matches the entry kind.
		/// </summary>
		public GachaInfo CurGacha { get { return Current as GachaInfo; } }
		public ExchgrInfo CurExchgr { get { return Current as ExchgrInfo; } }

		/// <summary>
		/// Filled only inside setup's reply handler, so it stays null until that reply arrives.
		/// </summary>
		public GachaInfo[] GachaList { get; private set; }
		public ExchgrInfo[] ExchgrList { get; private set; }
		/// <summary>
		/// Replaced by each pull; the two steps of a pull share it.
		/// </summary>
		public Result GachaResult { get; private set; }
		public Rank GachaRank { get; private set; }

		/// <summary>
		/// The lists, Current and GachaRank are assigned inside the subscription, so none of them
		/// are set before the callback runs; the callback may be null.
		/// </summary>
		public void setup(Action callback) {
			Caller.api_gacha3_get_list()
			.Subscribe((r) => {
				GachaList = r.Result.Headers.Select((i) => new GachaInfo(i)).ToArray();
				ExchgrList = r.Result.ExchangeHeaders.Select((i) => new ExchgrInfo(i)).ToArray();
				// Starts from the first gacha and switches only on a strictly lower sortPrio, so
				// the lowest value wins and ties keep the earlier entry, e.g. priorities 3, 1, 1
				// pick the second. Exchangers are never chosen here.
				Current = GachaList.FirstOrDefault();
				foreach(GachaInfo i in GachaList) {
					if(i.sortPrio < CurGacha.sortPrio) Current = i;
				}
				GachaRank = new Rank(r.Result.GachaRank);

				if(callback != null) callback();
			});
		}

		/// <summary>
		/// The checks run in a fixed order: the debug flag wins over Tutorial and Retry. For those
		/// three branches GachaResult is already filled when the Unit arrives; in the normal path
		/// it is set only inside the Select, when the returned observable delivers.
		/// </summary>
		public IObservable<Unit> gachaPlay(CostType costType, bool isBulk) {
			if(allPrizeDebugMode_g) {
				gachaPlayDebug0(costType, isBulk);
				return Observable.ReturnUnit();
			}
			if(CurGacha.mode == GachaInfo.Mode.Tutorial) {
				gachaPlayRetry0(costType, isBulk, true);
				return Observable.ReturnUnit();
			}
			if(CurGacha.mode == GachaInfo.Mode.Retry) {
				gachaPlayRetry0(costType, isBulk, false);
				return Observable.ReturnUnit();
			}

			GachaInfo.LotInfo li = CurGacha.getLotInfo(isBulk, costType);
			UserStatus us = UserStatus.Instance;
			// The gem cost is subtracted locally before the request is sent; a success reply then
			// overwrites inventory and resources with the server's values.
			if(costType == CostType.Gem) {
				us.resource.update(gem: us.resource.Gem - li.gemCost);
			}
			
			Dictionary<string, object> param = new Dictionary<string, object>();
			// The request needs the table key, so the hashed id is converted back through the
			// group table.
			param.Add("gacha_group_id", Singleton<Gacha_GroupTableAccessor>.Instance.getKeyFromHash(Current.id));
			param.Add("lot_case", !isBulk ? "single" : "bulk");
			// Any cost type other than Gem or Ticket is sent as promo_ticket.
			param.Add("cost_case", (costType == CostType.Gem) ? "gem" : (costType == CostType.Ticket) ? "ticket" : "promo_ticket");
			return Caller.api_gacha3_lot(param)
			.Select((r) => {
				// On a nonzero status the error stop is raised and GachaResult keeps its previous
				// value.
				if(r.Result.Status != 0) {
					Diagnostics.Error.stop("invalid Gacha");
					return Unit.Default;
				}
				us.updateUserParams(r.Result.Detail.Inventory, r.Result.Detail.Resource, null);

				// GachaRank is passed as the rank before the pull; the Result reads its after-pull
				// rank from the reply, and GachaRank itself is not updated here.
				GachaResult = new Result(r.Result, Current, GachaRank, costType, isBulk);
				return Unit.Default;
			});
		}
		/// <summary>
		/// Must follow gachaPlay, because the Tutorial and Retry branches read the GachaResult it
		/// produced; other modes have nothing left to do and complete at once.
		/// </summary>
		public IObservable<Unit> gachaPlayPostProc() {
			if(allPrizeDebugMode_g) {
				return gachaPlayDebug1();
			}
			if(CurGacha.mode == GachaInfo.Mode.Tutorial) {
				return gachaPlayTuto1();
			}
			if(CurGacha.mode == GachaInfo.Mode.Retry) {
				return gachaPlayRetry1();
			}

			return Observable.ReturnUnit();
		}

		public void setCurrent(EntryInfo entry) {
			Current = entry;
		}
		public void setCurrent(uint id) {
			// Gachas are searched before exchangers, so a gacha wins if both share an id; if
			// neither matches, Current becomes null.
			EntryInfo entry = GachaList.FirstOrDefault((i) => (i.id == id)) ?? (EntryInfo)ExchgrList.FirstOrDefault((i) => (i.id == id));
			setCurrent(entry);
		}

		/// <summary>
		/// Simulates the pull: the amount is 1 for a single pull or bulkLI.amt for bulk, and
		/// dontDup is true only for Tutorial. Each prize is then classified into a duplicate mode
		/// and gets attachment data. The stored Result uses GachaRank as both its before and after
		/// rank.
		/// </summary>
		private void gachaPlayRetry0(CostType costType, bool isBulk, bool dontDup) {
			Gacha_GroupTableAccessor gTbl = Gacha_GroupTableAccessor.Instance;
			Gacha3_PrizeTableAccessor gPrzT = new Gacha3_PrizeTableAccessor(gTbl.getPrize(Current.id));
			Gacha3_MachineTableAccessor gMcnT = new Gacha3_MachineTableAccessor(gTbl.getKeyFromHash(Current.id));
			CatalogTableAccessor catT = CatalogTableAccessor.Instance;

			uint[] retPrzId = Simulator.simulatePureGacha(gPrzT, gMcnT, GachaRank.lv, (!isBulk) ? 1 : (int)CurGacha.bulkLI.amt, dontDup);
			int[] retDupMode = new int[retPrzId.Length];
			bool[] withUpg = new bool[retPrzId.Length];
			// Modes set below: 0 for a new item, 1 for a repeat character below its grade-up
			// limit, 2 for a costume or accessory already held or drawn earlier in this pull, 3
			// for an owned character that reaches its grade-up limit.
			for(int i = 0; i < retDupMode.Length; ++i) {
				CatalogTableAccessor.Line cLine = catT.get(gPrzT.getCatalogId(retPrzId[i]));
				switch(cLine.category) {
					case CatalogTableAccessor.Category.Character: {
						// num counts earlier copies in this pull, plus one for an owned copy and
						// its past upgrades. E.g. an owned character with UpgCnt 2 drawn once
						// earlier gives 1 + 1 + 2 = 4; with a limit of 4 it gets mode 3. An
						// unowned character drawn twice gets mode 1, because mode 3 needs
						// ownership.
						int num = retPrzId.Where((id, idx) => (id == retPrzId[i] && idx < i)).Count();
						UserData.Chara oldChara = null;
						if(UserStatus.Instance.characterList.TryGetValue(cLine.id, out oldChara)) {
							num += 1 + oldChara.LvData.UpgCnt;
						}
						if(null != oldChara && Singleton<Chara_BaseTableAccessor>.Instance.getGradeupLimit(oldChara.Id) <= num) {
							retDupMode[i] = 3;
						} else if(0 < num) {
							retDupMode[i] = 1;
						} else {
							retDupMode[i] = 0;
						}
						break;
					}
					case CatalogTableAccessor.Category.Costume:
					case CatalogTableAccessor.Category.Accessory: {
						if(0 == UserStatus.Instance.getResourceCount(cLine.id) && retPrzId.Where((id, idx) => (id == retPrzId[i] && idx < i)).Count() == 0) {
							retDupMode[i] = 0;
						} else {
							retDupMode[i] = 2;
						}
						break;
					}
					default:
						retDupMode[i] = 0;
						break;
				}
				// Only mode 1 characters are marked for an upgrade; mode 3 characters are not.
				withUpg[i] = (cLine.category == CatalogTableAccessor.Category.Character)
					&& retDupMode[i] == 1;
			}

			Result.Prize[] prizes = retPrzId.Select((pId, idx) => {
				// The behavior depends only on Current, so all prizes of a pull share it: Always
				// attaches to every prize, WhenDup only to prizes with a nonzero duplicate mode.
				Gacha_GroupTableAccessor.AttachmentBehavior ab = gTbl.getAttachmentBehavior(Current.id);
				Result.Prize.CatData[] subCatDatas = null;
				if(ab == Gacha_GroupTableAccessor.AttachmentBehavior.Always
				|| ((ab == Gacha_GroupTableAccessor.AttachmentBehavior.WhenDup) && (retDupMode[idx] != 0))
					) {
					uint[] subCatIds = gPrzT.getPrimaryAttachmentCatalogIds(pId).toArray();
					uint[] subCatRatios = gPrzT.getPrimaryAttachmentRatios(pId).toArray();
					// sim.lot() draws from the primary attachment ids, each paired with the ratio
					// at the same index, so the ratio array must be at least as long as the id
					// array.
					Simulator.Core<uint> sim = new Simulator.Core<uint>(subCatIds.Select((j, jIdx) => new Simulator.Core<uint>.Info(j, subCatRatios[jIdx])));
					// Modes 3 and 2 put a fixed item before the drawn attachment: a fixed catalog
					// id for mode 3, the prize's convert reward for mode 2. Other modes get only
					// the attachment.
					if(retDupMode[idx] == 3) {
						subCatDatas = new Result.Prize.CatData[] {
							new Result.Prize.CatData(
								StrId.cnv("present_04_001")
								, 1, 1, 0),
							new Result.Prize.CatData(sim.lot(), 1, 1, 0)
						};
					} else if(retDupMode[idx] == 2) {
						subCatDatas = new Result.Prize.CatData[] {
							new Result.Prize.CatData(
								gPrzT.getConvertReward(pId)
								, 1, 1, 0),
							new Result.Prize.CatData(sim.lot(), 1, 1, 0)
						};
					} else {
						subCatDatas = new Result.Prize.CatData[] {
							new Result.Prize.CatData(sim.lot(), 1, 1, 0)
						};
					}
				} else {
					subCatDatas = new Result.Prize.CatData[] {};
				}

				// The main item is the prize's catalog id and level with amount 1; any nonzero
				// duplicate mode marks it as a duplicate cancel.
				return new Result.Prize(pId,
					new Result.Prize.CatData(gPrzT.getCatalogId(pId), 1, (int)gPrzT.getLevel(pId), 0),
					subCatDatas,
					retDupMode[idx] != 0,
					withUpg[idx]);
			}).ToArray();

			GachaResult = new Result(prizes, Current, GachaRank, GachaRank, costType, isBulk);
		}
		/// <summary>
		/// Reports the simulated result to the retry endpoint, with the lot and cost cases taken
		/// from GachaResult and the catalog keys in prize order. Success only refreshes inventory
		/// and resources; GachaResult stays as simulated.
		/// </summary>
		private IObservable<Unit> gachaPlayRetry1() {
			CatalogTableAccessor catT = CatalogTableAccessor.Instance;
			
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("gacha_group_id", Singleton<Gacha_GroupTableAccessor>.Instance.getKeyFromHash(Current.id));
			param.Add("lot_case", !GachaResult.isBulk ? "single" : "bulk");
			param.Add("cost_case", (GachaResult.costType == CostType.Gem) ? "gem" : (GachaResult.costType == CostType.Ticket) ? "ticket" : "promo_ticket");
			param.Add("catalog_ids", GachaResult.prizes.Select((i) => catT.getKeyFromHash(i.mainCat.cId)).ToArray());
			return Caller.api_gacha3_fix_retry_lot(param)
			.Select((r) => {
				if(r.Result.Status != 0) {
					Diagnostics.Error.stop("invalid Gacha");
					return Unit.Default;
				}
				UserStatus.Instance.updateUserParams(r.Result.Detail.Inventory, r.Result.Detail.Resource, null);

				return Unit.Default;
			});
		}
		/// <summary>
		/// Tutorial counterpart: sends only the group key and the prize catalog keys as unit_ids,
		/// and on success refreshes the inventory alone.
		/// </summary>
		private IObservable<Unit> gachaPlayTuto1() {
			CatalogTableAccessor catT = CatalogTableAccessor.Instance;

			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("gacha_group_id", Singleton<Gacha_GroupTableAccessor>.Instance.getKeyFromHash(Current.id));
			param.Add("unit_ids", GachaResult.prizes.Select((i) => catT.getKeyFromHash(i.mainCat.cId)).ToArray());
			return Caller.api_tutorial_gacha_lot(param)
			.Select((r) => {
				if(r.Result.Status != 0) {
					Diagnostics.Error.stop("invalid Gacha");
					return Unit.Default;
				}
				UserStatus.Instance.updateUserParams(r.Result.Inventory, null, null);

				return Unit.Default;
			});
		}

		/// <summary>
		/// Builds one prize per prize-table key, and two for characters, the second flagged as both
		/// duplicate and upgraded. Amounts are 0, there are no attachments and no resources change.
		/// </summary>
		private void gachaPlayDebug0(CostType costType, bool isBulk) {
			Gacha_GroupTableAccessor gTbl = Gacha_GroupTableAccessor.Instance;
			Gacha3_PrizeTableAccessor gPrzT = new Gacha3_PrizeTableAccessor(gTbl.getPrize(Current.id));
			CatalogTableAccessor catT = CatalogTableAccessor.Instance;

			Func<uint, bool, Result.Prize> createPrize = (pId, isDup) => new Result.Prize(pId,
					new Result.Prize.CatData(gPrzT.getCatalogId(pId), 0, (int)gPrzT.getLevel(pId), 0),
					new Result.Prize.CatData[] { },
					isDup, isDup);
			Result.Prize[] prizes = gPrzT.HashKeys.SelectMany((pId) => {
				CatalogTableAccessor.Line cLine = catT.get(gPrzT.getCatalogId(pId));
				if(cLine.category == CatalogTableAccessor.Category.Character) {
					return new Result.Prize[] {
						createPrize(pId, false),
						createPrize(pId, true),
					};
				} else {
					return new Result.Prize[] {
						createPrize(pId, false),
					};
				}
			}).ToArray();

			GachaResult = new Result(prizes, Current, GachaRank, GachaRank, costType, isBulk);
		}
		/// <summary>
		/// Debug pulls have nothing to report to the server.
		/// </summary>
		private IObservable<Unit> gachaPlayDebug1() {
			return Observable.ReturnUnit();
		}

		public enum CostType : int {
			Gem = 0,
			Ticket = 1,
			PromoTicket = 2,
		}

		/// <summary>
		/// Shared data of a gacha or exchanger entry; every field is fixed at construction except
		/// IsNew, which setOlder can only clear.
		/// </summary>
		public abstract class EntryInfo {
			public readonly uint id;
			public readonly float sortPrio;
			public readonly long expireAt;
			public readonly bool isShowExpireAt;
			public readonly bool isBegun;
			public readonly string message;
			public readonly string stageName;
			public readonly string bgmName;

			public abstract string Name { get; }

			protected EntryInfo(uint id, float sortPrio, long expireAt, bool isShowExpireAt, bool isBegun, string message, string stageName, string bgmName, bool isNew) {
				this.id = id;
				this.sortPrio = sortPrio;
				this.expireAt = expireAt;
				this.isShowExpireAt = isShowExpireAt;
				this.isBegun = isBegun;
				this.message = message;
				this.stageName = stageName;
				this.bgmName = bgmName;
				IsNew = isNew;
			}

			public bool IsNew { get; private set; }
			public void setOlder() {
				IsNew = false;
			}
		}
		public partial class GachaInfo : EntryInfo {
			public readonly uint machineId;
			public readonly Mode mode;
			public readonly LotInfo snglLI;
			public readonly LotInfo sngl1stLI;
			public readonly LotInfo bulkLI;
			public readonly Pickup[] pickupList;
			public readonly int bulkGuaRarity;
			public readonly string[] newsLines;
			public readonly uint promoTktId;
			public readonly bool haveEverything;
			public readonly bool isFestaOnly;
			public readonly int? remainCnt;
			public readonly uint groupPackId;

			public int PickupIdx { get; private set; }

			private string name_;
			public override string Name { get { return name_; } }

			/// <summary>
			/// Single pulls take sngl1stLI when it exists and its cost for the chosen currency is
			/// not -1, and otherwise snglLI. E.g. a sngl1stLI.gemCost of 50 applies to a gem single
			/// pull, but PromoTicket singles and all bulk pulls never use it.
			/// </summary>
			public LotInfo getLotInfo(bool isBulk, CostType costType) {
				LotInfo li = !isBulk ? snglLI : bulkLI;
				if(!isBulk && sngl1stLI != null) {
					if(costType == CostType.Gem) {
						if(sngl1stLI.gemCost != -1) li = sngl1stLI;
					} else if(costType == CostType.Ticket) {
						if(sngl1stLI.tktCost != -1) li = sngl1stLI;
					}
				}

				return li;
			}

			/// <summary>
			/// Returns null rather than throwing when PickupIdx is outside the list.
			/// </summary>
			public Pickup getCurPickup() {
				return (0 > PickupIdx || PickupIdx >= pickupList.Length) ? null : pickupList[PickupIdx];
			}
			/// <summary>
			/// Advances and wraps around: with three pickups, index 2 moves to 0.
			/// </summary>
			public int pickupIdxMoveNext() {
				int idx = (PickupIdx + 1) % pickupList.Length;
				PickupIdx = idx;
				return idx;
			}

			public class Pickup {
				public readonly uint catId;
				public readonly UserData.Chara movieChara;

				/// <summary>
				/// Builds the character shown for the pickup with a level of at least 1. The
				/// catalog id fills the costume slot or the single accessory slot only when its
				/// category matches.
				/// </summary>
				public Pickup(Gacha3_PrizeTableAccessor gPrzT, uint id) {
					catId = gPrzT.getCatalogId(id);
					CatalogTableAccessor.Line cLine = CatalogTableAccessor.Instance.get(catId);
					movieChara = new UserData.Chara(
						gPrzT.getMovieCharaId(id),
						Math.Max(1, (int)gPrzT.getLevel(id)),
						0,
						0,
						0,
						(cLine.category == CatalogTableAccessor.Category.Costume) ? catId : 0,
						new uint[] { (cLine.category == CatalogTableAccessor.Category.Accessory) ? catId : 0, },
						null,
						null,
						null,
						null,
						0);
				}
			}

			/// <summary>
			/// getLotInfo treats a cost of -1 in sngl1stLI as that currency not being offered.
			/// </summary>
			public class LotInfo {
				public readonly long amt;
				public readonly long gemCost;
				public readonly long tktCost;
				public readonly uint tktId;

				public LotInfo(long amt, long gemCost, uint tktId, long tktCost) {
					this.amt = amt;
					this.gemCost = gemCost;
					this.tktCost = tktCost;
					this.tktId = tktId;
				}
			}

			public enum Mode : int {
				Normal = 0,
				Special = 1,
				Accessory = 2,
				Season = 3,
				Tutorial = 4,
				Retry = 5,
				Box = 6,
				Memorial = 7,
			}
		}
		public partial class ExchgrInfo : EntryInfo {
			public readonly Elem[] elems;

			private string name_;
			public override string Name { get { return name_; } }

			public class Elem {
				public readonly uint catId;
				public readonly uint costId;
				public readonly long costAmt;
				public readonly uint[] attachmentIds;
				public readonly long[] attachmentAmt;

				public Elem(uint catId, uint costId, long costAmt, uint[] attachmentIds, long[] attachmentAmt) {
					this.catId = catId;
					this.costId = costId;
					this.costAmt = costAmt;
					this.attachmentIds = attachmentIds;
					this.attachmentAmt = attachmentAmt;
				}
			}
		}
		/// <summary>
		/// Outcome of one pull, built either from a server lot reply or from prizes assembled
		/// locally.
		/// </summary>
		public class Result {
			public readonly EntryInfo srcEntry;
			public readonly Prize[] prizes;
			public readonly Rank srcRank;
			public readonly Rank dstRank;
			public readonly CostType costType;
			public readonly bool isBulk;

			/// <summary>
			/// On a nonzero status the error stop is raised and every field keeps its default.
			/// Rewards[i] is paired with PrizeIds[i] by index, and dstRank comes from the reply.
			/// </summary>
			public Result(WebApi.Decoder.Api.Gacha3.Lot.ResultType result, EntryInfo srcEntry, Rank srcRank, CostType costType, bool isBulk) {
				if(result.Status != 0) {
					Diagnostics.Error.stop("");
					return;
				}
				this.srcEntry = srcEntry;
				WebApi.Decoder.Api.Gacha3.Lot.ResultType.DetailType detail = result.Detail;
				prizes = new Prize[detail.Rewards.Count];
				for(int i = 0; i < prizes.Length; ++i) {
					prizes[i] = new Prize(detail.Rewards[i], StrId.cnv(detail.PrizeIds[i].ToString()));
				}
				this.srcRank = srcRank;
				dstRank = new Rank(result.Detail.GachaRank);
				this.costType = costType;
				this.isBulk = isBulk;
			}
			public Result(Prize[] prizes, EntryInfo srcEntry, Rank srcRank, Rank dstRank, CostType costType, bool isBulk) {
				this.srcEntry = srcEntry;
				this.prizes = prizes;
				this.srcRank = srcRank;
				this.dstRank = dstRank;
				this.costType = costType;
				this.isBulk = isBulk;
			}

			public class Prize {
				public readonly uint prizeId;
				public readonly CatData mainCat;
				public readonly CatData[] subCats;
				public readonly bool isDupCancel;
				public readonly bool withUpg;

				/// <summary>
				/// Convert item first, then attachment item, each only when present. isDupCancel
				/// needs IsDuplicated to be true; withUpg is set whenever GradeupCount is present,
				/// whatever its value.
				/// </summary>
				public Prize(WebApi.Decoder.CommonRewardType reward, uint prizeId) {
					this.prizeId = prizeId;
					mainCat = new CatData(
						StrId.cnv(reward.CatalogId),
						reward.Amount,
						(int)reward.Level.Value,
						reward.Number == null ? 0 : reward.Number.Value);
					CatData[] cd0 = (reward.ConvertItem == null) ? new CatData[] { } : new CatData[] {
					new CatData(
						StrId.cnv(reward.ConvertItem.CatalogId),
						reward.ConvertItem.Amount,
						0,
						reward.ConvertItem.Number == null ? 0 : reward.ConvertItem.Number.Value),
				};
					CatData[] cd1 = (reward.AttachmentItem == null) ? new CatData[] { } : new CatData[] {
					new CatData(
						StrId.cnv(reward.AttachmentItem.CatalogId),
						reward.AttachmentItem.Amount,
						0,
						reward.AttachmentItem.Number == null ? 0 : reward.AttachmentItem.Number.Value),
				};
					subCats = cd0.Concat(cd1).ToArray();
					isDupCancel = (reward.IsDuplicated != null && reward.IsDuplicated == true);
					withUpg = reward.GradeupCount != null;
				}
				public Prize(uint prizeId, CatData mainCat, CatData[] subCats, bool isDupCancel, bool withUpg) {
					this.prizeId = prizeId;
					this.mainCat = mainCat;
					this.subCats = subCats;
					this.isDupCancel = isDupCancel;
					this.withUpg = withUpg;
				}

				public class CatData {
					public readonly uint cId;
					public readonly long amt;
					public readonly long uId;
					public readonly int lv;
					public readonly CatalogTableAccessor.Category cate;

					/// <summary>
					/// The category is looked up in the catalog table when the data is built.
					/// </summary>
					public CatData(uint cId, long amt, int lv, long uId) {
						this.cId = cId;
						this.lv = lv;
						this.amt = amt;
						this.uId = uId;
						this.cate = CatalogTableAccessor.Instance.get(cId).category;
					}
				}
			}
		}
		public class Rank {
			public readonly int lv;
			public readonly long exp;
			public readonly long nextLvExp;

			/// <summary>
			/// Turns gem totals into progress within the current rank: Gem 1500, CurrentRankGem
			/// 1000 and NextRankGem 2000 give exp 500 of nextLvExp 1000.
			/// </summary>
			public Rank(WebApi.Decoder.CommonGachaRankType result)
				: this((int)result.Rank, result.Gem - result.CurrentRankGem, result.NextRankGem - result.CurrentRankGem) {
			}
			private Rank(int lv, long exp, long nextLvExp) {
				this.lv = lv;
				this.exp = exp;
				this.nextLvExp = nextLvExp;
			}
		}
	}
}
