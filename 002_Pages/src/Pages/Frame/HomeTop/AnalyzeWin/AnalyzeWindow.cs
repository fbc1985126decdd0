/*
 * Runs a window where the player places cube-category items from a sortable scroll list into a
 * fixed row of dealer slots, submits them to the server for analysis, and watches staggered reward
 * effects before a result window appears. It also handles selling every cube at once behind a
 * server-set cooldown, and shortening dealer wait times with gems or a battery ticket item. The
 * static create opens the window and then calls setup. setup fetches the current orders into a
 * static list and builds the dealers; its reset call wires every button and fills the list from
 * the user's item list. elemInfo_ holds one pending cube per dealer index and elemInfos_ holds
 * every list entry; Update refreshes the dealers, the sell cooldown and the full-charge button
 * each frame, and OnDestroy disposes the open subscriptions.
 */
using Common;
using Sub.UI.SimpleWindow;
using System;
using System.Collections.Generic;
using System.Linq;
using UI;
using UnityEngine;
using WebApi;
using WebApi.Decoder;
using WebApi.Decoder.Api.Analyze;
using UniRx;
using Timer;
using static WebApi.Decoder.Api.Frontier.EndStage;
using CatalogHolder = Common.CatalogHolder;
using GemShopWin = Common.GemShopWin;
using NumericText = UI.NumericText;

namespace Pages.Frame.HomeTop.AnalyzeWin
{
	[AddComponentMenu ("Pages/Frame/HomeTop/AnalyzeWin/AnalyzeWindow")]
	public sealed class AnalyzeWindow : SimpleWindow.BodyBase
	{
		/// <summary>
		/// Seconds to wait after a reward effect starts fading out before the next dealer's round
		/// begins, scaled by waitTimeScale_; for example 0.5 * 0.65 = 0.325 s.
		/// </summary>
		[SerializeField]
		private float REWARD_OUT = .5f;

		/// <summary>
		/// Dealer slots; a dealer's index here is also its index into elemInfo_, waitSec,
		/// WAIT_REWARD_FADE_OUT and the order list from the server.
		/// </summary>
		[SerializeField]
		private DealerInfo[] dealer_;

		[SerializeField]
		private UITextEx cubeLineDesc_;

		[SerializeField]
		private UIFlipButton cubeDetailBtn_;

		[SerializeField]
		private ScrollHolder.ScrollHolder itemHolder_;

		[SerializeField]
		private UIFlipButton sort_;

		[SerializeField]
		private UITextEx sortType_;

		[SerializeField]
		private UITextEx sortAscDsc_;

		[SerializeField]
		private GameObject noCube_;

		[SerializeField]
		private UITextEx amount_;

		[SerializeField]
		private GameObject warning_;

		[SerializeField]
		private UIFlipButton submit_;

		[SerializeField]
		private UIFlipButton close_;

		[SerializeField]
		private Effect.FadeBase fadeBasePrefab_;

		[SerializeField]
		private RectTransform fadeBaseTransform_;

		[SerializeField]
		private Effect.Reward rewardNormalPrefab_;

		[SerializeField]
		private Effect.Reward rewardRarePrefab_;

		/// <summary>
		/// Filled in reward order when a submit response arrives, so it needs at least as many
		/// entries as the response has rewards.
		/// </summary>
		[SerializeField]
		private Common.CatalogIcon.AutoHandler[] bufImage_;

		/// <summary>
		/// Delay, scaled by waitTimeScale_, between starting the dealers' analyze animations and
		/// the first reward effect.
		/// </summary>
		[SerializeField]
		private float rewardSec_ = 1f;

		[SerializeField]
		private UIFlipButton sellButton_;

		[SerializeField]
		private GameObject sellAllRelic_;

		[SerializeField]
		private Animator sellAnim_;

		[SerializeField]
		private NumericText.Root sellInfo_;

		[SerializeField]
		private GameObject sellAllCoolTime_;

		[SerializeField]
		private UITextEx sellAllReqTime_;

		[SerializeField]
		private UIFlipButton fullChargeBtn_;

		[SerializeField]
		private Animator sameTimeAnim_;

		[SerializeField]
		private NumericText.Root sameTimeBounus_;

		[SerializeField]
		private NumericText.Root batteryAmount_;

		/// <summary>
		/// Per-dealer reward display time in seconds, read by dealer index, so it must have at
		/// least dealer_.Length entries.
		/// </summary>
		[SerializeField]
		private float[] WAIT_REWARD_FADE_OUT;

		/// <summary>
		/// Multiplier applied to every delay in the submit sequence, so one value speeds up or
		/// slows down the whole presentation.
		/// </summary>
		[SerializeField]
		private float waitTimeScale_ = .65f;

		[SerializeField]
		private InputSystem.SystemButtonListener btnListener_;

		/// <summary>
		/// Loading effect shown while the initial order fetch is in flight; it is disposed in the
		/// response, or in OnDestroy if the window closes first.
		/// </summary>
		private LoadingEffect.Handle handle_;

		/// <summary>
		/// Rewards with catalog rarity below this use rewardNormalPrefab_; rarity 3 and above use
		/// rewardRarePrefab_.
		/// </summary>
		private const int RARE_HIGH = 3;

		/// <summary>
		/// Shared by every instance: setAnalyzeList fills it from the server response, resetDealer
		/// reads it, and OnDestroy clears it.
		/// </summary>
		private static List<DealerOrderModel> analyzeOrderList_g;

		private TexClusterForImage.ManagerRoot texManager_;

		/// <summary>
		/// The last tapped list element; it drives the detail button and the description line, and
		/// it may be an element that did not get a slot.
		/// </summary>
		private ScrollHolder.ElemInfo selectedElemInfo_;

		/// <summary>
		/// One entry per dealer index; a non-null entry is a cube chosen for that slot and not yet
		/// submitted.
		/// </summary>
		private List<ScrollHolder.ElemInfo> elemInfo_;

		/// <summary>
		/// Every cube entry currently pushed into itemHolder_, kept in the current sort order.
		/// </summary>
		private List<ScrollHolder.ElemInfo> elemInfos_;

		private bool isTutorial_ = false;

		/// <summary>
		/// Server time at which sell-all becomes usable again, compared against
		/// ServerClock.CurrentUTS; 0 means there is no cooldown.
		/// </summary>
		private long sellReady_;

		/// <summary>
		/// Last remaining-minute count shown for the sell cooldown; resetting it to 0 forces the
		/// label to refresh on the next frame.
		/// </summary>
		private int oldMin_;

		private uint batteryUid_;

		/// <summary>
		/// Battery count shown to the player, taken from the item list minus any just-earned battle
		/// rewards, and lowered locally after a ticket payment.
		/// </summary>
		private long batteryAmountCache_;

		private Common.SortFilterWin.SortList sortList_;

		private const string SORT_SAVE_NAME = "CubeList";

		/// <summary>
		/// Subscription of the current submit or force-ready request; OnDestroy disposes it if the
		/// window closes mid-sequence.
		/// </summary>
		private IDisposable apiHandle_;

		/// <summary>
		/// Subscription of the sell-all request and of the per-frame animation poll that follows
		/// it.
		/// </summary>
		private IDisposable rxHandle_;

		/// <summary>
		/// Opens a 700x952 window; once the body exists, setup runs with the same arguments. The
		/// first callback closes the window without animation, then reports the body to onClose.
		/// </summary>
		public static void create(TexClusterForImage.ManagerRoot texMngr, Action<AnalyzeWindow> onClose = null, bool isTutorial = false)
		{
			SimpleWindow.create (FramePageController.WindowRoot, "AnalyzeWindow", new Vector2 (700, 952),
				FadingObject.FadeInAnim.ZoomOut1, FadingObject.FadeOutAnim.ZoomOut1,
				(sw) => {
					Game.gcCollect();
					sw.close(false);
					if (onClose != null) {
						onClose ((AnalyzeWindow)sw.Body);
					}
				},
				false, false,
				(ret) => {
					((AnalyzeWindow)ret).setup (texMngr, onClose, isTutorial);
				});
		}

		private static void setAnalyzeList(List<DealerOrderModel> list)
		{
			analyzeOrderList_g = list;
		}

		//------------------------------------------------------
		//----------------------Setup---------------------------
		//------------------------------------------------------

		private void setup(TexClusterForImage.ManagerRoot texManager, Action<AnalyzeWindow> onClose, bool isTutorial)
		{
			// Stored before reset so the request callback below knows whether it may enable the
			// close button.
			isTutorial_ = isTutorial;

			// Stays disabled until the order fetch completes, and stays disabled in the tutorial,
			// so the window cannot be closed mid-fetch.
			close_.interactable = false;

			batteryUid_ = StrId.cnv("ticket_010_01");

			warning_.SetActive(false);

			amount_.text = string.Empty;

			reset(texManager, onClose);

			foreach (var i in bufImage_)
			{
				i.setup(texManager);
			}

			submit_.interactable = false;

			// Dealers stay disabled and flagged as first-time until the server orders arrive; the
			// response clears IsFirst before resetDealer configures them.
			foreach (DealerInfo d in dealer_)
			{
				d.forceDisable();
				d.IsFirst = true;
			}

			Common.TutorialMask.Root tutoM = Common.TutorialMask.Root.Instance;

			handle_ = Common.LoadingEffect.play(Common.LoadingEffect.Type.Connecting);

			// After the orders arrive, the Where lets the chain continue only in the tutorial,
			// which points an arrow first at the first list element and then at the submit button.
			// AddTo ties the subscription to this GameObject's lifetime.
			Caller.api_analyze_get_orders(null).SelectMany(res =>
			{
				UserStatus.Instance.analyzeSlots.refresh(res.Result.Orders);

				// Wraps each server order, in server order, so list index i feeds dealer i in
				// resetDealer.
				List<DealerOrderModel> analyzeOrderList = new List<DealerOrderModel>();
				for (var i = 0; i < res.Result.Orders.Count; i++)
				{
					DealerOrderModel analyzeOrder = new DealerOrderModel(res.Result.Orders[i]);
					analyzeOrderList.Add(analyzeOrder);
				}
				setAnalyzeList(analyzeOrderList);

				handle_.Dispose();
				handle_ = null;
				foreach (var i in dealer_)
				{
					i.IsFirst = false;
				}
				resetDealer(texManager);

				// When the response has no sell-ready time, sellReady_ keeps its current value,
				// which is 0 in a new window.
				if (res.Result.SellReadyAt.HasValue)
				{
					sellReady_ = res.Result.SellReadyAt.Value;
					oldMin_ = 0;
				}

				if (!isTutorial_) {//キャンセルが可能
					close_.interactable = true;
				}

				return Observable.ReturnUnit();
			}).Where(_ => isTutorial_).SelectMany(tutoM.blockWaitSt(0.5,
				() =>
				{
					// The arrow target is the child element component whose InfoId and UniId match
					// the holder's first element, so the list must hold at least one cube for the
					// tutorial step to find its target.
					return tutoM.showArrow(
						Enumerable.First<Common.CatalogHolder.Elem>(itemHolder_.GetComponentsInChildren<CatalogHolder.Elem>(), x => x.InfoId == itemHolder_.Elements.First().id && x.UniId == itemHolder_.Elements.First().UniId), "ANALYZE_ARW_20_2", true, Common.TutorialMask.Arrow.Mode.Block);
				})).SelectMany(tutoM.blockWaitSt(0.5,
				() =>
				{
					return tutoM.showArrow(submit_, "ANALYZE_ARW_20_3", true, Common.TutorialMask.Arrow.Mode.Block);
				})).Subscribe().AddTo(gameObject);
		}

		private void setSortLabel()
		{
			// Reads the saved sort setting fresh on every call, so the labels reflect whatever the
			// sort window last saved.
			Common.SortFilterWin.SaveData sortData = getSortSaveData();
			Common.SortFilterWin.SortChunk.Setting sortSetting = sortData.sortSetting;

			sortType_.text = Configs.getMessageStr(sortList_.getOrderLabel(sortSetting.currentOrder));
			sortAscDsc_.text = sortSetting.currentIsAsc
				? Configs.getMessageStr("SYSTEM_MSG_SORT_FLT_WIN_SORT_LABEL_ASC")
				: Configs.getMessageStr("SYSTEM_MSG_SORT_FLT_WIN_SORT_LABEL_DSC");
			
		}

		private void reset(TexClusterForImage.ManagerRoot texManager, Action<AnalyzeWindow> onClose = null)
		{
			// Kept for the result window and reward effects created later in onSubmit.
			texManager_ = texManager;

			sortList_ = new Common.SortFilterWin.SortList();

			// Created once with one null per dealer, so elemInfo_[i] always exists for every
			// dealer index.
			if (elemInfo_ == null)
			{
				elemInfo_ = new List<ScrollHolder.ElemInfo>(dealer_.Length);
				for (int i = 0; i < dealer_.Length; i++)
				{
					elemInfo_.Add(null);
				}
			}

			cubeDetailBtn_.onClick.AddListener (() => 
				{
					CubeInfoWindow.create(
							rectTransform,
							selectedElemInfo_.CatId,
							"ITEM_WINDOW_MSG_DETAIL_TITLE",
							CatalogTableAccessor.Category.Cube
					);
				}
			);

			// At this point no slot is filled, so the submit button ends up disabled.
			checkSubmit();

			itemHolder_.setup(texManager, infoo =>
			{
				ScrollHolder.ElemInfo info = (ScrollHolder.ElemInfo)infoo;

				onTapped(info);
			});
			resetItemHolder();
			releaseCubeMessage();
			if (selectedElemInfo_ == null)
			{
				cubeDetailBtn_.gameObject.SetActive(false);
			}

			setSortLabel();
			// The sort window's result is compared with the setting captured when the button was
			// pressed. If neither the order nor the direction changed, nothing is rebuilt;
			// otherwise the setting is saved, the list is re-sorted and re-pushed, and the labels
			// are updated.
			sort_.onClick.AddListener(() =>
			{
				Common.SortFilterWin.SaveData sortSaveData = getSortSaveData();

				Common.SortFilterWin.SortChunk.OrderBy oldOrder = sortSaveData.sortSetting.currentOrder;
				bool oldIsAsc = sortSaveData.sortSetting.currentIsAsc;

				Common.SortFilterWin.Body.create(
					this.rectTransform,
					texManager,
					filWin =>
					{
						Common.SortFilterWin.SortChunk.Setting resSetting = filWin.getCurrentSort();

						bool isChanged = oldOrder != resSetting.currentOrder || oldIsAsc != resSetting.currentIsAsc;
						if (!isChanged)
						{
							return;
						}
						sortSaveData.sortSetting = resSetting;

						sortSaveData.save();

						// The holder is emptied and scrolled to the top before re-pushing, so the
						// new order starts from a fresh view.
						this.itemHolder_.removeAll();
						this.itemHolder_.resetViewPos(0.0f);

						Func<CatalogHolder.ElemInfo, CatalogHolder.ElemInfo, bool, int> sortFunc =
							this.sortList_.getSortFunc(sortSaveData.sortSetting.currentOrder);
						this.elemInfos_.Sort((x, y) => sortFunc(x, y, sortSaveData.sortSetting.currentIsAsc));

						foreach (ScrollHolder.ElemInfo elem in this.elemInfos_.ToArray())
						{
							this.itemHolder_.push(elem);
						}

						this.setSortLabel();

					},
					null,
					null,
					sortSaveData.sortSetting);
			});

			// Shown when the list already holds at least the user's maximum cube count.
			warning_.SetActive(itemHolder_.ElemNum >= UserStatus.Instance.MaxTotalCubeAmount);
			submit_.onClick.AddListener(onSubmit);

			close_.onClick.AddListener(() => 
				{
					close(() => 
						{
							Game.gcCollect();
							if (onClose != null)
							{
								onClose(this);
							}
						}, true);
				}
			);

			sellAllRelic_.SetActive(false);

			// Force-disabled here; the sell-all flow lifts this when the player confirms and sets
			// it again once the sell animation finishes.
			btnListener_.setForceDisabled(true);
			// Sell-all flow: after the caution dialog is confirmed, gold and the list count are
			// recorded, the server sells everything, and the list and slots are cleared locally. A
			// per-frame poll then waits for the sell animation before showing a summary. For
			// example, with 20 cubes, gold 1000 before and 1500 after, the message gets 20 and
			// 500.
			sellButton_.onClick.AddListener(() => 
				{
					CautionSellWindow.Body.create(rectTransform,
						() =>
						{

							btnListener_.setForceDisabled(false);

							long before = UserStatus.Instance.resource.Gold;

							long after = before;

							// Counted before the list is cleared so the summary shows how many
							// were sold.
							int cubeNum = itemHolder_.ElemNum;

							LoadingEffect.Handle loadingHandle = LoadingEffect.play(Common.LoadingEffect.Type.Connecting);

							rxHandle_ = Caller.api_analyze_sell_all(null).SelectMany(res =>
								{
						
									loadingHandle.Dispose();
									loadingHandle = null;

									// アナライズ画面上のアイテムを全削除
									itemHolder_.removeAll();
									resetItemCount();
									// Every pending slot is cleared because the cubes it referred
									// to no longer exist.
									for (int k = 0; k < elemInfo_.Count; k++)
									{
										elemInfo_[k] = null;
									}

									selectedElemInfo_ = null;
									releaseCubeMessage();
									foreach (var i in dealer_)
									{
										i.releaseCube();
									}

									sort_.interactable = false;
									cubeDetailBtn_.gameObject.SetActive(false);

									UserStatus.Instance.updateUserParams(
										res.Result.Inventory,
										res.Result.Resource);

									// The response sets a new cooldown; oldMin_ = 0 makes Update
									// redraw the remaining time at once.
									sellReady_ = res.Result.SellReadyAt;
									oldMin_ = 0;

									after = UserStatus.Instance.resource.Gold;

									// Switched off and on so the relic object restarts its
									// animation even if it was still active from an earlier sale.
									sellAllRelic_.SetActive(false);
									sellAllRelic_.SetActive(true);
									//UIのリセットなど

									warning_.SetActive(false);
									sameTimeAnim_.SetBool(AnimNHash.Visible, false);

									// EveryUpdate emits once per frame, turning the subscriber
									// below into a poll that runs until rxHandle_ is disposed.
									return Observable.EveryUpdate();
								}).Subscribe(res =>
									{
									// normalizedTime reaches 1 when the current state on layer 0
									// has played through once; only then is the summary dialog
									// shown.
									if (sellAnim_.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
										{
											rxHandle_.Dispose();
											rxHandle_ = null;
											//Animation Finish
											sellAllRelic_.SetActive(false);

											submit_.interactable = false;
											btnListener_.setForceDisabled(true);

											Sub.UI.SimpleWindow.SimpleDialog.createOk(
											rectTransform,
											Configs.getMessageStr("P_RECYCLE_MSG_ANALYZE_BULK_RESULT_TITLE"),
											string.Format(Configs.getMessageStr("P_RECYCLE_MSG_ANALYZE_BULK_RESULT_MESSAGE"), cubeNum, after - before),
											__ => true,
											__ => true
										);	
										}
									});		
						}
						);
				}
			);

			// Opens the shortcut window for every dealer's remaining time at once; doForceReady
			// with a null dealer sends order_index -1.
			fullChargeBtn_.onClick.AddListener(() => 
				{
					TimeShortCutWindow.Body.create(
						dealer_.Select(x => x.Remain).ToArray(),
						batteryAmountCache_,
						(cost, isGem) => {
							Action act = () => {
								doForceReady(null, cost, isGem); 
							};
							timeShortCutCB(texManager, cost, isGem, act);
						});
				}
			);
		}

		/// <summary>
		/// Checks the chosen currency before running cb. With gems, a shortage offers the gem shop
		/// instead of paying; with tickets, the check uses the cached battery count rather than the
		/// raw item amount.
		/// </summary>
		void timeShortCutCB(TexClusterForImage.ManagerRoot texManager, int cost, bool isGem, Action cb)
		{
			if (isGem)
			{
				if (UserStatus.Instance.resource.Gem < cost)
				{
					Sub.UI.SimpleWindow.SimpleDialog.createYesNo(
						FramePageController.WindowRoot,
						Configs.getMessageStr("P_RECYCLE_MSG_ANALYZE_SHORT_CARAT_LBL"),
							Configs.getMessageStr("P_RECYCLE_MSG_ANALYZE_SHORT_CARAT"),
						__ => 
						{
							GemShopWin.Body.create(texManager);
							return true;
						},
						__ => true
					);
				}
				else
				{
					cb();
				}
			}
			else
			{
				if (batteryAmountCache_ >= cost)
				{
					cb();
				}
				else
				{
					Diagnostics.Error.warn("チケット足りない", null);
					Sub.UI.SimpleWindow.SimpleDialog.createOk(
						FramePageController.WindowRoot,
						string.Empty,
						string.Empty,
						__ => true,
						__ => true
					);
				}
			}
		}

		/// <summary>
		/// Toggles a list element. If it already sits in a slot, that slot is released; otherwise
		/// it goes into the first dealer that is empty and has no pending cube. If every slot is
		/// taken, it is only selected with outSelect. The change in the pending count then drives
		/// the same-time bonus display.
		/// </summary>
		private void onTapped(Pages.Frame.HomeTop.AnalyzeWin.ScrollHolder.ElemInfo info)
		{
			Sound.Player.playSE("button_positive");

			// Counted before the change, so the code below can tell whether the pending count rose
			// or fell.
			int oldCount = elemInfo_.Where(x => x != null).Count();

			if (elemInfo_.Contains(info))
			{
				// Found by reference, because Contains above matched the same instance.
				int invalidIndex = elemInfo_.FindIndex(x => x == info);
				dealer_[invalidIndex].releaseCube();
				elemInfo_[invalidIndex] = null;
				info.isSelected = false;
				// The null-conditional gives null when nothing is selected, so the previous
				// selection is cleared only when it exists and its Num is -1.
				if(selectedElemInfo_?.Num == -1)
				{
					selectedElemInfo_.isSelected = false;
				}
				selectedElemInfo_ = null;
				cubeDetailBtn_.gameObject.SetActive(false);
			}
			else
			{
				int emptyIndex = -1;
				for (int i = 0; i < dealer_.Length; i++)
				{
					if (dealer_[i].isEmpty() && elemInfo_[i] == null)
					{
						emptyIndex = i;
						break;
					}
				}

				// emptyIndex stays -1 when no slot is free, which sends the element to outSelect.
				if (0 <= emptyIndex && emptyIndex < dealer_.Length)
				{
					elemInfo_[emptyIndex] = info;
					dealer_[emptyIndex].setCube(info.CatId);
					info.numSelect(emptyIndex);
					if(selectedElemInfo_?.Num == -1)
					{
						selectedElemInfo_.isSelected = false;
					}
				} 
				else
				{
					info.outSelect();
					if(selectedElemInfo_?.Num == -1)
					{
						selectedElemInfo_.isSelected = false;
					}
				}
				info.isSelected = true;
				selectedElemInfo_ = info;
				cubeDetailBtn_.gameObject.SetActive(true);
			}

			int newCount = elemInfo_.Where(x => x != null).Count();

			// The bonus display turns visible when the count rises to 2 and hidden when it falls
			// to 1; for example 1→2 shows it, 2→1 hides it, and 3→2 leaves it as it was.
			if(oldCount < newCount)
			{
				if (newCount == 2)
				{
					sameTimeAnim_.SetBool(AnimNHash.Visible, true);
				}
			}
			else if(newCount == 1)
			{
				sameTimeAnim_.SetBool(AnimNHash.Visible, false);
			}

			if(oldCount != newCount)
			{
				if (newCount >= 2)
				{
					// The Change animation replays for counts of 2 or more, except on 1→2, where
					// the display has just been made visible.
					if (oldCount != 1)
					{
						sameTimeAnim_.Play("Change", 0, 0);
					}
					var table = DefinesTableAccessor.InstanceOrNull;
					// The bonus table is indexed by count minus one; for example 3 pending cubes
					// read analyzeBulkBonus[2].
					sameTimeBounus_.setValue(table.analyzeBulkBonus[newCount - 1]);
				}
			}

			refreshCubeIcon();
			checkSubmit();
		}

		/// <summary>
		/// Configures as many dealers as there are both dealers and orders. Each dealer gets a
		/// click that releases its pending cube unless it is waiting, and a time-shortcut button
		/// that acts only while it is waiting.
		/// </summary>
		private void resetDealer(TexClusterForImage.ManagerRoot texManager)
		{
			for (int i = 0; i < dealer_.Length && i < analyzeOrderList_g.Count; i++)
			{
				dealer_[i].setup(i, analyzeOrderList_g[i], texManager);

				DealerInfo info = dealer_[i];
				// Captures the per-iteration local info rather than i, so each listener acts on
				// its own dealer.
				info.Btn.onClick.AddListener(() =>
				{
					if (info.Status == DealerOrderModel.DealerState.Waiting)
					{
					}
					else
					{
						Sound.Player.playSE("button_negative");
						// The clicked dealer's index is found by reference, so elemInfo_ can be
						// cleared at the same index.
						for (int c = 0; c < dealer_.Length; c++)
						{
							if (dealer_[c] == info)
							{
								dealer_[c].releaseCube();
								// A slot that is not waiting may have no pending cube in
								// elemInfo_.
								if (elemInfo_[c] != null)
								{
									elemInfo_[c].isSelected = false;
								}
								elemInfo_[c] = null;
								// With nothing selected, ?.Num is null, which is not -1, so the
								// branch still runs and only reassigns null; a selection whose Num
								// is -1 is kept.
								if (selectedElemInfo_?.Num != -1)
								{
									selectedElemInfo_ = null;
									cubeDetailBtn_.gameObject.SetActive(false);
								}
								break;
							}
						}

						refreshCubeIcon();
						checkSubmit();
						// A count of 0 leaves the bonus display unchanged; 1 hides it; 2 or more
						// replays Change and shows analyzeBulkBonus[count - 1].
						int count = elemInfo_.Where(x => x != null).Count();
						if (count == 1)
						{
							sameTimeAnim_.SetBool(AnimNHash.Visible, false);
						}
						else if (count >= 2)
						{
							sameTimeAnim_.Play("Change", 0, 0);
							var table = DefinesTableAccessor.InstanceOrNull;
							sameTimeBounus_.setValue(table.analyzeBulkBonus[count - 1]);
						}
					}
				});


				info.TimeShortBtn.onClick.AddListener(() =>
				{
					if (info.Status == DealerOrderModel.DealerState.Waiting)
					{
						Sound.Player.playSE("button_positive");
						TimeShortCutWindow.Body.create(
							info.Remain,
							batteryAmountCache_,
							(cost, isGem) => {
								Action act = () => {
									doForceReady(info, cost, isGem); 
								};
								timeShortCutCB(texManager, cost, isGem, act);
							});
					}
				});
			}
		}

		/// <summary>
		/// Applies the server's inventory, resources and orders. The battery cache is lowered only
		/// for ticket payments, because gems come back in the resource data; for example a cache of
		/// 5 and a cost of 2 leave 3.
		/// </summary>
		private void updateUserParams(ForceReady res, int cost, bool isGem)
		{
			UserStatus.Instance.updateUserParams(
				res.Result.Inventory,
				res.Result.Resource);
			UserStatus.Instance.analyzeSlots.refresh(res.Result.Orders);

			if (!isGem)
			{
				batteryAmountCache_ -= cost;
				batteryAmount_.setValue(batteryAmountCache_);
			}
		}

		/// <summary>
		/// Both dialog buttons run cb, so the dealer reset always follows the message however the
		/// dialog is dismissed.
		/// </summary>
		private void forceReadyEndMessage(long cost, bool isGem, Action cb)
		{
			Sub.UI.SimpleWindow.SimpleDialog.createOk(
				rectTransform,
				string.Empty,
				string.Format(
					Configs.getMessageStr(
						isGem ?
						"P_RECYCLE_MSG_ANALYZE_TIME_SHORTCUT_DONE" : "P_RECYCLE_MSG_ANALYZE_TIME_SHORTCUT_TICKET_DONE"),
					cost),
				_ =>
				{
					cb();
					return true;
				},
				_ =>
				{
					cb();
					return true;
				}
			);
		}

		/// <summary>
		/// Sends the force-ready request, updates user data, and after the confirmation message
		/// resets the dealers. A null dealer means every dealer: all waiting dealers reset
		/// themselves. Otherwise the single dealer is reset with each returned order in turn and
		/// its charge state is ended.
		/// </summary>
		private void doForceReady(DealerInfo dealer, int cost, bool isGem)
		{
			LoadingEffect.Handle loadingHandle = LoadingEffect.play(Common.LoadingEffect.Type.Connecting);

			apiHandle_ = forceReady(dealer, isGem).Subscribe(res =>
							{
								updateUserParams(res, cost, isGem);		
				apiHandle_ = null;
				loadingHandle.Dispose();
				forceReadyEndMessage(cost, isGem, () =>
				{
					if (dealer == null)
					{
						foreach (var i in dealer_)
						{
							if (i.Status == DealerOrderModel.DealerState.Waiting)
							{
								i.reset();
							}
						}
					}
					else
					{
						foreach (var i in res.Result.Orders)
						{
							dealer.reset(i);
						}
						dealer.endCharge();
					}
				});
			});
		}

		/// <summary>
		/// Builds a new save-data object on each call under the "CubeList" key, so any caller that
		/// changes it must call save for the change to persist.
		/// </summary>
		private Common.SortFilterWin.SaveData getSortSaveData()
		{
			return new Common.SortFilterWin.SaveData(
				AnalyzeWindow.SORT_SAVE_NAME,
				null,
				sortList_.createSortSetting("SORT_CUBELIST")
			);
		}

		/// <summary>
		/// Rebuilds the list from the user's item list with one entry per unit of each cube. The
		/// unit's index is used as Num; for example 3 of one cube give (id,0), (id,1) and (id,2).
		/// The list is then sorted and pushed into the holder.
		/// </summary>
		private void resetItemHolder()
		{
			// リストを作成.
			if (this.elemInfos_ == null)
			{
				this.elemInfos_ = new List<ScrollHolder.ElemInfo>();
			}
			else
			{
				this.elemInfos_.Clear();
			}
			itemHolder_.removeAll();
			itemHolder_.resetViewPos(0.0f);

			// ソート可能にしたので.
			Common.SortFilterWin.SaveData sortData = getSortSaveData();
			CatalogTableAccessor cTbl = CatalogTableAccessor.InstanceOrNull;
			Func<CatalogHolder.ElemInfo, CatalogHolder.ElemInfo, bool, int> sortFunc =
				this.sortList_.getSortFunc(sortData.sortSetting.currentOrder);
			bool sortIsAsc = sortData.sortSetting.currentIsAsc;

			//表示リストを作る、サーバから送られてきたキューブリストをそのまま処理
			UserData.Items items = UserStatus.Instance.itemList;
			foreach (UserData.ItemsBase.Elem elem in items)
			{
				// Every item is looked up in the catalog, so an item id missing from the catalog
				// table would stop the rebuild here.
				if (cTbl.get(elem.id).category == CatalogTableAccessor.Category.Cube)
				{
					for (int i = 0; i < elem.amount; i++)
					{
						elemInfos_.Add(new ScrollHolder.ElemInfo(elem.id, i));
					}
				}
			}

			// battery
			batteryAmountCache_ = UserStatus.Instance.itemList.getAmount(batteryUid_);
			batteryAmount_.setValue(batteryAmountCache_);

			// When a stage-result reward page is present under the same root, the window is shown
			// over a battle result, and amounts just earned are removed from the display.
			var SceneRoot = rectTransform.root.GetComponentInChildren<Pages.Frame.StageResult.SubPages.Reward.Main>();
			if (SceneRoot != null)
			{
				// 戦闘報酬で得た分は表示から差し引く
				Action<IList<CommonRewardType>> deductRewards = rewards =>
				{
					if (rewards == null)
					{
						return;
					}
					foreach (CommonRewardType reward in rewards)
					{
						uint cid = StrId.cnv(reward.CatalogId);
						if (cid == batteryUid_)
						{
							batteryAmountCache_ -= reward.Amount;
							batteryAmount_.setValue(batteryAmountCache_);
						}
						else if (cTbl.get(cid).category == CatalogTableAccessor.Category.Cube)
						{
							for (int s = 0; s < reward.Amount; s++)
							{
								// Removes the first matching entry once per unit of reward; for
								// example a reward of 2 of cube X removes two X entries, and extra
								// passes do nothing once none are left.
								int index = elemInfos_.FindIndex(x => x.CatId == cid);
								if (index >= 0)
								{
									elemInfos_.RemoveAt(index);
								}
							}
						}
					}
				};

				// Each reward list is passed through null-conditionals, so missing battle or
				// frontier results just skip that list.
				var endBattle = UserStatus.Instance.btlResult.endBattle;
				deductRewards(endBattle?.clearRewardList);
				ResultType.DetailType detail = endBattle?.apiResultFro?.Detail;
				deductRewards(detail?.MapClearRewards);
				deductRewards(detail?.MapCompleteRewards);
				deductRewards(detail?.ClearRewards);

				// Sell-all is hidden in this mode, and the close button is centered horizontally
				// at x = 0 while keeping its height.
				sellButton_.gameObject.SetActive(false);

				close_.transform.localPosition = new Vector3(0, close_.transform.localPosition.y);
			}
			else
			{
				sellButton_.gameObject.SetActive(true);
			}

			// ソートして.
			elemInfos_.Sort((x, y) => sortFunc(x, y, sortIsAsc));
			// 画面に流し込む.
			foreach (ScrollHolder.ElemInfo elem in this.elemInfos_.ToArray())
			{
				this.itemHolder_.push(elem);
			}
			resetItemCount();

			// Sorting needs at least one entry, so the button is disabled for an empty list.
			sort_.interactable = itemHolder_.ElemNum != 0;
		}

		//現在のキューブ個数をアップデート
		private void resetItemCount()
		{
			// Formats the count, the maximum and a color; at or above the maximum the color
			// switches, for example 30 of 30 uses "#e24856".
			var m = UserStatus.Instance.MaxTotalCubeAmount;
			amount_.text = string.Format(
									Configs.getMessageStr("P_RECYCLE_MSG_ANALYZE_CUBE_AMOUNT"),
									itemHolder_.ElemNum,
									m,
									itemHolder_.ElemNum < m ? "#ffFFff" : "#e24856");

			noCube_.SetActive(itemHolder_.ElemNum == 0);
		}

		private void releaseCubeMessage()
		{
			cubeLineDesc_.text = string.Empty;
		}

		/// <summary>
		/// Picks the description line for a cube. A cube with no switch-table entry uses its
		/// default line. Otherwise the switch line is used once the switch time has passed in
		/// server JP time; for example with the switch at 12:00 and the time now 12:05, diff is -5
		/// minutes and the switch line is shown.
		/// </summary>
		private void setCube(uint uid)
		{
			Analyze_CubeTableAccessor cubeTbl = Analyze_CubeTableAccessor.Instance;
			Analyze_Switch_TimeTableAccessor switchTbl = Analyze_Switch_TimeTableAccessor.Instance;
			//Default Message
			if (!switchTbl.containsKeyHash(uid))
			{
				cubeLineDesc_.text = Configs.getMessageStr(cubeTbl.getLineDesc(uid));
				return;
			}

			//Target change in the defined time
			DateTimeOffset switchTime = Statics.getJPTimeFromTableStr(switchTbl.getSwitchDateTime(uid));
			TimeSpan diff = switchTime.Subtract(ServerClock.CurrentJP);
			if (diff.TotalMilliseconds < 0)
			{
				cubeLineDesc_.text = Configs.getMessageStr(switchTbl.getLineDesc(uid));
			}
			else
			{
				cubeLineDesc_.text = Configs.getMessageStr(cubeTbl.getLineDesc(uid));
			}
		}

		private void refreshCubeIcon()
		{
			if (selectedElemInfo_ == null)
			{
				releaseCubeMessage();
			}
			else
			{
				setCube(selectedElemInfo_.id);
			}
		}

		/// <summary>
		/// Submit is enabled exactly when at least one slot holds a pending cube.
		/// </summary>
		private void checkSubmit()
		{
			submit_.interactable = elemInfo_.Any(x => x != null);
		}

		/// <summary>
		/// Rejects the submit when no dealer is empty. Otherwise it sends every pending cube in one
		/// request and applies the response. It then plays a timed sequence: analyze animations,
		/// then four rounds of reward effect, hold and fade, one round per dealer index. After that
		/// the effects are destroyed, the list is rebuilt and the result window appears; in the
		/// tutorial a hint follows.
		/// </summary>
		private void onSubmit()
		{
			int dealerIndex = searchDealer();
			if (dealerIndex < 0)
			{
				Sub.UI.SimpleWindow.SimpleDialog.createOk(
					rectTransform,
					string.Empty,
					Configs.getMessageStr("P_RECYCLE_MSG_ANALYZE_ORDER_FULL"),
					_ => true
				);
				return;
			}

			// Filled from the response and read later by analyzeEnd; both lists are cleared after
			// the result window is created.
			List<CommonRewardType> appendList = new List<CommonRewardType>();
			CommonInventoryType inventory = null;
			List<CommonAnalyzeOrderType> orderList = new List<CommonAnalyzeOrderType>();

			LoadingEffect.Handle loadingHandle = LoadingEffect.play(Common.LoadingEffect.Type.Connecting);

			Action halfAlphaCube = () =>
			{
				for (int j = 0; j < dealer_.Length; j++)
				{
					dealer_[j].halfAlphaCube();
				}
			};
			
			// Applies the response only when CoreJson is present; otherwise nothing is recorded
			// and analyzeEnd shows no rewards.
			Action<RequestOrder> recieveItem = res =>
			{
				if (res.CoreJson != null)
				{
					orderList.AddRange(res.Result.Orders);
					requestOrderResult(res.Result.After.Items);
					receiveItems(res.Result.Inventory, res.Result.After.Resource);
					appendList.AddRange(res.Result.Rewards);
					inventory = res.Result.Inventory;
				}
			};

			// Rebuilds the list from the updated item list and drops entries whose id and Num
			// match a submitted slot. It then resets the dealers named by each returned order's
			// OrderIndex, clears every slot and the selection, and opens the result window, which
			// receives cb.
			Action<Action> analyzeEnd = cb =>
			{
				resetItemHolder();

				for (int i = 0; i < elemInfo_.Count; i++)
				{
					if (elemInfo_[i] == null)
					{
						continue;
					}

					for (int j = 0; j < elemInfos_.Count; j++)
					{
						if (elemInfo_[i].id == elemInfos_[j].id && elemInfo_[i].Num == elemInfos_[j].Num)
						{
							elemInfos_.RemoveAt(j);
						}
					}
				}

				orderList.ForEach(x =>
				{
					dealer_[x.OrderIndex].reset(x);
				});

				for (int k = 0; k < dealer_.Length; k++)
				{
					elemInfo_[k] = null;
				}

				resetItemCount();

				if (selectedElemInfo_ != null)
				{
					selectedElemInfo_.isSelected = false;
				}
				selectedElemInfo_ = null;
				cubeDetailBtn_.gameObject.SetActive(false);
				releaseCubeMessage();
				checkSubmit();

				itemHolder_.refreshParam();
				warning_.SetActive(itemHolder_.ElemNum >= UserStatus.Instance.MaxTotalCubeAmount);

				sort_.interactable = itemHolder_.ElemNum != 0;

				ResultWindow.MultiBody.create(
					texManager_,
					this.rectTransform,
					appendList.ToArray(),
					cb
				);

				appendList.Clear();
				orderList.Clear();
			};

			Common.TutorialMask.Root tutoM = Common.TutorialMask.Root.Instance;

			Effect.FadeBase fadeBase = null;
			// Four entries, matching the four fixed reward rounds below.
			Effect.Reward[] reward = new Effect.Reward[4];
			IList<CommonRewardType> rewards = null;
			int rewardIndex = 0;
			// waitSec[i] > 0.01 marks dealer i as having had a cube; it is set in the first
			// response step.
			float[] waitSec = new float[dealer_.Length];

			float waitTimeScale = waitTimeScale_;
			// Spawns a reward effect only for dealers that had a cube, consuming rewards in order
			// through rewardIndex. For example, with cubes on dealers 0 and 2, round 0 shows
			// rewards[0], round 2 shows rewards[1], and rounds 1 and 3 create nothing.
			Action<int> createRewardFx = (i) =>
				{
					if (waitSec[i] > 0.01f)
					{
						CatalogTableAccessor cTbl = CatalogTableAccessor.InstanceOrNull;
						reward[i] = UnityEngine.Object.Instantiate<Effect.Reward>(
							cTbl.get(StrId.cnv(rewards[rewardIndex].CatalogId)).rarity < RARE_HIGH ?
							rewardNormalPrefab_ : rewardRarePrefab_,
							rectTransform);
						reward[i].setup(texManager_);
						reward[i].load(StrId.cnv(rewards[rewardIndex].CatalogId), rewards[rewardIndex].Amount);
						rewardIndex++;
					}
				};

			// Holds the sequence for the dealer's display time, or passes it on with a zero delay
			// when the dealer had no cube.
			Func<RequestOrder, int, IObservable<RequestOrder>> waitRewardIn = (a, i) =>
				{
					if (waitSec[i] > 0.01f)
					{
						return Observable.Delay(
										Observable.Return<RequestOrder>(a),
										TimeSpan.FromSeconds(waitSec[i])
										);
					}
					else
					{
						return Observable.Delay(
										Observable.Return<RequestOrder>(a),
										TimeSpan.FromSeconds(0d)
										);
					}
				};
			// Fades out the round's effect when one was created and waits REWARD_OUT scaled before
			// the next round; with no effect the round passes with zero delay.
			Func<RequestOrder, int, IObservable<RequestOrder>> waitRewardOut = (a, i) =>
				{
					if (reward[i] == null)
					{
						return Observable.Delay(
										Observable.Return<RequestOrder>(a),
										TimeSpan.FromSeconds(0d));
					}
					else
					{
						reward[i].fadeOut();
						return Observable.Delay(
										Observable.Return<RequestOrder>(a),
										TimeSpan.FromSeconds(REWARD_OUT * waitTimeScale)
						);
					}
				};

			// Counted before the request; used for the charge icons and for hiding the bonus
			// display afterwards.
			int analyzeAmount = elemInfo_.Where(x => x != null).Count();

			this.apiHandle_ = requestOrder(dealer_).SelectMany(res =>
				{
					for (int i = 0; i < res.Result.Rewards.Count; i++)
					{
						// Reward i is loaded into buffer image i, one per reward in the response.
						bufImage_[i].load(StrId.cnv(res.Result.Rewards[i].CatalogId));
					}
					UserStatus.Instance.analyzeSlots.refresh(res.Result.Orders);

					loadingHandle.Dispose();

					recieveItem(res);

					Sound.Player.playSE("relic_auth_opening");

					fadeBase = UnityEngine.Object.Instantiate<Effect.FadeBase>(
									fadeBasePrefab_,
									fadeBaseTransform_
								);
					for (int i = 0; i < dealer_.Length; i++)
					{
						int j=i;
						if (dealer_[j].CubeUid != 0)
						{
							// A dealer holding a cube gets its scaled display time, for example 2
							// s * 0.65 = 1.3 s; a dealer without one gets 0, which makes every
							// later round for it a no-op.
							waitSec[j] = WAIT_REWARD_FADE_OUT[j] * waitTimeScale;
						}
						else
						{
							waitSec[j] = 0.0f;
						}
					}
					halfAlphaCube();
					rewards = res.Result.Rewards;
					rewardIndex = 0;

					return Observable.Return<RequestOrder>(res);

				}).SelectMany(a =>
				{//ぽこぽこ生まれるエフェクト
					// index counts only active dealers, so startAnalyze receives 0, 1, 2 and so on
					// even when the slots used are not adjacent.
					int index = 0;
					for (int i = 0; i < dealer_.Length; i++)
					{
						if (waitSec[i] > 0.01f)
						{
							dealer_[i].chargeIconOn(analyzeAmount);
							dealer_[i].startAnalyze(index++);
						}
					}

					// Waits rewardSec_ scaled, for example 1 * 0.65 = 0.65 s, before the charge
					// icons are turned off and the rewards begin.
					return Observable.Delay(
						Observable.Return<RequestOrder>(a),
						TimeSpan.FromSeconds(rewardSec_ * waitTimeScale)
					);

				}).SelectMany(_ =>
				{//報酬in

					for (int j = 0; j < dealer_.Length; j++)
					{
						dealer_[j].chargeIconOff();
					}
					return Observable.Return<RequestOrder>(_);
				}).SelectMany(_ =>
				{
					createRewardFx(0);
					return Observable.Return<RequestOrder>(_);
				}).SelectMany(a =>
				{
					return waitRewardIn(a, 0);
				}).SelectMany(a =>
				{//報酬out
					return waitRewardOut(a, 0);
				}).SelectMany(_ =>
				{
					createRewardFx(1);
					return Observable.Return<RequestOrder>(_);
				}).SelectMany(a =>
				{
					return waitRewardIn(a, 1);
				}).SelectMany(a =>
				{//報酬out
					return waitRewardOut(a, 1);
				}).SelectMany(_ =>
				{
					createRewardFx(2);
					return Observable.Return<RequestOrder>(_);
				}).SelectMany(a =>
				{
					return waitRewardIn(a, 2);
				}).SelectMany(a =>
				{//報酬out
					return waitRewardOut(a, 2);
				}).SelectMany(_ =>
				{
					createRewardFx(3);
					return Observable.Return<RequestOrder>(_);
				}).SelectMany(a =>
				{
					return waitRewardIn(a, 3);
				}).SelectMany(a =>
				{//報酬out
					return waitRewardOut(a, 3);
				}).Delay(TimeSpan.FromSeconds(0.2 * waitTimeScale)).Do(_ =>
				{


					// Runs after a further 0.2 s scaled delay past the last round; the effects and
					// the fade base are destroyed, and the shared locals are nulled.
					for (int i = 0; i < reward.Length; i++)
					{
						if (reward[i] != null)
						{
							UnityEngine.Object.Destroy(reward[i]);
							reward[i] = null;
						}
					}
					reward = null;
					UnityEngine.Object.Destroy(fadeBase.gameObject);
					fadeBase = null;

					waitSec = null;

				}).SelectMany(_ =>
				{
					apiHandle_ = null;

					// The bonus display is shown only for two or more pending cubes, so it is
					// hidden only in that case.
					if (analyzeAmount >= 2)
					{
						sameTimeAnim_.SetBool(AnimNHash.Visible, false);
					}

					// In the tutorial, close stays disabled through the result window and is
					// enabled again after the tutorial step below.
					if (isTutorial_)
					{
						close_.interactable = false;
					}

					return RxEx.makeFromCB(cb => analyzeEnd(cb));
				}).Where(_ => isTutorial_).Do(_ =>
				{
					// Reached only in the tutorial; the tutorial ends here and the final hint is
					// shown.
					isTutorial_ = false;
					close_.interactable = true;
				}).SelectMany(tutoM.blockWaitSt(0d,
					() =>
					{
						return tutoM.showHitokoe_OLD("cbase_006_01",
							new string[]{"ANALYZE_KOE_30_1", "ANALYZE_KOE_30_2"});
					})).Subscribe().AddTo(gameObject);
		}

		/// <summary>
		/// order_index -1 stands for every dealer when no single dealer is given; cost_case tells
		/// the server whether gems or tickets pay.
		/// </summary>
		private IObservable<ForceReady> forceReady(DealerInfo info, bool isGem = true)
		{
			Dictionary<string, object> request = new Dictionary<string, object>();

			request["order_index"] = info != null ? info.Index : -1;
			request["cost_case"] = !isGem ? "ticket" : "gem";

			return Caller.api_analyze_force_ready(request);
		}

		/// <summary>
		/// Builds one order per dealer holding a cube and drops the rest. For example, with cubes
		/// on dealers 0 and 2 of three, "orders" has two entries, carrying those dealers' Index
		/// values and the catalog keys found from their hashed cube ids.
		/// </summary>
		private IObservable<RequestOrder> requestOrder(DealerInfo[] infoArray)
		{
			Dictionary<string, object>[] dicArray = new Dictionary<string, object>[infoArray.Length];
			CatalogTableAccessor cTbl = CatalogTableAccessor.Instance;
			for (int i = 0; i < infoArray.Length; i++)
			{
				DealerInfo info = infoArray[i];
				if (info.CubeUid != 0)
				{
					dicArray[i] = new Dictionary<string, object>();
					dicArray[i]["order_index"] = info.Index;
					dicArray[i]["catalog_id"] = cTbl.getKeyFromHash(info.CubeUid);
				}
				else
				{
					dicArray[i] = null;
				}
			}

			Dictionary<string, object> request = new Dictionary<string, object>();
			request.Add("orders", dicArray.Where(x => x != null).ToArray());

			return Caller.api_analyze_request_order(request);
		}

		/// <summary>
		/// Sets absolute item amounts from the server's after-state rather than adding deltas.
		/// </summary>
		private void requestOrderResult(IList<CommonItemType> items)
		{
			int itemsLength = items.Count;
			for (int i = 0; i < itemsLength; i++)
			{
				UserStatus.Instance.itemList.setAmount(StrId.cnv(items[i].ItemId), items[i].Amount);
			}
		}

		private void receiveItems(CommonInventoryType inventory, CommonResourceType rsc)
		{
			UserStatus.Instance.updateUserParams(
				inventory,
				rsc);
		}

		/// <summary>
		/// Returns the index of the first empty dealer, or -1 when every dealer is occupied.
		/// </summary>
		private int searchDealer()
		{
			for (int i = 0; i < dealer_.Length; i++)
			{
				if (dealer_[i].isEmpty())
				{
					return i;
				}
			}

			return -1;
		}

		void Update()
		{
			// Unity's overloaded bool check is false for a destroyed object, so this skips a frame
			// after destruction.
			if (!this ||
				!this.gameObject)
			{
				return;
			}

			for (int i = 0; i < dealer_.Length; i++)
			{
				dealer_[i].update();
			}

			long nowUts = 0;

			// The clock is read only when a cooldown is set; with sellReady_ 0, nowUts stays 0 and
			// is not used.
			bool isUseable = sellReady_ == 0 ||
				(sellReady_ <= (nowUts = ServerClock.CurrentUTS));
			// Sell-all needs cubes in the list, a finished cooldown, and no pending slot.
			sellButton_.interactable = itemHolder_.ElemNum > 0 && isUseable && elemInfo_.TrueForAll(x => x == null);
			if (isUseable)
			{
				sellAllCoolTime_.SetActive(false);
			}
			else
			{
				sellAllCoolTime_.SetActive(true);
				var cur = Statics.uts2UtcTime(sellReady_);
				var diff = cur.Subtract(Statics.uts2UtcTime(nowUts));


				// Redraws the label only on the first frame or when the rounded-up minute count
				// has dropped by at least one. For example, 90.5 minutes left shows ceil(1.51) = 2
				// hours, while 45.2 minutes left shows 46 minutes.
				if (oldMin_ == 0 || oldMin_ - Mathf.CeilToInt((float)diff.TotalMinutes) >= 1)
				{
					if (diff.TotalHours >= 1)
					{
						sellInfo_.setValue(Mathf.CeilToInt((float)diff.TotalHours));
						sellAllReqTime_.text = Configs.getMessageStr("P_RECYCLE_MSG_ANALYZE_SALE_TIME_HOUR");
					}
					else
					{
						sellInfo_.setValue(Mathf.CeilToInt((float)diff.TotalMinutes));
						sellAllReqTime_.text = Configs.getMessageStr("P_RECYCLE_MSG_ANALYZE_SALE_TIME_MIN");
					}
					oldMin_ = Mathf.CeilToInt((float)diff.TotalMinutes);
				}
			}

			// Full charge is usable while any dealer is not empty.
			bool isWaiting = false;
			for (int i = 0; i < dealer_.Length; i++)
			{
				if (!dealer_[i].isEmpty())
				{
					isWaiting = true;
					break;
				}
			}
			fullChargeBtn_.interactable = isWaiting;
		}

		#region Dispose.
		private void OnDestroy()
		{
			// Disposing these stops a request or animation poll still in flight, so its callbacks
			// do not run against a destroyed window.
			if (this.apiHandle_ != null)
			{
				this.apiHandle_.Dispose();
			}
			this.apiHandle_ = null;

			if (this.rxHandle_ != null)
			{
				this.rxHandle_.Dispose();
			}
			this.rxHandle_ = null;

			if (this.handle_ != null)
			{
				this.handle_.Dispose();
			}
			this.handle_ = null;

			// The static order list is cleared so the next window starts only from its own fetch.
			if (analyzeOrderList_g != null)
			{
				analyzeOrderList_g.Clear();
			}
			analyzeOrderList_g = null;

			texManager_ = null;

			selectedElemInfo_ = null;
			if (this.elemInfo_ != null)
			{
				this.elemInfo_.Clear();
			}
			this.elemInfo_ = null;

			if (this.elemInfos_ != null)
			{
				this.elemInfos_.Clear();
			}
			this.elemInfos_ = null;

			if (this.sortList_ != null)
			{
				this.sortList_.Dispose();
			}
			this.sortList_ = null;

			this.WAIT_REWARD_FADE_OUT = null;
		}
		#endregion Dispose.
	}
}
