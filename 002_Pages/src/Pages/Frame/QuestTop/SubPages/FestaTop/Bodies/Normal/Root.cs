/*
 * Runs the normal festa top body. It shows total points and either the points still needed or the
 * release time of the next reward, wires the gacha buttons to the gacha page, and claims the next
 * reward once it is reached and released. setupCore first runs the base setup, then stores the
 * gacha ids from the API result in a BodiesBD kept on the main backable data, which the buttons
 * read when clicked. begin refreshes the view. After a successful claim, the server result
 * replaces the festa data in MainBD, the reward windows and prompts run one after another, and the
 * view is refreshed again.
 */
namespace Pages.Frame.QuestTop.SubPages.FestaTop.Bodies.Normal {
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UI;
using WebApi.Decoder;

[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FestaTop/Bodies/Normal/Root")]
public sealed class Root : Bodies.Base {
	[SerializeField] private UI.NumericText.Root totalPtLbl_;
	[SerializeField] private UI.NumericText.Root nextPtLbl_;
	[SerializeField] private GameObject nextPtRoot_;
	[SerializeField] private UITextEx nextDtLbl_;
	[SerializeField] private GameObject nextDtRoot_;
	[SerializeField] private RewardPop rwdPop_;
	[SerializeField] private UIButtonEx[] gachaBtn_;

	public override void update(float dt) {
		base.update(dt);
	}

	public override void begin() {
		base.begin();
		refreshPtAndRwdView();
	}

	public override void updateScenarioPlayer(Scenario.ScenarioPlayerFesta player) {
	}

	//--------

	private BodiesBD SelfBD {
		get { return MainBD.bodiesBD as BodiesBD; }
	}

	/// <summary>
	/// Per-body data kept on MainBD. Its isNeedReload always returns false.
	/// </summary>
	private sealed class BodiesBD : IBodiesBD {
		public uint[] gachaIds = null;

		public bool isNeedReload() {
			return false;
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
			Func<uint, IObservable<Unit>> playUnreadScenaAll,
			Action<string> onFacilityLevelUp,
			Action<string> onProductLevelUp
	) {
		var r = base.setupCore(
				parent,
				astBdlPath,
				texManager,
				fesApiRet,
				mainBD,
				onBattle,
				onScena,
				sendEvent2ScenaPlayer,
				playUnreadScenaAll,
				onFacilityLevelUp,
				onProductLevelUp
		);

		if(fesApiRet != null) {
			// bodiesBD is replaced only when an API result is given; otherwise the BodiesBD
			// already on mainBD stays.
			mainBD.bodiesBD = new BodiesBD() {
				gachaIds = fesApiRet.Result.GachaList == null ? null : fesApiRet.Result.GachaList.Select(StrId.cnv).ToArray()
			};
		}
		rwdPop_.setup(texManager);

		for(int i = 0; i < gachaBtn_.Length; ++i) {
			// Copies the loop index so that each listener keeps its own index.
			int cli = i;
			var b = gachaBtn_[i];
			// Buttons beyond the number of gacha ids are hidden, and all of them are hidden when
			// there are no ids.
			if(i < (SelfBD.gachaIds?.Length ?? 0)) {
				b.onClick.AddListener(() => {
					// SelfBD is read at click time, so the id comes from whatever BodiesBD is on
					// MainBD then.
					FramePageController.transGachaPage(SelfBD.gachaIds[cli], false, Pages.Frame.GachaTop.SubPageRoot.FirstPageBackType.FestaTop);
				});
				b.gameObject.SetActive(true);
			} else {
				b.gameObject.SetActive(false);
			}
		}
		return r;
	}

	IObservable<Unit> showRewardWin(IList<CommonRewardType> rewards) {
		var result = Observable.ReturnUnit();
		{
			var catTbl = Singleton<CatalogTableAccessor>.Instance;
			// Unlock items are removed before the count check, so a list holding only unlock items
			// opens no window.
			rewards = rewards.Where(i => catTbl.get(StrId.cnv(i.CatalogId)).category != CatalogTableAccessor.Category.UnlockItem).ToList();
		}
		if(rewards.Count == 0) {
			return result;
		}
		// The reward window and then the gacha point window run in order, and each waits for its
		// callback before the next one opens.
		result = result.SelectMany(_ => RxEx.makeFromCB(cb => Common.RewardWin.Body.create(
				Configs.getMessageStr("P_QUESTTOP_MSG_FESTOP_GET_REWARD_TTL"),
				Game.TexManager,
				rewards.ToArray(),
				cb
		), null));

		result = result.SelectMany(_ => RxEx.makeFromCB(cb => Common.GachaPtWin.Manager.Instance.tryOpenWindow(b => cb())));
		return result;
	}

	void refreshPtDt(long? nextPt, long? nextDate) {
		nextPtLbl_.setValue(nextPt.HasValue ? nextPt.Value : (double?)null);
		string nextDtTxt = string.Empty;
		// Date text is built only for a release time that is still in the future; a past or
		// missing time leaves it empty.
		if(nextDate.HasValue && Timer.ServerClock.CurrentUTS < nextDate.Value) {
			var ndt = Timer.Statics.uts2JPTime(nextDate.Value);
			nextDtTxt = string.Format(
					Configs.getMessageStr("P_QUESTTOP_MSG_FESTOP_NEXT_REWARD_AT"),
					ndt.Month,
					ndt.Day,
					ndt.Hour,
					ndt.Minute
			);
		}
		nextDtLbl_.text = nextDtTxt;
		var isNoDt = string.IsNullOrEmpty(nextDtTxt);
		// Empty date text shows the points row; otherwise the date row is shown in its place.
		nextPtRoot_.SetActive(isNoDt);
		nextDtRoot_.SetActive(!isNoDt);
	}

	void refreshPtAndRwdView() {
		totalPtLbl_.setValue(MainBD.userFesData.Point);
		// A next-reward point of -1 skips the next-reward display and hides the popup.
		if(MainBD.IsOpen && MainBD.userFesData.NextReward.Point != -1) {
			// The value is clamped at 0, so reaching or passing the reward point gives 0. For
			// example, 1200 needed with 1500 held gives 0.
			var tgtPt = Math.Max(0, MainBD.userFesData.NextReward.Point - MainBD.userFesData.Point);
			nextPtLbl_.setValue(tgtPt);

			// A missing release time counts as 0, so it is treated as already released.
			var release4 = (long?)MainBD.userFesData.NextReward.ReleaseAt ?? (long)0;
			refreshPtDt(tgtPt, MainBD.userFesData.NextReward.ReleaseAt);
			// The reward is claimed only when no points remain and the release time has passed.
			if(tgtPt == 0 && release4 <= Timer.ServerClock.CurrentUTS) {
				var ldh = Common.LoadingEffect.play(Common.LoadingEffect.Type.Connecting);
				var param = new Dictionary<string, object>() {
					{"festa_id", MainBD.fesData.FestaId}
				};
				// The loading effect is disposed when the first result arrives, and the same
				// disposal is also handed to fookStopStream.
				RxEx.fookStopStream(WebApi.Caller.api_festa_receive_rewards(param), () => ldh.Dispose())
						.SelectMany(r => {
							ldh.Dispose();
							MainBD.fesData = r.Result.Festa;
							MainBD.userFesData = r.Result.UserFesta;
							MainBD.fesScenarios = r.Result.FestaScenarios == null ? null : r.Result.FestaScenarios.ToArray();
							UserStatus.Instance.updateUserParams(r.Result.Inventory, r.Result.Resource, null);
							MainBD.unreadSenaCnt = (int)r.Result.UnreadCount;
							scenaAlMk_.Body.amount = MainBD.unreadSenaCnt;
							var result = Observable.ReturnUnit();
							// Opens one reward window per RewardArray entry, each after the
							// previous one closes. foreach gives each lambda its own entry.
							foreach(var i in r.Result.RewardArray) {
								result = result.SelectMany(_ => RxEx.makeFromCB(
										cb => Common.RewardWin.Body.create(
												Configs.getMessageStr("P_QUESTTOP_MSG_FESTOP_GET_REWARD_TTL"),
												Game.TexManager,
												i.Rewards.ToArray(),
												cb
										), null
								));
							}

							result = result.SelectMany(_ => RxEx.makeFromCB(cb => Common.GachaPtWin.Manager.Instance.tryOpenWindow(b => cb())));

							if(!string.IsNullOrEmpty(r.Result.NewUnreadScenarioId)) {
								// The dialog yields true for yes and false for no. Only yes plays
								// the unread scenarios starting at the new id and then sends
								// ShowReward.
								result = result.SelectMany(_ => RxEx.makeFromCB<bool>(cb => {
									Sub.UI.SimpleWindow.SimpleDialog.createYesNo(
											FramePageController.WindowRoot,
											null,
											Configs.getMessageStr("P_QUESTTOP_MSG_FESTOP_OPEN_NEW_SCENA_DIAG"),
											b => {
												cb(true);
												return true;
											},
											c => {
												cb(false);
												return true;
											},
											null
									);
								}, null)).SelectMany(scenaVis => scenaVis ? playUnreadScenaAll_(StrId.cnv(r.Result.NewUnreadScenarioId)).Do(_ => {
									sendEvent2ScenaPlayer_(Scenario.ScenarioPlayerFesta.EventId.ShowReward);
								}) : Observable.ReturnUnit());
							}
							return result;
						})
						.Subscribe(r => {
							// After the whole chain finishes, the view is rebuilt from the updated
							// MainBD, which runs this claim check again against the new next
							// reward.
							refreshPtAndRwdView();
							sendEvent2ScenaPlayer_(Scenario.ScenarioPlayerFesta.EventId.GetReward);
						})
						.AddTo(this.gameObject);
			}
		} else {
			refreshPtDt(null, null);
		}
		// The popup is hidden when the festa is closed or there is no next reward; otherwise it
		// shows the next reward.
		if(!MainBD.IsOpen || MainBD.userFesData.NextReward.Point == -1) {
			rwdPop_.gameObject.SetActive(false);
		} else {
			rwdPop_.refresh(MainBD.userFesData.NextReward);
		}
	}
}
}
