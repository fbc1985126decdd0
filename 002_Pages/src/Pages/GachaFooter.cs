/*
 * Drives the footer of play buttons for the current gacha. setup wires the buttons to the play
 * callback and draws the first layout, and update rebuilds the layout whenever the manager's
 * current gacha changes. changeView decides which buttons show, their cost labels and icons, the
 * promo-ticket expiry text and the remaining-count marker. Each frame, update also recolors cost
 * labels by affordability and runs a fade-and-slide-in that changeView restarts. curGInfo_ records
 * which gacha the layout was last built for.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Pages
{
	namespace Frame
	{
		namespace GachaTop.SubPages.GachaView.CategoryRoot
		{
			[AddComponentMenu("Pages/Frame/GachaTop/SubPages/GachaView/CategoryRoot/GachaFooter")]
			public class GachaFooter : MonoBehaviourEx
			{
				[SerializeField]
				private Button gemPlayBtn1_;
				[SerializeField]
				private Button gemPlayBtnBulk_;
				[SerializeField]
				private Button tktPlayBtn1_;
				[SerializeField]
				private Button tktPlayBtnBulk_;
				[SerializeField]
				private UI.NumericText.Root tktBulkAmtLbl_;

				[SerializeField]
				private UI.UIButtonEx promoTktPlayBtn_;
				[SerializeField]
				private UI.UITextEx promoTktExpireLbl_;

				[SerializeField]
				private CanvasGroup rootCG_;
				[SerializeField]
				private RectTransform animRoot_;
				[SerializeField]
				private float fInTLen_ = 1.0f;
				[SerializeField]
				private AnimationCurve fInCrvP_;
				[SerializeField]
				private AnimationCurve fInCrvA_;

				[SerializeField]
				private UnityEngine.GameObject[] remainCntObj_;

				/// <summary>
				/// Groups the parts of one play button; code that sets up a button skips it when
				/// body is null.
				/// </summary>
				[Serializable]
				private class Button
				{
					public UI.UIButtonEx body; // 紐づけ必須
					public UI.UITextEx[] amountLbl; // 金額（ガチャ残り回数表示用）
					public Common.ResourceIcon.Handler[] resIcon; // アイコン
					public GameObject root1Day; // 1日ガチャのルートオブジェ
					public GameObject rootNot1Day; // 1日ガチャ以外のルートオブジェ

					public void setLblCol(Color col)
					{
						// Labels of a missing or hidden button are left alone.
						if (body?.gameObject?.activeSelf != true)
						{ return; }
						foreach (var l in amountLbl)
						{ l.color = col; }
					}

					/// <summary>
					/// Swaps between the first-time layout and the normal layout; either root may
					/// be absent.
					/// </summary>
					public void set1Day(bool is1Day)
					{
						if(root1Day != null)
						{ root1Day.SetActive(is1Day); }
						if(rootNot1Day != null)
						{ rootNot1Day.SetActive(!is1Day); }
					}
				}

				private Base parent_;
				private float animTCnt_;
				[SerializeField]
				private Color validCol_ = Color.black;
				[SerializeField]
				private Color invalidCol_ = Color.red;

				public void setup(Base parent, TexClusterForImage.ManagerRoot texMngr, Action<GachaManager.CostType, bool> onPlayTapped)
				{
					parent_ = parent;

					var setCB = new Action<Button, GachaManager.CostType, bool>((btn, costType, isBulk) =>
					{
						if ((btn.body == null))
						{ return; }
						// The disabled-click listener reports the same tap, so the callback also
						// runs while the button is not interactable.
						btn.body.onClick.AddListener(() => { onPlayTapped(costType, isBulk); });
						btn.body.OnClickDisabled.AddListener(() => { onPlayTapped(costType, isBulk); });
					});
					setCB(gemPlayBtn1_, GachaManager.CostType.Gem, false);
					setCB(gemPlayBtnBulk_, GachaManager.CostType.Gem, true);
					setCB(tktPlayBtn1_, GachaManager.CostType.Ticket, false);
					setCB(tktPlayBtnBulk_, GachaManager.CostType.Ticket, true);
					if (promoTktPlayBtn_ == null) // promoTktだけヌルチェックを挟む
					{ }
					else
					{ promoTktPlayBtn_.onClick?.AddListener(() => { onPlayTapped(GachaManager.CostType.PromoTicket, true); }); }


					changeView(GachaMngr.CurGacha);

					// changeView restarts the fade at 0, so this value makes the first layout
					// appear already settled; later gacha changes found by update do animate.
					animTCnt_ = 9999f;
				}

				protected GachaManager GachaMngr { get { return parent_.Parent.GachaMngr; } }

				private long getItemAmount(uint cid)
				{
					UserStatus u = UserStatus.Instance;
					// Counts both regular and expiring stock of the item.
					return u.itemList.getAmount(cid) + u.expItemList.getAmount(cid);
				}

				private GachaManager.GachaInfo curGInfo_;
				public virtual void update(float dt)
				{
					UserStatus u = UserStatus.Instance;

					GachaManager.GachaInfo gInfo = GachaMngr.CurGacha;
					// The layout is rebuilt when the current gacha differs by reference.
					if (curGInfo_ != gInfo) { changeView(gInfo); }
					if (gInfo != null)
					{
						if (gInfo.snglLI != null)
						{ gemPlayBtn1_.setLblCol(u.resource.Gem >= gInfo.snglLI.gemCost ? validCol_ : invalidCol_); }
						if (gInfo.bulkLI != null)
						{ gemPlayBtnBulk_.setLblCol(u.resource.Gem >= gInfo.bulkLI.gemCost ? validCol_ : invalidCol_); }

						if (gInfo.snglLI != null)
						{ tktPlayBtn1_.setLblCol(getItemAmount(gInfo.snglLI.tktId) >= gInfo.snglLI.tktCost ? validCol_ : invalidCol_); }
						if (gInfo.bulkLI != null)
						{ tktPlayBtnBulk_.setLblCol(getItemAmount(gInfo.bulkLI.tktId) >= gInfo.bulkLI.tktCost ? validCol_ : invalidCol_); }
					}

					animTCnt_ += dt;
					// t runs from 0 to 1 over fInTLen_ seconds; with 1.0 and 0.4 s elapsed the
					// curves are read at 0.4, and from 1 on the footer sits opaque at its rest
					// position.
					float t = animTCnt_ / fInTLen_;
					if (t < 1.0f)
					{
						rootCG_.alpha = fInCrvA_.Evaluate(t);
						animRoot_.anchoredPosition = new Vector2(0, fInCrvP_.Evaluate(t));
					}
					else
					{
						rootCG_.alpha = 1.0f;
						animRoot_.anchoredPosition = new Vector2(0, 0);
					}
				}

				public void setIsIntaractable(bool value)
				{
					// Only the four regular buttons are toggled; the promo ticket button is left
					// as it is.
					if (gemPlayBtn1_.body != null)
					{ gemPlayBtn1_.body.interactable = value; }
					if (gemPlayBtnBulk_.body != null)
					{ gemPlayBtnBulk_.body.interactable = value; }
					if (tktPlayBtn1_.body != null)
					{ tktPlayBtn1_.body.interactable = value; }
					if (tktPlayBtnBulk_.body != null)
					{ tktPlayBtnBulk_.body.interactable = value; }
				}

				private void changeView(GachaManager.GachaInfo gInfo)
				{
					var u = UserStatus.Instance;
					curGInfo_ = gInfo;
					if (gInfo == null)
					{ return; }

					// A missing lot or a cost of -1 turns an option off; e.g. no first-time lot
					// and a single lot costing 300 gems shows the single gem button. Holding the
					// gacha's promo ticket hides both regular ticket buttons.
					bool use1st = (gInfo.sngl1stLI?.gemCost ?? gInfo.snglLI?.gemCost ?? -1L) != -1;
					bool useB = (gInfo.bulkLI?.gemCost ?? -1L) != -1;
					bool usePromoTkt = gInfo.promoTktId != 0 && u.expItemList.getAmount(gInfo.promoTktId) != 0;
					bool useTkt = !usePromoTkt && (gInfo.snglLI?.tktCost ?? -1L) != -1;
					bool useTktBulk = !usePromoTkt && (gInfo.bulkLI?.tktCost ?? -1L) != -1;

					gemPlayBtn1_.body?.gameObject?.SetActive(use1st);
					gemPlayBtnBulk_.body?.gameObject?.SetActive(useB);
					tktPlayBtn1_.body?.gameObject?.SetActive(useTkt);
					tktPlayBtnBulk_.body?.gameObject?.SetActive(useTktBulk);

					if (promoTktPlayBtn_ != null)
					{ promoTktPlayBtn_.gameObject?.SetActive(usePromoTkt); }


					if(useTktBulk)
					{
						// In Accessory and Season modes the bulk ticket button is hidden unless
						// more than one ticket is held; otherwise its label shows the bulk lot's
						// amount.
						if(gInfo.mode == GachaManager.GachaInfo.Mode.Accessory || gInfo.mode == GachaManager.GachaInfo.Mode.Season)
						{
							if(getItemAmount(gInfo.bulkLI.tktId) <= 1)
							{ tktPlayBtnBulk_.body?.gameObject?.SetActive(false); }
							else
							{ tktBulkAmtLbl_.setValue(gInfo.bulkLI.amt); }
						}
						else
						{
							tktBulkAmtLbl_?.setValue(gInfo.bulkLI.amt);
						}
					}

					var alCb = new Action<Button, GachaManager.GachaInfo.LotInfo, bool, bool>((btn, li, isGem, is1st) =>
					 {
						 if ((btn.body == null))
						 { return; }

						 btn.set1Day(is1st);
						 foreach (var l in btn.amountLbl)
						 {
							 // Gem buttons show the gem cost and ticket buttons the ticket cost,
							 // e.g. "x300"; only icons active in the hierarchy are reset.
							 l.text = "x" + (isGem ? li.gemCost : li.tktCost);
						 }
						 foreach (var ic in btn.resIcon)
						 {
							if (!ic.gameObject.activeInHierarchy)
							{ continue; }
							
						     if (isGem)
							 {
								 ic.reset(Common.ResourceIcon.Handler.Mode.Gem);
							 }
							 else
							 {
								 ic.reset(li.tktId);
							 }
						 }
					 });

					// The single gem button prefers the first-time lot and uses the one-day layout
					// only when that lot exists.
					if (use1st) { alCb(gemPlayBtn1_, gInfo.sngl1stLI ?? gInfo.snglLI, true, gInfo.sngl1stLI != null); }
					if (useB) { alCb(gemPlayBtnBulk_, gInfo.bulkLI, true, false); }
					if (useTkt) { alCb(tktPlayBtn1_, gInfo.snglLI, false, false); }
					if (useTktBulk) { alCb(tktPlayBtnBulk_, gInfo.bulkLI, false, false); }

					if (usePromoTkt)
					{
						// Shows the earliest expireAt among the scanned promo-ticket entries,
						// converted by uts2JPTime and formatted as year, month, day, hour and
						// minute.
						long minExpireAt = long.MaxValue;
						foreach (var page in u.expItemList)
						{
							foreach (var e in page)
							{
								if (e.cid != gInfo.promoTktId)
								{ break; }
								minExpireAt = Math.Min(minExpireAt, e.expireAt);
							}
						}
						var dto = Timer.Statics.uts2JPTime(minExpireAt);
						promoTktExpireLbl_.text = string.Format(
							Configs.getMessageStr("P_GCH_MSG_TOP_CR_PLAY_BTN_PRM_DATE"),
							dto.Year, dto.Month, dto.Day, dto.Hour, dto.Minute);
					}

					if(remainCntObj_ != null)
					{
						foreach (var r in remainCntObj_)
						{ r.SetActive(false); }
						// Only the marker for the remaining count is shown, e.g. a count of 3
						// lights the third object; a null count, zero, or a count above the marker
						// count shows none.
						if (gInfo.remainCnt != null && gInfo.remainCnt > 0 && gInfo.remainCnt <= remainCntObj_.Length)
						{ remainCntObj_[(int)gInfo.remainCnt - 1].SetActive(true); }
					}

					animTCnt_ = 0.0f;
				}
			}

		}
	}  // Frame
}  // Pages
