/*
 * Builds the list entry for one exchange prize in the costume scroll holder. create reads the
 * prize row and resolves its catalog line, then works out whether the player already owns the
 * prize and whether the player lacks the actress tied to it. It also picks the costume and
 * accessories the preview character wears. The private constructor only stores these values and
 * hands the catalog id, name, description, sort priority and category to the base entry.
 */
using System.Collections.Generic;
using System.Linq;

namespace Pages
{
	namespace Frame
	{
		namespace GachaTop.SubPages.GachaView.CategoryRoot.CostumeHolder
		{
			//==============================
			// scroll holder用のオブジェ情報構造体
			//==============================
			public class ElemInfo : Common.CatalogHolder.ElemInfo
			{
				#region static

				public static ElemInfo create(Gacha_Exchange_PrizeTableAccessor tbl, uint prizeId)
				{
					uint catId = tbl.getCatalogId(prizeId);
					CatalogTableAccessor.Line catLine = Singleton<CatalogTableAccessor>.Instance.get(catId);
					MessageTableAccessor msgTbl = Singleton<MessageTableAccessor>.Instance;
					UserStatus userS = UserStatus.Instance;

					// Only the first costume among the attachments is kept, while accessories are
					// collected in attachment order for the preview character.
					uint costumeId = 0;
					var attachmentIds = new LinkedList<uint>();
					foreach (var id in tbl.getAttachmentCatalogIds(prizeId))
					{
						switch (Singleton<CatalogTableAccessor>.Instance.get(id).category)
						{
							case CatalogTableAccessor.Category.Costume:
								{
									if (costumeId == 0)
									{ costumeId = id; } break;
								}
							case CatalogTableAccessor.Category.Accessory:
								{ attachmentIds.AddLast(id); break; }
						}
					}

					bool isAlreadyGot = false;
					uint actressId;
					switch (catLine.category)
					{
						case CatalogTableAccessor.Category.Costume:
							{
								var ct = Singleton<CatalogTableAccessor>.Instance;
								var atmCats = tbl.getAttachmentCatalogIds(prizeId);
								// A costume prize counts as owned only when the costume is held
								// and, if it has accessory attachments, all of them are held too;
								// e.g. owning the costume and one of two attached accessories
								// leaves isAlreadyGot false.
								bool isCompleteEquipAtm = userS.isAccessoryAllGot(
									atmCats.Where(x => ct.get(x).category == CatalogTableAccessor.Category.Accessory).ToArray()
								);
								bool hasAccessory = ct.containsCategory(atmCats.toArray(), CatalogTableAccessor.Category.Accessory);
								bool isGotC = userS.costumeList.Contains(catId);
								isAlreadyGot =
									isGotC && (!hasAccessory || isCompleteEquipAtm);

								actressId = Singleton<Costume_BaseTableAccessor>.Instance.getActressId(catId);
								// The prize costume replaces any costume picked from the
								// attachments, so the preview wears the prize itself.
								costumeId = catId;
								break;
							}
						case CatalogTableAccessor.Category.Accessory:
							{
								isAlreadyGot = userS.accessoryList.Contains(catId);
								actressId = Singleton<Accessory_BaseTableAccessor>.Instance.getActressId(catId);
								// Puts the prize accessory at the head of the preview attachment list,
								// ahead of the accessories collected above.
								attachmentIds.AddFirst(catId);
								break;
							}
						default:
							{
								// Prizes whose category is neither costume nor accessory produce
								// no entry.
								Diagnostics.Error.stop("invalid catalog id. exch id:" + prizeId + "catalog name:" + msgTbl.getMessage(catLine.getName()), null);
								return null;
							}
					}

					// isNobodyFit is true when the prize's actress is missing from the player's
					// actress list; isAlreadyGot is assigned after construction as the one
					// writable field.
					return new ElemInfo(
						prizeId,
						catId,
						msgTbl.getMessage(catLine.getName()),
						msgTbl.getMessage(catLine.getDesc()),
						tbl.getCostId(prizeId),
						tbl.getCostAmount(prizeId),
						tbl.getAttachmentCatalogIds(prizeId).toArray(),
						tbl.getAttachmentAmounts(prizeId).toArray(),
						new UserData.Chara(
							tbl.getMovieCharaId(prizeId), 1, 0, 0, 0, costumeId, attachmentIds.ToArray(),
							null, null, null, null, 0),
						!userS.actressList.ContainsKey(actressId),
						tbl.getSortPriority(prizeId)
					)
					{ isAlreadyGot = isAlreadyGot };
				}

				#endregion

				public readonly uint prizeId;

				/// <summary> 交換所TBLの「交換アイテム(ID)」列に登録された、カタログのID </summary>
				public readonly uint costId;

				public readonly long costAmt;

				public readonly uint[] attachmentIds;

				public readonly long[] attachmentAmt;

				/// <summary>
				/// ムービー用のキャラデータ
				/// </summary>
				public readonly UserData.Chara movieChara;

				public readonly bool isNobodyFit;

				/// <summary>
				/// Writable, unlike the other fields; ScrollHolder.push reads it to put unowned
				/// entries ahead of owned ones.
				/// </summary>
				public bool isAlreadyGot;

				private ElemInfo(
                    uint prizeId,
					uint catId,
					string name,
					string desc,
					uint costId,
					long costAmt,
					uint[] attachmentIds,
					long[] attachmentAmt,
					UserData.Chara movieChara,
					bool isNobodyFit,
					float sortPrio
				)
					: base(catId, sortPrio, name, desc, -1, Singleton<CatalogTableAccessor>.Instance.get(catId).category)
				{
					this.prizeId = prizeId;
					this.costId = costId;
					this.costAmt = costAmt;
					this.attachmentIds = attachmentIds;
					this.attachmentAmt = attachmentAmt;
					this.movieChara = movieChara;
					this.isNobodyFit = isNobodyFit;
				}
			}

		}
	}  // Frame
}  // Pages
