/*
 * Shows the reward sub-page of the stage result: mission results, dropped cubes and dropped
 * chests, then the notice windows that follow. setup reads the battle result from UserStatus and
 * sets the mission rows and the layout. It splits drops into cubes and chests by catalog category,
 * sorts both lists, and passes them to the chest covers and the two scroll holders. It then queues
 * follow-up windows through windowSetup. Each frame, update advances the chest covers, lets a
 * short tap skip the animations, and calls onFinish once the exit button has been pressed and both
 * animations have ended. onFinish plays the queued windows. While the analyze window is open, exit
 * is disabled; when it closes, the window queue is rebuilt.
 */
namespace Pages.Frame.StageResult.SubPages.Reward
{
	using Common;
	using Common.PageLayout;
	using InputSystem;
	using Pages.Frame.StageResult.SubPages.Reward.CubeHolder;
	using Sub.UI.SimpleWindow;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UI;
	using UniRx;
	using UnityEngine;


	public sealed class Main : SubPageBaseT<Main, Main.StaticParameters, object, object> {
		// static.
		public class StaticParameters : StaticParametersBase {
			public override string PrefabName {
				get { return "StageResultSubPageReward"; }
			}

			public override string BgPrefabName {
				get { return null; }
			}

			public override string BgmName { get { return null; } }
		}

		// serialize fields.
		[SerializeField]
		private UIFlipButton exitButton_;
		[SerializeField]
		private Common.AnalyzeButton.Handler analyzeBtn_;
		[SerializeField]
		private ScrollHolder cubeHolder_;
		[SerializeField]
		private ChestHolder.ScrollHolder chestHolder_;
		[SerializeField]
		private ChestCovers chestCover_;
		[SerializeField]
		private UIGraphicPointerInsideChecker rootPIC_;
		[SerializeField]
		private Mission[] missions_;
		[SerializeField]
		private Layer[] layer_;

		// members.
		private FingerInput fInput_ = new FingerInput(false);
		/// <summary>
		/// Holds factories for the windows that are shown one after another after onFinish. Entries
		/// are added in windowSetup, and the list is advanced every frame in update.
		/// </summary>
		private SimpleWindowList windowList_ = new SimpleWindowList();
		/// <summary>
		/// Set by a short tap or by the exit button. Once set, further taps are ignored.
		/// </summary>
		private bool isForceFinish_;
		/// <summary>
		/// Set only by the exit button. It is required before onFinish can run, so a tap alone
		/// skips the animations but never opens the queued windows.
		/// </summary>
		private bool isGoFinish_;
		/// <summary>
		/// Makes onFinish run at most once.
		/// </summary>
		private bool isFinish_;

		// property.
		public override bool IsVisibleSubmitBtn { get { return false; } }



		/// <summary>
		/// 初期化
		/// </summary>
		public void setup(System.Action action)
		{
			var itemTableAccessor = CatalogTableAccessor.Instance;

			// イベント登録
			this.exitButton_.onClick.AddListener( onClick);

			// If the end-of-battle data is missing, setup returns before anything else. Missions,
			// holders, the window queue and the analyze button then keep their prefab state.
			var endBattle = UserStatus.Instance.btlResult.endBattle;
			if (endBattle == null)
			{
				Diagnostics.Error.warn("Stage Result Data is deficient");
				return;
			}
				
			// ミッションが取れたかを取得
			var missions = UserStatus.Instance.battleSetting.missions;
			var missionStatus = endBattle.stgMisReward;
			// Every layer uses its row3 values when missions exist and its row2 values when they
			// do not.
			foreach (var elem in this.layer_)
			{
				elem.setup(missions != null);
			}

			// missions_ must have at least as many entries as the battle has missions, and
			// stgMisReward must be non-null when missions exist. A row counts as obtained when an
			// entry's Index equals the row number. For example, reward entries with Index 0 and 2
			// light rows 0 and 2.
			for (int i = 0; missions != null && (i < missions.Length); ++i)
			{
				bool isMissionGet = 0 <= missionStatus.missions.FindIndex(m => m.Index == i);
				this.missions_[i].setup(missions[i], isMissionGet);
			}

			// チェストないし、及びキューブの出現量を決める。
			this.cubeHolder_.setup(texManager_, null);
			this.chestHolder_.setup(texManager_, null);

			List<BattleResult.EndBattleData.Drop> cubeElems = new List<BattleResult.EndBattleData.Drop>();
			List<BattleResult.EndBattleData.Drop> chestElems = new List<BattleResult.EndBattleData.Drop>();
			var dropList = UserStatus.Instance.btlResult.endBattle.dropList;
			if (dropList != null)
			{
				// Any drop whose catalog category is not Cube is treated as a chest. Every drop id
				// must resolve in the catalog, or the get call fails on it.
				for (int e = 0; e < dropList.Count; ++e)
				{
					uint id = StrId.cnv(dropList[e].id);
					CatalogTableAccessor.Category category = itemTableAccessor.get(id).category;
					if(category== CatalogTableAccessor.Category.Cube)
					{
						cubeElems.Add(dropList[e]);
					}
					else
					{
						chestElems.Add(dropList[e]);
					}
				}
			}
			// Cubes use the default ordering of Drop.
			cubeElems.Sort();
			// Drops without an advantageCharaId come first, then, among equals, those without a
			// perfectBonusCount, then ascending sortPriority. For example, a with advantage 5 and
			// b with 0 returns 1, so a sorts after b. The sortPriority difference is cast to int.
			chestElems.Sort((BattleResult.EndBattleData.Drop a,BattleResult.EndBattleData.Drop b)=>
			{
				if (a.advantageCharaId != 0 && b.advantageCharaId == 0)
				{
					return 1;
				}
				else if (a.advantageCharaId == 0 && b.advantageCharaId != 0)
				{
					return -1;
				}
				else
				{
					if (a.perfectBonusCount != 0 && b.perfectBonusCount == 0)
					{
						return 1;
					}
					else if (a.perfectBonusCount == 0 && b.perfectBonusCount != 0)
					{
						return -1;
					}
					else
					{
						return (int)(a.sortPriority - b.sortPriority);
					}
				}
			}
			);
			// Chest types are passed in the same sorted order so that cover i matches chest i in
			// resetupChestList.
			chestCover_.setup(chestElems.Select((BattleResult.EndBattleData.Drop i) => i.type).ToArray(), 2f);

			// チェストとキューブのリセット
			this.resetupCubeList(1f, cubeElems);
			// Cubes start with view position 1 and chests with 0. Chest i receives cover element
			// i.
			this.resetupChestList(0f, chestElems, chestCover_.Elems);

			// ウィンドウ群のセットアップ
			this.windowSetup(action);

			{
				// 解析ボタンの表示・非表示切り替え
				var isOnlineMode = UserStatus.Instance.battleSetting?.isOnlineMode;
				// The analyze button is hidden only when online mode is explicitly true. A null
				// battleSetting or a null flag leaves it visible.
				var isVisibleAnalyzeBtn = !(isOnlineMode.HasValue && isOnlineMode.Value);
				this.analyzeBtn_.gameObject.SetActive(isVisibleAnalyzeBtn);
				this.analyzeBtn_.OnWindowOpen = () => this.exitButton_.interactable = false;
				// After analysis the window queue is cleared and rebuilt with the same finish
				// action, so overflow checks rerun on the current item and resource state.
				this.analyzeBtn_.OnWindowClose = () =>
				{
					this.exitButton_.interactable = true;
					this.windowList_.forceClear();
					this.windowSetup(action);
				};
			}
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		public void onExit()
		{
			// Closes any open queued windows. Clearing OnWindowClose stops a later analyze-window
			// close from rebuilding the queue after exit.
			this.windowList_.forceClose(false);

			this.analyzeBtn_.OnWindowClose = null;
		}

		/// <summary>
		/// 戻るボタンを押した便乗
		/// </summary>
		/// <returns></returns>
		protected override bool onTappedBackBtnCore()
		{
			return false;
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		/// <param name="dt"></param>
		/// <returns></returns>
		protected override bool update(float dt)
		{
			// If the base update returns false, no animation, input or window processing happens
			// this frame.
			if (!base.update(dt))
			{
				return false;
			}

			// チェストカバーの更新
			bool isFinish =chestCover_.IsFinish;
			this.chestCover_.update(dt);

			// インプットを調べて、ボタンが押されたら強制スキップ。
			this.fInput_.update(this.rootPIC_.IsPointerInside);
			// Only a short tap triggers the skip, and it can do so only once.
			if (!this.isForceFinish_ && this.fInput_.IsLastTapped)
			{
				if (this.fInput_.LastTappedParam.isShortTap)
				{
					this.forceFinish();
				}
			}

			// When both the chest covers and the cube holder are finished, the pointer-checking
			// object is deactivated so the chests can no longer be touched.
			if (this.chestCover_.IsFinish && this.cubeHolder_.IsFinish)
			{
				// もし欠片の演出終了ならチェストを触らないように
				this.rootPIC_.gameObject.SetActive(false);
			}

			// For example, pressing exit while the cubes are still animating force-finishes them,
			// and on a later frame where both report finished, onFinish runs once.
			if (!this.isFinish_ && this.isGoFinish_ && this.chestCover_.IsFinish && this.cubeHolder_.IsFinish)
			{
				// もしおわったなら通知。
				this.onFinish();
			}

			// ウィンドウリストの更新
			this.windowList_.update();

			return true;
		}





		// change sequence.
		private void onClick()
		{
			// isGoFinish_ is set before forceFinish so that update reaches onFinish once the
			// animations report finished. The analyze button is then disabled.
			this.isGoFinish_ = true;
			this.forceFinish();

			this.analyzeBtn_.Interactable = false;
		}

		/// <summary>
		/// Force-finishes each animation only if it has not already finished.
		/// </summary>
		private void forceFinish()
		{
			this.isForceFinish_ = true;
			if(!this.chestCover_.IsFinish)
			{
				this.chestCover_.forceFinish();
			}

			if (!this.cubeHolder_.IsFinish)
			{
				this.cubeHolder_.forceFinish();
			}
		}

		/// <summary>
		/// ウィンドウ群のセットアップ
		/// </summary>
		/// <param name="onFinishCallback"></param>
		private void windowSetup(System.Action onFinishCallback)
		{
			// The finish callback is set before any window is added.
			this.windowList_.setFinishCallback(onFinishCallback);

			var catalogTableAccessor = CatalogTableAccessor.Instance;
			bool isCleard = UserStatus.Instance.btlResult.isCleared;

			// キューブオーバーフローウィンドウの挿入
			if (isCleard)
			{
				// Sums the amounts of every owned item in the Cube category.
				var currentCubeNum = UserStatus.Instance.itemList.Where(x => catalogTableAccessor.get(x.id).category == CatalogTableAccessor.Category.Cube).Select(x => x.amount).Sum();
				var limitCubeNum = UserStatus.Instance.MaxTotalCubeAmount;

				// A notice appears only when the cube total is at the limit and was below it
				// before this stage's cube entries are subtracted. For example, with a limit of
				// 100, a current total of 102 and 5 entries, 97 is below 100, so the notice shows.
				// With a current total of 110, 105 is not below 100, so no notice shows.
				if (limitCubeNum <= currentCubeNum && (currentCubeNum - this.cubeHolder_.ElemNum < limitCubeNum))
				{
					// The option setting chooses between a queued OK dialog and an immediate
					// toast.
					if (global::Config.OptionParameters.Instance.IsShellOverflowWin.Value)
					{
						windowList_.add(() =>
						{
							return SimpleDialog.createOk
							(
								FramePageController.WindowRoot,
								Configs.getMessageStr("P_RESULT_MSG_COM_CUBE_MAX_TITLE"),
								Configs.getMessageStr("P_RESULT_MSG_COM_CUBE_MAX_DESC"),
								(w) => true
							);
						});
					}
					else
					{
						Common.Toast.Root.show(Common.Toast.Mode.Normal, Configs.getMessageStr("P_RESULT_MSG_COM_CUBE_MAX_TOAST"));
					}
				}
			}

			// GoldOverflowWindow, エナジーオーバーフローウィンドウの挿入
			if (isCleard)
			{
				var resource = UserStatus.Instance.resource;

				// A value counts as short once it reaches its maximum. When energy and gold are
				// both at their maximum, one combined notice replaces the two separate ones.
				bool energyIsShort = ((resource.EnergyMax <= resource.Energy));
				bool goldIsShort = ((resource.GoldMax <= resource.Gold));

				if (energyIsShort && goldIsShort)
				{
					if (global::Config.OptionParameters.Instance.IsGoldAnimaOverflowWin.Value)
					{
						windowList_.add(() =>
						{
							return SimpleDialog.createOk
							(
								FramePageController.WindowRoot,
								Configs.getMessageStr("SYSTEM_MSG_OVERFLOW_GOLD_ENERGY_TITLE"),
								Configs.getMessageStr("SYSTEM_MSG_OVERFLOW_GOLD_ENERGY_DESC"),
								(w) => true
							);
						});
					}
					else
					{
						// 自動で閉じるトースト
						Common.Toast.Root.show(Common.Toast.Mode.Normal, Configs.getMessageStr("SYSTEM_MSG_OVERFLOW_GOLD_ENERGY_DESC"));
					}
				}
				else
				{
					if (energyIsShort)
					{
						if (global::Config.OptionParameters.Instance.IsGoldAnimaOverflowWin.Value)
						{
							windowList_.add(() =>
							{
								return SimpleDialog.createOk
								(
									FramePageController.WindowRoot,
									Configs.getMessageStr("SYSTEM_MSG_OVERFLOW_ENERGY_TITLE"),
									Configs.getMessageStr("SYSTEM_MSG_OVERFLOW_ENERGY_DESC"),
									(w) => true
								);
							});
						}
						else
						{
							// 自動で閉じるトースト
							Common.Toast.Root.show(Common.Toast.Mode.Normal, Configs.getMessageStr("SYSTEM_MSG_OVERFLOW_ENERGY_DESC"));
						}
					}

					if (goldIsShort)
					{
						if (global::Config.OptionParameters.Instance.IsGoldAnimaOverflowWin.Value)
						{
							windowList_.add(() =>
							{
								return SimpleDialog.createOk
								(
									FramePageController.WindowRoot,
									Configs.getMessageStr("SYSTEM_MSG_OVERFLOW_GOLD_TITLE"),
									Configs.getMessageStr("SYSTEM_MSG_OVERFLOW_GOLD_DESC"),
									(w) => true
								);
							});
						}
						else
						{
							// 自動で閉じるトースト
							Common.Toast.Root.show(Common.Toast.Mode.Normal, Configs.getMessageStr("SYSTEM_MSG_OVERFLOW_GOLD_DESC"));
						}
					}
				}
			}

			// ライバル申請の表示
			{
				var btlPrm = UserStatus.Instance.battleSetting;
				var btlRes = UserStatus.Instance.btlResult;
				
				// supporterId	ライバル情報が無い場合は、keyがないか、0が入ります。
				// canFollow	ライバル申請可能かの判定結果が入ります。
				if((btlPrm.supporterId ?? 0) != 0 && btlRes.isPlayed && btlRes.isCleared)
				{
					if(btlPrm.supporterId.HasValue && btlPrm.supporterName != null && btlRes.canFollow)
					{
						// The window is built only when the queue reaches it. It passes no close
						// callback, and the id is cast to uint.
						this.windowList_.add(() => FollowWindow.create(
								Game.TexManager,
								null,
								(uint)btlPrm.supporterId.Value,
								btlPrm.supporterName
							)	// ライバル作成ウィンドウ作成
						);
					}
				}
			}
		}

		/// <summary>
		/// 演出完了
		/// </summary>
		private void onFinish()
		{
			// Clears the header title and starts showing the queued windows in order.
			this.isFinish_ = true;
			Common.AegisHeader.Root.Instance.setTitle(null);
			this.windowList_.play();
		}

		/// <summary>
		/// リスト再作成
		/// </summary>
		/// <param name="viewPos"></param>
		private void resetupCubeList(float viewPos, List<BattleResult.EndBattleData.Drop> list)
		{
			// The holder is emptied first, so calling this again replaces the list instead of
			// adding to it.
			this.cubeHolder_.removeAll();

			for (int i = 0; i < list.Count; ++i)
			{
				var add = new CubeHolder.ElemInfo(list[i].id, list[i].amount, list[i].type);
				this.cubeHolder_.push(add);
			}
			this.cubeHolder_.resetViewPos(viewPos);
			this.cubeHolder_.setPlayTime();
		}

		private void resetupChestList(float viewPos, List<BattleResult.EndBattleData.Drop> list, ChestCovers.Elem[] elems)
		{
			this.chestHolder_.removeAll();

			for (int i = 0; i < list.Count; ++i)
			{
				// If there are more chests than cover elements, the extra chests get a null cover.
				this.chestHolder_.push(new ChestHolder.ElemInfo(list[i].id, list[i].amount, list[i].type, list[i].advantageCharaId, i < elems.Length ? elems[i] : null, list[i].perfectBonusCount));
			}
			this.chestHolder_.resetViewPos(viewPos);
			this.chestHolder_.setupBonusView();
		}

		[Serializable]
		private class Mission {
			public GameObject off;
			public GameObject on;
			public GameObject already;
			public UITextEx text;

			/// <summary>
			/// Shows the mission text in its not-obtained state. The other overload then corrects
			/// the state.
			/// </summary>
			public void setup(BattleStartSetting.Mission mission)
			{
				this.text.text = mission.text;
				this.off.SetActive(true);
				this.on.SetActive(false);
				this.already.SetActive(false);
			}

			/// <summary>
			/// A mission cleared earlier shows only already. One obtained in this battle shows on.
			/// Any other shows off. For example, isGet true with isCleard false shows on.
			/// </summary>
			public void setup(BattleStartSetting.Mission mission, bool isGet)
			{
				this.setup(mission);
				this.off.SetActive(!isGet && !mission.isCleard);
				this.on.SetActive(isGet && !mission.isCleard);
				this.already.SetActive(mission.isCleard);
			}
		}

		[Serializable]
		private class Layer {
			public RectTransform obj;
			public bool row2use;
			public float row2Pos;
			public float row2Height;
			public bool row3use;
			public float row3Pos;
			public float row3Height;

			/// <summary>
			/// Only the y position and height change; x is kept. The raw3 argument selects the row3
			/// values and hides the object if the chosen use flag is false.
			/// </summary>
			public void setup(bool raw3)
			{
				this.obj.gameObject.SetActive(!raw3 ? this.row2use : this.row3use);
				this.obj.anchoredPosition = new Vector2(this.obj.anchoredPosition.x, !raw3 ? this.row2Pos : this.row3Pos);
				this.obj.sizeDelta = new Vector2(this.obj.sizeDelta.x, !raw3 ? this.row2Height : this.row3Height);
			}
		}
	}
}
