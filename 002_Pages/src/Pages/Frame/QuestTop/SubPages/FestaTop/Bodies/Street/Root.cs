/*
 * Drives the street view of the festa top page. setupCore takes facilities and product from the
 * API result, or keeps the saved body data when there is none, and sets up the background,
 * buildings, name plates, camera, mobs and detail window. It returns an observable that joins base
 * setup with background loading. A slot tap opens the detail window, whose invest action calls the
 * facility API, swaps in the returned state and rebuilds that building. checkInvestProduct
 * refreshes the point display and, once points cover the product's need, invests in the product
 * repeatedly until they fall short.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UniRx;

namespace Pages.Frame.QuestTop.SubPages.FestaTop.Bodies.Street
{
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FestaTop/Bodies/Street/Root")]
	public sealed class Root : Base
	{
		[SerializeField]
		UI.UITextEx titleLbl_ = null;

		[SerializeField]
		UI.NumericText.Root totalPtLbl_ = null;

		[SerializeField]
		UI.NumericText.Root nextPtLbl_ = null;

		[SerializeField]
		UI.NumericText.Root curLvLbl_ = null;

		[SerializeField]
		UI.GaugeBar nextGauge_ = null;

		[SerializeField]
		BgManager bgMngr_ = null;

		[SerializeField]
		Buildings.Manager bldMngr_ = null;

		[SerializeField]
		BgCamera bgCamera_ = null;

		[SerializeField]
		NamePlate.Manager namePlateMngr_ = null;

		[SerializeField]
		Mob.Manager mob_ = null;

		[SerializeField]
		BldDetailWin.Handler bldDetailWin_ = null;

		[SerializeField]
		OneShotUIFx.Handler townLvUpFx_ = null;

		/// <summary>
		/// Number of building slots, taken from the facility count at setup and passed to the
		/// plates, camera and mobs.
		/// </summary>
		private Int32 slotNum_ = 0;

		/// <summary>
		/// Index of the slot whose detail window is open, or -1 when none is selected; a second tap
		/// on this slot closes the window.
		/// </summary>
		private Int32 selSlotIdx_ = -1;

		/// <summary>
		/// Optional callbacks told the new facility or product id after a level-up, or null when
		/// the id did not change.
		/// </summary>
		private Action<string> onFacilityLevelUp_ = null;
		private Action<string> onProductLevelUp_ = null;

		//============================================================

		public enum InvestStatus
		{
			INVESTABLE = 0,		// 建設即時
			SHORT_MATERIAL = 10,// 素材不足
			SHORT_PRODUCT = 20,	// 街Pt不足
			ALREADY_MAX = 30,	// 施設Lvが最大値
			NOT_START = 40,		// 開始待ち
		}

		//============================================================

		public override void update(float dt)
		{
			base.update(dt);

			// Unity's overloaded == makes this true once the component is destroyed, for example
			// during base.update, so the child managers are not touched afterwards.
			if ((this == null) || (gameObject == null))
			{
				return;
			}

			bldMngr_.update(dt);
			bgCamera_.update(dt);
			namePlateMngr_.update(dt);
			mob_.update(dt);
			townLvUpFx_.update();
		}

		public override void begin()
		{
			base.begin();
			// Runs the point check on every begin, so an investment that is already reachable
			// fires as soon as the page opens.
			checkInvestProduct();
		}

		public override void updateScenarioPlayer(Scenario.ScenarioPlayerFesta player)
		{
			player.updateParams(SelfBD.product, SelfBD.facilities);
		}

		/// <summary>
		/// Casts the shared body data to this view's type; it is null if another body type stored
		/// its data there.
		/// </summary>
		private BodiesBD SelfBD
		{
			get
			{
				return MainBD.bodiesBD as BodiesBD;
			}
		}

		protected override IObservable<Unit> setupCore(
			Main parent,
			string astBdlPath,
			TexClusterForImage.ManagerRoot texManager,
			WebApi.Decoder.Api.Festa.GetInfo fesApiRet,
			Main.BackableData mainBD,
			Action<uint> onBattle,
			Action<uint> onScena,
			Action<Scenario.ScenarioPlayerFesta.EventId> sendEvent2ScenaPlayer,
			Func<UInt32, IObservable<Unit>> playUnreadScenaAll,
			Action<string> onFacilityLevelUp,
			Action<string> onProductLevelUp)
		{
			IObservable<Unit> ret = base.setupCore(
				parent, astBdlPath, texManager, fesApiRet, mainBD,
				onBattle, onScena, sendEvent2ScenaPlayer, playUnreadScenaAll, 
				onFacilityLevelUp, onProductLevelUp);

			this.onFacilityLevelUp_ = onFacilityLevelUp;
			this.onProductLevelUp_ = onProductLevelUp;

			//==========

			if (fesApiRet != null)
			{
				// A fresh API result replaces the body data. Without one, the facilities and
				// product already kept in mainBD are reused.
				mainBD.bodiesBD = new BodiesBD();
				SelfBD.facilities = fesApiRet.Result.Facilities;
				SelfBD.product = fesApiRet.Result.Product;
			}

			slotNum_ = SelfBD.facilities.Count;

			FestaTableAccessor fstTbl = Singleton<FestaTableAccessor>.Instance;
			Festa_ProductTableAccessor prdTbl = Singleton<Festa_ProductTableAccessor>.Instance;

			titleLbl_.text = Configs.getMessageStr(fstTbl.getName(mainBD.fesId));

			// Zip emits once both the base setup and the background load have emitted, so the
			// caller waits for both.
			ret = Observable.Zip(ret, 
				bgMngr_.setup(astBdlPath, StrId.cnv(SelfBD.product.ProductId)),
				(_1, _2) =>
				{
					return Unit.Default;
				});

			bldMngr_.setup(astBdlPath, SelfBD.facilities);
			namePlateMngr_.setup(slotNum_);
			namePlateMngr_.refresh(SelfBD.facilities);

			// The footer is shown or hidden together with the detail window.
			bldDetailWin_.setup(delegate(bool vis)
			{
				parent.FooterVis = vis;
			});

			//==========

			bgCamera_.setup(
				slotNum_,
				() =>
				{
					return bldMngr_.transform.position;
				},
				delegate(int slotIdx)
				{
					// Slot index -1 means the tap hit no slot.
					Buildings.Manager.ISlot slot = ((slotIdx != -1) ? bldMngr_.getSlot(slotIdx) : null);
					// A tap on nothing, an empty slot (bldId 0) or the already selected slot only
					// closes an open window. Any other slot is selected, animated, snapped to by
					// the camera and shown in detail.
					if ((slot == null) || (slot.bldId == 0) || (slotIdx == selSlotIdx_))
					{
						if (selSlotIdx_ != -1)
						{
							selSlotIdx_ = -1;
							Sound.Player.playSE("system_dialog_close");
							bldDetailWin_.hide();
						}
					}
					else
					{
						selSlotIdx_ = slotIdx;
						slot.playSelectAnim();
						bgCamera_.snapTo(slotIdx);
						bldDetailWin_.show(MainBD.fesData.FestaId, slot.bldId, SelfBD.facilities, delegate()
						{
							// 建造大詰めクエストが終了しているなら中断
							if (checkFestaIsEnded())
							{
								return;
							}

							Common.LoadingEffect.Handle ldh = Common.LoadingEffect.play(Common.LoadingEffect.Type.Connecting);
							Common.LoadingEffect.Handle ldh2 = null;
							string preFacilityId = null;

							Dictionary<string, object> data = new Dictionary<string, object>();
							{
								data.Add("festa_id", MainBD.fesData.FestaId);
								data.Add("facility_id", SelfBD.facilities[slotIdx].FacilityId);
							}

							// Sends the facility invest request, passing a callback that disposes
							// the connecting effect.
							RxEx.fookStopStream(
								WebApi.Caller.api_buildfesta_invest_facility(data).SelectMany(r =>
								{
									// The old facility id is saved before the response overwrites
									// it, so the final step can tell whether the slot's facility
									// changed.
									preFacilityId = SelfBD.facilities[slotIdx].FacilityId;
									MainBD.userFesData = r.Result.UserFesta;
									SelfBD.facilities = r.Result.Facilities;
									SelfBD.product = r.Result.Product;
									UserStatus.Instance.updateUserParams(r.Result.Inventory, r.Result.Resource, null);

									return RxEx.makeFromCB(cb =>
									{
										// The name plates refresh only after the building swap
										// reports back through cb.
										bldMngr_.setBuilding(slotIdx, StrId.cnv(SelfBD.facilities[slotIdx].FacilityId), SelfBD.facilities[slotIdx].ReleaseTime, true, cb);
									}, null).Do(
										_ =>
										{
											namePlateMngr_.refresh(SelfBD.facilities);
										}).Select(_ =>
										{
											return r;
										});
								}),
								() =>
								{
									if (ldh != null)
									{
										ldh.Dispose();
									}
								}).Do(_ =>
								{
									// A Clear effect plays for 0.8 seconds, is disposed, and then
									// the reward window opens.
									ldh2 = Common.LoadingEffect.play(Common.LoadingEffect.Type.Clear);
								}).Delay(TimeSpan.FromSeconds(0.8d))
								.SelectMany(r =>
								{
									ldh2.Dispose();
									return showRewardWin(r.Result.Rewards);
								}).Subscribe(r =>
								{
									if (onFacilityLevelUp_ != null)
									{
										onFacilityLevelUp_(
											(preFacilityId != SelfBD.facilities[slotIdx].FacilityId)
												? SelfBD.facilities[slotIdx].FacilityId
												: null);
									}
									
									sendEvent2ScenaPlayer_(Scenario.ScenarioPlayerFesta.EventId.GetReward);
									// Rechecks product investment, since this investment may have
									// raised the points past the next need.
									checkInvestProduct();
								}).AddTo(gameObject);

							// The selection is cleared as soon as the request is started, not when
							// it finishes.
							selSlotIdx_ = -1;
						},
						delegate()
						{
							selSlotIdx_ = -1;
						});
					}
				}
			);

			mob_.setup(slotNum_);
			mob_.play(prdTbl.getMobCount(SelfBD.product.ProductId));

			return ret;
		}

		protected override void onShopBought()
		{
			base.onShopBought();
			// A shop purchase reloads facilities and product from the server.
			forceRefreshAll();
		}

		//==========

		private class BodiesBD : Base.IBodiesBD
		{
			public IList<WebApi.Decoder.CommonFestaFacilityType> facilities = null;
			public WebApi.Decoder.CommonFestaProductType product = null;

			//============================================================

			public bool isNeedReload()
			{
				// Needs a reload when any facility waits to start (NOT_START) and its release time
				// is already past the server clock.
				var islot = facilities.FirstOrDefault(
					x => (x.InvestStatus == (UInt32)InvestStatus.NOT_START)
						&& (x.ReleaseTime < Timer.ServerClock.CurrentUTS));

				return (islot != null);
			}
		}

		private IObservable<Unit> showRewardWin(IList<WebApi.Decoder.CommonRewardType> rewards)
		{
			IObservable<Unit> ret = Observable.ReturnUnit();
			CatalogTableAccessor catTbl = Singleton<CatalogTableAccessor>.Instance;
			
			// アンロック・アイテムを除外する
			rewards = rewards.Where(i =>
				{
					// Unlock items are dropped here, so they never reach the reward window.
					return (
						catTbl.get(StrId.cnv(i.CatalogId)).category != CatalogTableAccessor.Category.UnlockItem
						);
				}).ToList();

			// 配布する報酬が無いなら中断
			if (rewards.Count == 0)
			{
				// With nothing left to show, the returned observable emits at once and neither
				// window opens.
				return ret;
			}

			// 報酬ウィンドウ
			ret = ret.SelectMany(_ =>
			{
				return RxEx.makeFromCB(cb =>
				{
					Common.RewardWin.Body.create(
						Configs.getMessageStr("P_QUESTTOP_MSG_FESTOP_GET_REWARD_TTL"),
						Game.TexManager,
						rewards.ToArray(),
						cb);
				});
			});

			// ガチャPt交換ウィンドウ
			ret = ret.SelectMany(_ =>
			{
				return RxEx.makeFromCB(cb =>
				{
					// The gacha point window always follows the reward window; its bool result is
					// ignored and the chain just continues.
					Common.GachaPtWin.Manager.Instance.tryOpenWindow(b =>
					{
						cb();
					});
				});
			});

			return ret;
		}

		/// <summary>
		/// Fills the level, total and next-point labels and the gauge. Closed festas, and a next
		/// reward point of -1, show an empty label and a full gauge.
		/// </summary>
		private void checkInvestProduct()
		{
			Festa_ProductTableAccessor prdTbl = Singleton<Festa_ProductTableAccessor>.Instance;

			curLvLbl_.setValue(prdTbl.getLevel(SelfBD.product.ProductId), false);
			totalPtLbl_.setValue(MainBD.userFesData.Point, false);

			if (!MainBD.IsOpen || (MainBD.userFesData.NextReward.Point == -1))
			{
				nextPtLbl_.setValue(null, false);
				nextGauge_.setValue(1.0f);
			}
			else
			{
				// Example: with start 100, need 300 and 250 points, nextPt is 50 and the gauge is
				// 150/200 = 0.75. With 320 points, nextPt clamps to 0, the gauge clamps to 1 and
				// the product is invested.
				Int64 nextPt = Math.Max(0L, SelfBD.product.NeedFestaPoint - MainBD.userFesData.Point);
				nextPtLbl_.setValue(nextPt, false);
				Int64 ptUp = MainBD.userFesData.Point - SelfBD.product.StartFestaPoint.Value;
				Int64 ptRange = SelfBD.product.NeedFestaPoint - SelfBD.product.StartFestaPoint.Value;
				nextGauge_.setValue(Mathf.Clamp01((float)ptUp / (float)ptRange));

				if (nextPt == 0)
				{
					Common.LoadingEffect.Handle ldh = Common.LoadingEffect.play(Common.LoadingEffect.Type.Connecting);
					string preProductId = null;

					Dictionary<string, object> data = new Dictionary<string, object>();
					{
						data.Add("festa_id", MainBD.fesData.FestaId);
					}

					// The connecting effect is disposed through the callback handed to
					// fookStopStream.
					RxEx.fookStopStream(WebApi.Caller.api_buildfesta_invest_product(data), () => ldh.Dispose())
						.SelectMany(r => {
							// The product id is saved before the response replaces the state, so
							// the level-up callback can compare the old and new ids.
							preProductId = SelfBD.product.ProductId;
							{
								MainBD.unreadSenaCnt = (int)r.Result.UnreadCount.Value;
								MainBD.userFesData = r.Result.UserFesta;
								SelfBD.facilities = r.Result.Facilities;
								SelfBD.product = r.Result.Product;

								UserStatus.Instance.updateUserParams(r.Result.Inventory, r.Result.Resource, null);
							}

							bgMngr_.refresh(StrId.cnv(SelfBD.product.ProductId));
							namePlateMngr_.refresh(r.Result.Facilities);

							IObservable<Unit> step = showRewardWin(r.Result.Rewards);

							if (!string.IsNullOrEmpty(r.Result.NewUnreadScenarioId))
							{
								step = step.SelectMany(_ =>
									{
										// A yes/no dialog asks whether to play the new scenario.
										// Yes sends true and no sends false down the chain.
										return RxEx.makeFromCB<bool>(cb =>
											{
												Sub.UI.SimpleWindow.SimpleDialog.createYesNo(
													FramePageController.WindowRoot,
													null,
													Configs.getMessageStr("P_QUESTTOP_MSG_FESTOP_OPEN_NEW_SCENA_DIAG"),
													b =>
													{
														cb(true);
														return true;
													},
													c =>
													{
														cb(false);
														return true;
													},
													null);
											});
									}).SelectMany(scenaVis =>
										{
											// Only a yes plays every unread scenario from the new
											// id, and then sends ShowReward to the scenario
											// player.
											return scenaVis
											? playUnreadScenaAll_(StrId.cnv(r.Result.NewUnreadScenarioId)).Do(_ =>
												{
													sendEvent2ScenaPlayer_(Scenario.ScenarioPlayerFesta.EventId.ShowReward);
												})
											: Observable.ReturnUnit();
										});
							}

							return step;
						}).SelectMany(r =>
						{
							// The town level-up effect plays after the rewards and any scenario,
							// and the chain waits for its callback.
							return RxEx.makeFromCB(townLvUpFx_.show)
								.Select(_ => r);
						}).Subscribe(r =>
						{
							if (onProductLevelUp_ != null)
							{
								onProductLevelUp_(
									(preProductId != SelfBD.product.ProductId)
										? SelfBD.product.ProductId
										: null);
							}

							// Calls itself again with the new product, so several levels can be
							// invested in a row. It stops once nextPt is above 0, the festa is
							// closed, or no next reward is left.
							checkInvestProduct();
							sendEvent2ScenaPlayer_(Scenario.ScenarioPlayerFesta.EventId.GetReward);
							mob_.play(prdTbl.getMobCount(SelfBD.product.ProductId));
						}).AddTo(gameObject);
				}
			}
		}

		/// <summary>
		/// Reloads facilities and product with the festa info API and redraws the background and
		/// name plates, without changing the points or the level labels.
		/// </summary>
		private void forceRefreshAll()
		{
			Common.LoadingEffect.Handle ldh = Common.LoadingEffect.play(Common.LoadingEffect.Type.Connecting);

			Dictionary<string, object> data = new Dictionary<string, object>();
			{
				data.Add("festa_id", MainBD.fesData.FestaId);
			}

			RxEx.fookStopStream(WebApi.Caller.api_festa_get_info(data), () => ldh.Dispose())
				.Subscribe(r =>
				{
					SelfBD.facilities = r.Result.Facilities;
					SelfBD.product = r.Result.Product;

					bgMngr_.refresh(StrId.cnv(SelfBD.product.ProductId));
					namePlateMngr_.refresh(r.Result.Facilities);
				}).AddTo(gameObject);
		}
	}
}
