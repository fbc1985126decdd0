/*
 * Gacha view page for a group pack. show lists the non-festa gachas sharing the current gacha's
 * group pack, wires banner selection to the gacha manager, and passes footer play taps through a
 * chain of checks before asking the parent to play. update eases the side list and the stage
 * camera between open and closed. Two states replace the base idle and wait-model states: waiting
 * loads the selected gacha's pickup character, and idle rotates pickups on a timer. lastGachaInfo_
 * records which gacha the loaded model belongs to and is shared by both states.
 */
using System;
using UnityEngine;

namespace Pages
{
	namespace Frame
	{
		namespace GachaTop.SubPages.GachaView.CategoryRoot
		{
            [AddComponentMenu("Pages/Frame/GachaTop/SubPages/GachaView/CategoryRoot/GachaPack")]
            public sealed class GachaPack : Base
			{
				#region プロパティ

				protected override UnityEngine.Rect StageVpRect { get { return stageVpRect_; } }
				[SerializeField]
				private UnityEngine.Rect stageVpRect_ = new UnityEngine.Rect();

				protected override float StageCamShift { get { return sCamShift_; } }
				private float sCamShift_;

				protected override UserData.Chara FirstChara
				{
					get
					{
						// Reading FirstChara also records the selection as loaded, so the states
						// see no pending change afterwards.
						lastGachaInfo_ = CurSelInfo;
						return lastGachaInfo_ != null ? lastGachaInfo_.getCurPickup()?.movieChara : null;
					}
				}

				private GachaManager.GachaInfo CurSelInfo
				{
					get
					{
						// Null when nothing is selected or the selected banner does not carry a
						// GachaInfo.
						return ((Menu.Holder.ElemInfoBannerOne)holder_.holder.SelInfo)?.info as GachaManager.GachaInfo;
					}
				}

				#endregion

				[Serializable]
				private class DetailView
				{
					public UI.UITextEx nameLbl;
					public UI.UITextEx descLbl;
				}

				[Serializable]
				private class Holder
				{
					public DetailView detailView;
					public Menu.Holder.ScrollHolder holder;
					public CanvasGroup holderCG;
					public Common.UI.TwoStateBtn openBtn;

					public RectTransform shiftRoot;
					public float openHL = 0.1f;
					public float openWidth = 100;
				}

				[SerializeField]
				private GachaFooter footer_;
				[SerializeField]
				private UI.UITextEx prizeCntLbl_;
				[SerializeField]
				private Holder holder_;
				[SerializeField]
				private RectTransform loadingMk_;

				private GachaManager.GachaInfo lastGachaInfo_;

				private bool holderVis_;

                public override void show(Main parent, TexClusterForImage.ManagerRoot texMngr, System.Action cb = null)
				{
					base.show(parent, texMngr);

					Gacha_GroupTableAccessor gTbl = Singleton<Gacha_GroupTableAccessor>.Instance;
					CatalogTableAccessor cTbl = Singleton<CatalogTableAccessor>.Instance;
					MessageTableAccessor msgTbl = Singleton<MessageTableAccessor>.Instance;

					holder_.holder.setup(texMngr, (Menu.Holder.ElemInfoBannerBase info, bool isSelChanged) =>
					{
						Sound.Player.playSE("button_positive");

						if (isSelChanged)
						{
							// Runs only on a real selection change: the tapped gacha becomes
							// current, older-marking is updated, labels are refreshed and cb runs.
							GachaMngr.setCurrent((GachaManager.EntryInfo)CurSelInfo);
							parent.checkAndSetGachaOlder();
							info.setOlder();
							refreshInfoView();
							if (cb != null)
							{ cb(); }
						}
					}, parent.GachaMngr);
					foreach (var gInfo in GachaMngr.GachaList)
					{
						if (gInfo.isFestaOnly)
						{ continue; }
						// Only gachas in the current gacha's group pack are listed, and the
						// current one is marked selected.
						if (GachaMngr.CurGacha.groupPackId != gInfo.groupPackId)
						{ continue; }
						holder_.holder.push(new Menu.Holder.ElemInfoBannerOne(gInfo) { isSelected = gInfo == GachaMngr.CurGacha });
					}
					holder_.holder.resetViewPos();
					refreshInfoView();

					// The list starts open or closed as the group pack table says; the toggle
					// writes holderVis_, which update animates.
					holderVis_ = Singleton<Gacha_Group_PackTableAccessor>.Instance.getMenuDefaultOpen(GachaMngr.CurGacha.groupPackId);
					holder_.openBtn.setup(holderVis_, (bool val) => holderVis_ = val);

					footer_.setup(this, texMngr, (GachaManager.CostType costType, bool isBulk) =>
					{
						// The tap is dropped with no selection and shows a toast when every prize
						// is owned. With no single-play ticket and the gem button enabled, it
						// opens the seasonal gem shop instead. Otherwise it marks both welcome
						// tutorial flags and plays.
						if (CurSelInfo == null)
						{ return; }

						UserStatus u = UserStatus.Instance;
						if (CurSelInfo.haveEverything)
						{
							Common.Toast.Root.show(Common.Toast.Mode.Normal, Configs.getMessageStr("P_GCH_MSG_TOP_CR_HAVE_EVERYTHING"));
							return;
						}

						if (u.itemList.getAmount(CurSelInfo.snglLI.tktId) == 0 && Singleton<Gacha_GroupTableAccessor>.Instance.getShowGemBtn(CurSelInfo.id))
						{
							Common.GemShopWin.Body.createForSeasonal(texMngr);
							return;
						}

						if (!u.tutorialData.isFinishedFlag("gacha_ssn_welcome2"))
						{
							u.tutorialData.finishFlag("gacha_ssn_welcome1");
							u.tutorialData.finishFlag("gacha_ssn_welcome2");
						}

						parent.onPlayNormal(costType, isBulk, getGachaPlayWarnMsg(costType));
					});
				}

				#region 更新

				public override void update(float dt)
				{
					base.update(dt);
					footer_.update(dt);

					var panelWMargin = holder_.openWidth;

					// Each value keeps a share tR of its current value and moves the rest toward
					// its target, since Lerp(target, current, tR) gives current at 1 and target at
					// 0.
					float tR = PMath.Statics.calcRateByHalfLife(holder_.openHL, dt);

					var sPos = holder_.shiftRoot.anchoredPosition;
					var mkPos = loadingMk_.anchoredPosition;
					if (holderVis_)
					{
						holder_.holderCG.blocksRaycasts = true;
						// When open, the camera shift target is half the panel width as a share of
						// the page width, e.g. 100 over 1000 gives 0.05; the list goes to x 0 and
						// the marker to -50. When closed, the list is pushed out by openWidth and
						// stops taking raycasts.
						sCamShift_ = Mathf.Lerp((panelWMargin / rectTransform.rect.width) / 2, sCamShift_, tR);
						sPos.x = Mathf.Lerp(0f, sPos.x, tR);
						mkPos.x = Mathf.Lerp(-panelWMargin / 2, mkPos.x, tR);
					}
					else
					{
						holder_.holderCG.blocksRaycasts = false;
						sCamShift_ = Mathf.Lerp(0, sCamShift_, tR);
						sPos.x = Mathf.Lerp(panelWMargin, sPos.x, tR);
						mkPos.x = Mathf.Lerp(0, mkPos.x, tR);
					}

					holder_.shiftRoot.anchoredPosition = sPos;
					loadingMk_.anchoredPosition = mkPos;
				}

				#endregion

				private void refreshInfoView()
				{
					var gTbl = Singleton<Gacha_GroupTableAccessor>.Instance;
					if (CurSelInfo == null)
					{
						holder_.detailView.nameLbl.text = null;
						holder_.detailView.descLbl.text = null;
						prizeCntLbl_.text = null;
						return;
					}
					holder_.detailView.nameLbl.text = Configs.getMessageStr(gTbl.getName(CurSelInfo.id));
					holder_.detailView.descLbl.text = Configs.getMessageStr(gTbl.getDesc(CurSelInfo.id));
					// The total is the key count of the selected gacha's prize table, which is
					// disposed after counting.
					using (var gPrizes = new Gacha3_PrizeTableAccessor(gTbl.getPrize(CurSelInfo.id)))
					{ prizeCntLbl_.text = string.Format(Configs.getMessageStr("P_GCH_MSG_TOP_CR_SSN_TOTAL"), gPrizes.HashKeys.Length); }
					// Footer buttons become non-interactable once every prize is owned.
					footer_.setIsIntaractable(!(CurSelInfo?.haveEverything == true));
				}

				private enum TradeStatus
				{
					Enable = 0,
					LackCost = 1,
					Invalid = 2,
				}

				#region ステートマシン

				protected override Base.StateMachine.StateIdle getStateIdle(Base.StateMachine.StateCheckGacha parent)
				{ return new SMStateIdle(parent); }

				protected override Base.StateMachine.StateWaitModel getStateWaitModel(Base.StateMachine.StateCheckGacha parent)
				{ return new SMStateWaitModel(parent); }

				private class SMStateIdle : Base.StateMachine.StateIdle
				{
					/// <summary>
					/// Seconds in idle before the next automatic pickup rotation.
					/// </summary>
					const float SWITCH_TLEN = 17.5f;

					/// <summary>
					/// Set while a rotation's model change is in flight, so the timer starts no
					/// second one.
					/// </summary>
					private bool isTimeRotation_;

					public SMStateIdle(Base.StateMachine.StateCheckGacha parent) : base(parent) { }
					private new GachaPack Tgt { get { return (GachaPack)base.Tgt; } }

					protected override void enter()
					{
						Tgt.monitorUI_.doorIsOpen = true;
						isTimeRotation_ = false;
					}

					protected override void tick()
					{
						// A selection that differs from the loaded gacha hands over to model
						// loading.
						if (Tgt.followCurEntry && Tgt.lastGachaInfo_ != Tgt.CurSelInfo)
						{
							transition(StateWaitModel);
							return;
						}

						if (!isTimeRotation_ && SWITCH_TLEN <= timeCnt_)
						{
							timeCnt_ = 0;
							GachaManager.GachaInfo gInfo = Tgt.GachaMngr.CurGacha;
							// With a single pickup the timer still resets but nothing rotates.
							if (gInfo.pickupList.Length == 1)
							{ return; }
							gInfo.pickupIdxMoveNext();
							isTimeRotation_ = true;
							Tgt.changeModel(gInfo.getCurPickup().movieChara, true, () =>
							{
								Tgt.monitorUI_.show(Tgt.GachaMngr);
								// Once the new pickup model is in place, the monitor is refreshed
								// and this state is entered again.
								transition(this);
							});
						}
					}
				}

				private class SMStateWaitModel : Base.StateMachine.StateWaitModel
				{
					private const float RELOAD_DELAY = 0.5f;
					public SMStateWaitModel(Base.StateMachine.StateCheckGacha parent) : base(parent) { }
					private new GachaPack Tgt { get { return (GachaPack)base.Tgt; } }

					protected override void enter()
					{
						Tgt.monitorUI_.doorIsOpen = false;
						// Clearing the loaded gacha makes the next check treat the selection as
						// new.
						Tgt.lastGachaInfo_ = null;
					}

					protected override void tick()
					{
						// Loads only after RELOAD_DELAY seconds in this state; loadChara records
						// the selection first, so it runs once per change.
						if (RELOAD_DELAY < timeCnt_ && Tgt.followCurEntry && Tgt.lastGachaInfo_ != Tgt.CurSelInfo)
						{
							loadChara();
							return;
						}

						// Goes idle once nothing is loading and a gacha was recorded; with no
						// selection it keeps waiting.
						if (!Tgt.IsLoadingNow && Tgt.lastGachaInfo_ != null)
						{
							transition(StateIdle);
							return;
						}
					}

					private void loadChara()
					{
						Tgt.lastGachaInfo_ = Tgt.CurSelInfo;
						if (Tgt.lastGachaInfo_ == null)
						{ return; }
						Tgt.changeModel(Tgt.lastGachaInfo_.getCurPickup().movieChara, false, () =>
						{
							Tgt.monitorUI_.show(Tgt.GachaMngr);
						});
					}
				}

				#endregion
			}
		}
	}  // Frame
}  // Pages
