/*
 * Coordinates the home screen's menus: the top menu, the dress menu, the bottom category selector,
 * both headers and an optional hide button. setup must run first, because it stores the stage
 * manager and the cover callbacks, and it wires every button lambda; begin and update then use
 * those references. Costume previews and character swaps run as UniRx chains held in
 * cosChangeHandle_, so starting a new one disposes the one still pending. The analyze flow uses a
 * shared flag: the analyze window sets isAnalyzeEnd_, and a coroutine polls it each frame.
 */
using System.Linq;
using UnityEngine;
using UniRx;

namespace Pages
{
	namespace Frame
	{
		namespace HomeTop
		{
			namespace Menu
			{
				/// <summary>
				/// Owns the child menu components and routes their button callbacks to page
				/// transitions, server calls and avatar reloads on the home stage.
				/// </summary>
				[AddComponentMenu("Pages/Frame/HomeTop/Menu/Root")]
				public sealed class Root : MonoBehaviourEx
				{
					public MainPage Parent{ get; private set; }
					public bool TopMenuVis{ get{return topMenu_.Visible;} }
					public bool DressMenuVis{ get{return dressMenu_.Visible;} }
					/// <summary>
					/// Is false while the hide button is absent, because setup destroys it and
					/// nulls the field when the tutorial is unfinished. It is true only while the
					/// button is shown and closed.
					/// </summary>
					public bool IsHideMode{ get{return hideBtn_ != null && hideBtn_.Visible && hideBtn_.CurOpState == Common.HideUIButton.Body.OpeningState.Closed;} }


					// ---------------------------------------------


					[SerializeField] private Button btnPrefab_ = null;
					[SerializeField] private TopMenu topMenu_ = null;
					[SerializeField] private DressMenu dressMenu_ = null;
					[SerializeField] private Common.UI.BtmCatHolder.Handler catSelecter_ = null;
					[SerializeField] private TopHeader.Root topHeader_ = null;
					[SerializeField] private DressHeader.Root dressHeader_ = null;
					[SerializeField] private Common.HideUIButton.Body hideBtn_ = null;

					private Scenario.Home.HomeStageManager homeManager_ = null;
					private System.Action onChangeCosBegin_ = null;
					private System.Action onChangeCosEnd_ = null;
					/// <summary>
					/// Assigning a new Disposable disposes the previous one. A second costume or
					/// character change therefore cancels the earlier chain, and that cancellation
					/// runs its cleanup.
					/// </summary>
					private UniRx.SerialDisposable cosChangeHandle_ = new UniRx.SerialDisposable();
					private UniRx.SerialDisposable charChangeHandle_ = new UniRx.SerialDisposable();
					/// <summary>
					/// Set by the analyze window's close callback and cleared by the analyze tap
					/// handler before each run, so a finished run does not satisfy the next wait.
					/// </summary>
					private bool isAnalyzeEnd_ = false;
					private int countEnableAnalyzeOrder_ = 0;


					public void setTopMenuVisible(bool vis)
					{
						topMenu_.vis1 = vis;
					}
					public void setDressMenuVisible(bool vis)
					{
						dressMenu_.vis1 = vis;
					}
					public void setScenaAlertInfo(TopHeader.Root.ScenaAlertInfo info)
					{
						topHeader_.setScenaAlertInfo(info);
					}
					public void setBingoVisible(bool b)
					{
						topHeader_.setBingoVisible(b);
					}


					/// <summary>
					/// The returned observable completes only when watchAnalyzeEnd stops, which
					/// happens once isAnalyzeEnd_ turns true. When analysis is suppressed, a toast
					/// shows the suppression message, or the configured fallback if there is none.
					/// </summary>
					public IObservable<Unit> onTappedAnalyze()
					{
						if(Common.Suppression.Instance.isEnable(Common.Suppression.Mode.Analyze))
						{
							AnalyzeWin.AnalyzeWindow.create(Game.TexManager, (_) =>
							{
								isAnalyzeEnd_ = true;
							});
						}
						else
						{
							var param = Common.Suppression.Instance.getParam(Common.Suppression.Mode.Analyze);
							Common.Toast.Root.show(Common.Toast.Mode.Light, param?.Message ?? Configs.getMessageStr("SYSTEM_MSG_SPR_ANA"));
						}

						return UniRx.Observable.FromCoroutine(watchAnalyzeEnd);
					}


					/// <summary>
					/// Call once before begin or update, because they dereference homeManager_ and
					/// the child menus set up here. aNumInbox and aNumFriend are captured by the
					/// config callback and rewritten there, so later openings pass the updated
					/// counts.
					/// </summary>
					public void setup(MainPage parent, TexClusterForImage.ManagerRoot texMngr, System.Action<System.Action> onOpenDressView, System.Action<System.Action> onCloseDressView, System.Action onChangeCosBegin, System.Action onChangeCosEnd, Scenario.Home.HomeStageManager homeManager,
							WebApi.Decoder.CommonHomeBannerType[] bannerList, bool isRejoinRobby,
							int aNumStory, int aNumMulti, int aNumParty, int aNumGacha, int aNumItem, int aNumInbox, int aNumFriend, int aNumMission, int aNumConfig, int aNumCall, int aNumAnalyze, int aNumHelp, int aNumInvite, int aNumBingo, WebApi.Decoder.CommonFestaType fesData)
					{
						Parent = parent;
						homeManager_ = homeManager;
						onChangeCosBegin_ = onChangeCosBegin;
						onChangeCosEnd_ = onChangeCosEnd;
						topMenu_.setup(this, btnPrefab_,
							()=>
							{
								Sound.Player.playSE("button_confirm");

								// The top menu is hidden only when the transition reports success.
								// On failure it stays visible.
								if(FramePageController.transQuestPage(false))
									topMenu_.vis1 = false;
							},
							()=>
							{
								Sound.Player.playSE("button_confirm");

								// When a rejoin may be possible, the server is asked first. State
								// 0 leads to the rejoin dialog, and any other state falls back to
								// the normal quest transition.
								if(isRejoinRobby)
								{
									var ld2 = Common.LoadingEffect.play(Common.LoadingEffect.Type.Connecting);
									WebApi.Caller.api_matching_inquiry_rejoinable_lobby(null, null, false).Subscribe((r)=>
									{
										ld2.Dispose();

										if(r.Result.State == 0)
										{
											rejoinRobby();
										}
										else
										{
											if(FramePageController.transQuestPage(true))
												topMenu_.vis1 = false;
										}
									});
								}
								else
								{
									if(FramePageController.transQuestPage(true))
										topMenu_.vis1 = false;
								}
							},
							()=>
							{
								Sound.Player.playSE("button_confirm");

								if(FramePageController.transPartyTopPage())
									topMenu_.vis1 = false;
							},
							()=>
							{
								Sound.Player.playSE("button_confirm");
								isAnalyzeEnd_ = false;
								// setAnalyzeAlert runs after the analyze window closes, so the
								// badge reflects cubes spent during the run.
								onTappedAnalyze().Subscribe((_)=>{setAnalyzeAlert();});
							},
							()=>
							{
								Sound.Player.playSE("button_confirm");

								if(FramePageController.transGachaPage(0, false, Frame.GachaTop.SubPageRoot.FirstPageBackType.Home))
									topMenu_.vis1 = false;
							},
							()=>
							{
								Sound.Player.playSE("button_confirm");

								CfgMenu.Body.create(parent, texMngr,
									(nums)=>
									{
										// nums is optional. When present, index 0 replaces the
										// inbox count and index 1 replaces the friend count before
										// the badge is recomputed.
										if(nums != null)
										{
											aNumInbox  = nums[0];
											aNumFriend = nums[1];
										}
										setAnalyzeAlert();
									},
									(i)=>{topMenu_.setBtnAlert(5, i);},
									aNumItem, aNumInbox, aNumFriend, aNumMission, aNumConfig, aNumHelp);
							},
							aNumStory, aNumMulti, aNumParty,
							aNumAnalyze, aNumGacha,
							aNumItem + aNumInbox + aNumFriend + aNumConfig + aNumHelp);

						// Any status change of button 3 recomputes the same badge slot that
						// setAnalyzeAlert writes.
						topMenu_.setBtnStatChngCb(3, setAnalyzeAlert);

						dressMenu_.setup(this,
							()=>
							{
								// Every dress-menu action except the scenario-list one is ignored,
								// with a negative sound, while the home player disallows
								// operation.
								if(homeManager_?.HomePlayer?.isAllowOperation() == true)
								{
									homeManager_.ScenarioPlayer.stopAndRequestClear(false);
									homeManager_.HomeGamePlayer.stopAndRequestClear(false);
									homeManager_.HomePlayer.setEvent(Scenario.ScenarioPlayerHome.EventId.Invelid);

									Sound.Player.playSE("button_close");
									dressMenu_.vis1 = false;
									dressHeader_.hide();

									(homeManager_.HomePlayer.TheaterStage.cameraCtrl() as HomeTop.CameraCtrl.DressView)?.avoidEntrance();

									// The top menu comes back only in the continuation that
									// onCloseDressView receives, not immediately.
									onCloseDressView(()=>
									{
										topMenu_.vis1 = true;
									});
								}
								else
								{
									Sound.Player.playSE("button_negative");
								}
							},
							()=>
							{
								if(homeManager_?.HomePlayer?.isAllowOperation() == true)
								{
									// The focused character is looked up by the base id that
									// HomePlayer currently focuses.
									var chara = UserStatus.Instance.characterList[homeManager_.HomePlayer.getFocusCbaseId()];

									Sound.Player.playSE("button_positive");
									dressMenu_.vis1 = false;

									catSelecter_.Body.showPresent(
										chara.Id,
										(id, amount)=>
										{
											dressMenu_.vis1 = true;

											var ct  = CatalogTableAccessor.Instance;
											var ld2 = Common.LoadingEffect.play(Common.LoadingEffect.Type.Connecting);
											var sb = new System.Collections.Generic.Dictionary<string, object>{
												{"unit_id"  , ct.getKeyFromHash(chara.Id)},
												{"item_id"  , ct.getKeyFromHash(id)},
												{"amount"   , amount}
											};
											// Both ids are sent as catalog keys converted from
											// their hashes, together with the chosen amount.
											WebApi.Caller.api_unit_present(sb, null, false).Subscribe((r)=>
											{
												ld2.Dispose();

												UserStatus.Instance.actressList[chara.ActressId].setLP(r.Result.Actress.LovePoint.Value);

												var actressTbl = Actress_ScenarioTableAccessor.Instance;
												// One toast is shown per newly opened scenario. A
												// null list yields zero toasts.
												for(int i=0, max=r.Result.OpenScenarioIds?.Count ?? 0; i<max; ++i)
													Common.Toast.Root.show(Common.Toast.Mode.Gorgeous, string.Format(
														Configs.getMessageStr("SYSTEM_MSG_TST_GET_SENARIO"),
														Configs.getMessageStr(actressTbl.getName(r.Result.OpenScenarioIds[i]))), true);

												var action = new System.Action(()=>
												{
													Scenario.ScenarioPlayerHome.EventId evtId;
													// Reactions 0 to 2 select Present0 to Present2. Any
													// other value logs a warning and falls back to
													// Present0, so an event always fires.
													switch(r.Result.Reaction)
													{
														case 0: evtId = Scenario.ScenarioPlayerHome.EventId.Present0; break;
														case 1: evtId = Scenario.ScenarioPlayerHome.EventId.Present1; break;
														case 2: evtId = Scenario.ScenarioPlayerHome.EventId.Present2; break;
														default:
															Diagnostics.Error.warn("invalid reaction id:"+r.Result.Reaction, null);
															evtId = Scenario.ScenarioPlayerHome.EventId.Present0;
															break;
													}
													homeManager_?.HomePlayer.setEvent(evtId);
												});
												// With title rewards, the reaction event waits until
												// the reward window finishes. Without them, it fires
												// at once.
												if(r.Result.LovePointRewardIds.Count > 0)
													Common.RewardWin.Body.createForActressTitle(texMngr, r.Result.LovePointRewardIds.ToArray(), action);
												else
													action();

												UserStatus.Instance.updateUserParams(r.Result.Inventory, null, null);
											});
										},
										()=>
										{
											dressMenu_.vis1 = true;
										});
								}
								else
								{
									Sound.Player.playSE("button_negative");
								}
							},
							()=>
							{
								if(homeManager_?.HomePlayer?.isAllowOperation() == true)
								{
									var chara = UserStatus.Instance.characterList[homeManager_.HomePlayer.getFocusCbaseId()];

									Sound.Player.playSE("button_positive");
									dressMenu_.vis1 = false;
									dressHeader_.hide();

									// Restores both the dress menu and its header; every exit path
									// of the costume selector calls it.
									var closeCosHolder = new System.Action(()=>
									{
										dressMenu_.vis1 = true;
										dressHeader_.reshow();
									});

									catSelecter_.Body.showCostume(
										chara,
										(info, isChanged)=>
										{
											if(isChanged)
											{
												// Each changed selection replaces cosChangeHandle_,
												// so only the newest preview reload finishes.
												cosChangeHandle_.Disposable = reloadChara(chara).Subscribe();
											}
										},
										(isChanged)=>
										{
											closeCosHolder();
											if(!isChanged)
												return;

											// The remaining steps run only when something changed:
											// the put-on event fires and the new equipment is
											// saved with api_unit_modify.
											homeManager_.HomePlayer.setEvent(Scenario.ScenarioPlayerHome.EventId.PutonDress);

											var ct = CatalogTableAccessor.Instance;
											// Slot id 0 becomes an empty string and other ids
											// become catalog keys, so each accessory slot keeps
											// its position in the array.
											var calcStrKey = new System.Func<uint, string>((id)=>
											{
												return id != 0 ? ct.getKeyFromHash(id) : string.Empty;
											});
											var sb = new System.Collections.Generic.Dictionary<string, object>{
												{"unit_id"                  , ct.getKeyFromHash(chara.Id)},
												{"combat_weapon_number"     , chara.WepShort.UniqueId},
												{"shooting_weapon_number"   , chara.WepLong.UniqueId},
												{"arm_number"               , chara.ArmEquip.UniqueId},
												{"leg_number"               , chara.LegEquip.UniqueId},
												{"costume_id"               , ct.getKeyFromHash(chara.CostumeId)},
												{"accessory_ids"            , chara.AcsSlots.Select(i => calcStrKey(i)).ToArray()}
											};
											WebApi.Caller.api_unit_modify(sb, null, false).Subscribe();
										},
										(isChanged)=>
										{
											if(isChanged)
											{
												// When changed, the avatar is rebuilt from chara
												// before the UI returns. Otherwise the UI returns
												// immediately.
												cosChangeHandle_.Disposable = reloadChara(chara).Subscribe(_ =>
												{
													closeCosHolder();
												});
											}
											else
											{
												closeCosHolder();
											}
										});
								}
								else
								{
									Sound.Player.playSE("button_negative");
								}
							},
							()=>
							{
								Sound.Player.playSE("button_confirm");
								FramePageController.transScenaListPage(homeManager_.HomePlayer.getFocusCbaseId(), Frame.ArmamentTop.SubPageRoot.BackPage.HomeDresser);
							},
							()=>
							{
								if(homeManager_?.HomePlayer?.isAllowOperation() == true)
								{
									var chara = UserStatus.Instance.characterList[homeManager_.HomePlayer.getFocusCbaseId()];

									Sound.Player.playSE("button_positive");
									dressMenu_.vis1 = false;
									dressHeader_.hide();

									catSelecter_.Body.showCharacter(
										chara.Id,
										(newChara)=>
										{
											homeManager_.HomePlayer.setScriptEventEnabled(false);

											// A different actress also moves the camera away from
											// the entrance, and it selects the longer Vod walk
											// motions in waitCharaWalking.
											bool change = (chara.ActressId != newChara.ActressId);
											if(change)
											{
												(homeManager_.HomePlayer.TheaterStage.cameraCtrl() as HomeTop.CameraCtrl.DressView)?.avoidEntrance();
											}
											// 操作を無効にしないとキャラに設定されたキャラクリック時の言葉がその後に出てしまう。
											homeManager_.HomePlayer.FocusAvatarCtrl.setValid(false);

											// Sequence: walk out, reload newChara with a walk-in
											// as its end step, wait until the avatar leaves its
											// motion, restore the UI and the Focus2 event, then
											// re-enable clicks one frame later.
											cosChangeHandle_.Disposable = new CompositeDisposable{
												// 現在のモーションが終わったら次の処理をする。
												waitCharaWalking(false, change)
												.Single()
												.SelectMany((_)=> reloadChara(newChara, waitCharaWalking(true, change)))
												.SelectMany((_)=> UpdateAsObservable().First((__)=>!homeManager_.HomePlayer.FocusAvatarCtrl.isInMotion()))
												.Do((_)=>
												{
													dressMenu_.vis1 = true;
													dressHeader_.show(homeManager_.HomePlayer.getFocusCbaseId());
													homeManager_.HomePlayer.setScriptEventEnabled(true);
													homeManager_.HomePlayer.setEvent(Scenario.ScenarioPlayerHome.EventId.Focus2);
												})
												.DelayFrame(1)
												.Subscribe((_)=>{homeManager_.HomePlayer.FocusAvatarCtrl.setValid(true);}),
												UniRx.Disposable.Create(()=>
												{
													// Disposal re-enables avatar clicks, so a replaced
													// or destroyed chain never leaves them off. The
													// guard skips this once the manager or its
													// gameObject is null.
													if(homeManager_ != null && homeManager_.gameObject != null)
													homeManager_.HomePlayer?.FocusAvatarCtrl?.setValid(true);
												})
											};
										},
										()=>
										{
											dressMenu_.vis1 = true;
											dressHeader_.reshow();
										});
								}
								else
								{
									Sound.Player.playSE("button_negative");
								}
							});

						catSelecter_.setup(texMngr);
						catSelecter_.Body.setBGMode(Common.UI.BtmCatHolder.Root.BGMode.Home);
						topHeader_.setup(texMngr,
							()=>
							{
								if(homeManager_?.HomePlayer?.isAllowOperation() == true)
								{
									Sound.Player.playSE("button_confirm");

									homeManager_.ScenarioPlayer.stopAndRequestClear(false);
									homeManager_.HomeGamePlayer.stopAndRequestClear(false);

									topMenu_.vis1 = false;
									// The dress menu and its header appear only in the
									// continuation passed to onOpenDressView.
									onOpenDressView(()=>
									{
										dressMenu_.vis1 = true;
										dressHeader_.show(homeManager_.HomePlayer.getFocusCbaseId());
									});
								}
								else
								{
									Sound.Player.playSE("button_negative");
								}
							},
							aNumInvite,
							(lobbyInfo)=>
							{
								parent.transWithFading<BattleRoomPage>(new Frame.BattleRoom.MainPage.MainPageOpenParam(Frame.QuestTop.QuestType.getFromIndex(lobbyInfo.QuestType), StrId.cnv(lobbyInfo.SectionId), lobbyInfo, null));
							},
							aNumMission,
							(refresh)=>
							{
								Common.MissionWin.Body.show(texMngr, (mw)=>
								{
									refresh(mw.TotalAmount);
									setAnalyzeAlert();
								});
							},
							aNumBingo,
							(refresh)=>
							{ 
								HomeTop.BingoWin.Body.create(texMngr, (mw, isBingoClose)=>
								{
									// The bingo badge resets to 0. Bingo stays visible, and is
									// recorded as open, only when the window reports it was not
									// closed.
									refresh(0);
									setAnalyzeAlert();
									setBingoVisible(!isBingoClose);
									UserStatus.Instance.setBingoOpen(!isBingoClose);
								});
							},
							bannerList,
							(id)=>
							{
								homeManager_?.HomePlayer?.changeBanner(id);
							},
							(UserStatus.Instance.tutorialData.CurMainProg.compare("main_1stCommu") == 0) ? new uint[]{StrId.cnv("actress_005_001")}
							  : homeManager_?.HomePlayer?.UnreadScenarioActress,
							fesData);

						dressHeader_.setup(texMngr);

						setAnalyzeAlert();

						var tutorialData = UserStatus.Instance.tutorialData;
						// The hide button is kept only when the main tutorial progress has no next
						// step. Otherwise it is destroyed and nulled, so update and IsHideMode
						// skip it.
						if(tutorialData.CurMainProg.Next == null)
						{
							hideBtn_.setup(_=>{});
							hideBtn_.setOpState(Common.HideUIButton.Body.OpeningState.Opened, true);
						}
						else
						{
							Destroy(hideBtn_.gameObject);
							hideBtn_ = null;
						}
					}
					public void begin(bool isTopView)
					{
						// Exactly one of the two menus starts visible.
						topMenu_.vis1 = isTopView;
						dressMenu_.vis1 = !isTopView;
						dressHeader_.begin(isTopView, homeManager_.HomePlayer.getFocusCbaseId());
					}
					public void update(float dt)
					{
						// Without a hide button this stays true. With one, it is true only while
						// the button is fully Opened.
						bool topMenuVis = true;
						if(hideBtn_)
						{
							// The hide button is shown only while the dress menu is.
							hideBtn_.setVisible(dressMenu_.vis1, false);
							hideBtn_.update(dt);
							topMenuVis = (hideBtn_.CurOpState == Common.HideUIButton.Body.OpeningState.Opened);
						}

						topMenu_.update(dt);

						dressMenu_.vis2 = topMenuVis;// trueの時に上や右のボタンを操作できるので、ここに渡す
						dressMenu_.update(dt);

						catSelecter_.update();

						// The top header appears only while the top menu is visible and the
						// scenario player is not showing its own UI.
						topHeader_.update(dt, topMenu_.Visible && !(homeManager_?.ScenarioPlayer?.isUIVisibled() == true));
						// The dress header receives the inverse of topMenuVis, so it reacts when
						// the hide button is not open.
						dressHeader_.update(dt, !topMenuVis);
					}
					public void hideDressMenu()
					{
						dressMenu_.vis1 = false;
					}
					public void showDressMenu()
					{
						dressMenu_.vis1 = true;
					}


					private IObservable<Unit> waitCharaWalking(bool isIn, bool isChange)
					{
						// Table: same actress out WalkBack2 for 1.25 s, in WalkIn for 0.15 s;
						// changed actress out VodBack2 for 2 s, in VodIn for 0.15 s.
						var m = !isChange ? !isIn ? Scenario.AvatarAnimCtrl.HomeCtrl.Motion.WalkBack2 : Scenario.AvatarAnimCtrl.HomeCtrl.Motion.WalkIn
										   : !isIn ? Scenario.AvatarAnimCtrl.HomeCtrl.Motion.VodBack2  : Scenario.AvatarAnimCtrl.HomeCtrl.Motion.VodIn;
						float sec = !isChange ? !isIn ? 1.25f                                            : 0.15f
											: !isIn ? 2                                                  : 0.15f;

						// Create defers the motion to subscription time. The walk-in built early
						// for reloadChara therefore starts only after the reload.
						return UniRx.Observable.Create<Unit>(obs =>
							UniRx.Observable.ReturnUnit()
							.Do(_ => homeManager_.HomePlayer.transFocusAvatarMotion(m))
							.Delay(System.TimeSpan.FromSeconds(sec))
							.Subscribe(obs));
					}

					/// <summary>
					/// Emits once after the avatar is ready, at least 0.5 s have passed, and
					/// endProcess has emitted. endProcess defaults to a single immediate unit.
					/// </summary>
					private IObservable<Unit> reloadChara(UserData.Chara chara, IObservable<Unit> endProcess = null)
					{
						if(endProcess == null)
							endProcess = UniRx.Observable.ReturnUnit();

						bool isBegin = false;
						return UniRx.Observable.Create<Unit>(obs =>
					   {
						   // When createDresserAvatar returns false, nothing was started. The
						   // chain emits at once, and the begin and end callbacks and the avatar
						   // switch are skipped.
						   if(homeManager_.HomePlayer.createDresserAvatar(chara.Id, chara.CostumeId, chara.getAvatarAttachments(), () =>
						  {
							  obs.OnNext(Unit.Default);
							  obs.OnCompleted();
						  }))
						   {
							   isBegin = true;
							   onChangeCosBegin_();
						   }
						   else
						   {
							   obs.OnNext(Unit.Default);
							   obs.OnCompleted();
						   }
						   // The empty disposable means that disposing only detaches the
						   // downstream steps.
						   return UniRx.Disposable.Empty;
					   })
					   .Zip(UniRx.Observable.Timer(System.TimeSpan.FromSeconds(0.5)), (l, r) => l)
					   .Do(_ =>
					   {
						   if(isBegin)
						   homeManager_.HomePlayer.switchDresserAvatar();
					   })
					   .SelectMany(_ => endProcess)
					   .Do(_ =>
					   {
						   if(isBegin)
							   onChangeCosEnd_();
						   // Resources are unloaded after every reload, including ones that
						   // started nothing.
						   RegularGarbageCollector.unloadResources().Subscribe();
					   });
					}

					/// <summary>
					/// Yields one frame per pass until isAnalyzeEnd_ is true, and stops early once
					/// cancellation is requested.
					/// </summary>
					private System.Collections.IEnumerator watchAnalyzeEnd(UniRx.CancellationToken cancel)
					{
						while(!isAnalyzeEnd_)
						{
							yield return null;
							if(cancel.IsCancellationRequested)
								yield break;
						}
					}

					private void setAnalyzeAlert()
					{
						var catalogTable = CatalogTableAccessor.Instance;
						var items = UserStatus.Instance.itemList;
						// Sums the amounts of all items whose catalog category is Cube. For
						// example, stacks of 3 and 5 cubes give a badge of 8, or 0 when no analyze
						// slot is available.
						int cubeAmount = 0;
						foreach(var e in items)
							if(catalogTable.get(e.id).category == CatalogTableAccessor.Category.Cube)
								cubeAmount += (int)e.amount;

						topMenu_.setBtnAlert(3, UserStatus.Instance.analyzeSlots.CanAnalyze ? cubeAmount : 0);
					}


					private void OnDestroy()
					{
						// Disposing the handle runs the pending chain's cleanup, which re-enables
						// avatar clicks.
						cosChangeHandle_.Dispose();
						charChangeHandle_.Dispose();
					}

					private void rejoinRobby()
					{
					// The yes callback requests a rejoin with the party index currently shown.
					// Success opens the battle room for the returned lobby; any other state opens
					// the matching error window.
					Sub.UI.SimpleWindow.SimpleDialog.createYesNo(Pages.FramePageController.WindowRoot, "", Configs.getMessageStr("SYSTEM_MSG_ROOM_REJOIN"),
						a=>{
							var ld = Common.LoadingEffect.play(Common.LoadingEffect.Type.Connecting);
							WebApi.Caller.api_matching_rejoin_lobby(new System.Collections.Generic.Dictionary<string, object>{
							{"party_number", Pages.Frame.PartyTop.PartyEditManager.Instance.showingNormalPartyIdx}
						}).Subscribe(r=>
							{
								ld.Dispose();//ロード終了
								if(Frame.QuestTop.ReJoinStatus.isSucress(r.Result.State))
								{
									this.Parent.ParentPage.transWithFading<BattleRoomPage>(new Frame.BattleRoom.MainPage.MainPageOpenParam(Frame.QuestTop.QuestType.getFromIndex(r.Result.Lobby.QuestType), StrId.cnv(r.Result.Lobby.SectionId), r.Result.Lobby, null));
								}
								else
								{
									Frame.QuestTop.ReJoinStatus.openErrorWin(r.Result.State);
								}
							});

							return true;
						},
						a=>{
							return true;
						}, a=>{
							return true;
						}); 
					}
				}
			}
		}
	}
}
