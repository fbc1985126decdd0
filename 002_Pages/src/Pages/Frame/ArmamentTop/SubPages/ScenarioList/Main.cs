/*
 * Shows one actress's scenarios in two tabbed lists, main and sub, lets the user switch to another
 * actress through a selector panel, and plays a chosen scenario. StaticParameters fetches every
 * scenario from the web API before the page opens. setup filters that list by the current actress,
 * builds holder element infos, and wires the buttons, tabs, sort window and first-play tutorial. A
 * tap on a scenario leads to playScenario, whose coroutine fades out, calls the start API, runs
 * the scenario player, shows rewards, calls the end API, patches the cached lists with the
 * modified scenarios and rebuilds the holders. scenarioList_ and mParams_.AllScenarios are shared
 * state that setup, the selector's submit button and the coroutine all rewrite.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Sub.UI.FastScrollHolder;
using UniRx;
using Common;
using UI;
using page = Pages.Frame.ArmamentTop.SubPages.ScenarioList;
using pageBase = Common.PageLayout.SubPageBaseT<Pages.Frame.ArmamentTop.SubPages.ScenarioList.Main, Pages.Frame.ArmamentTop.SubPages.ScenarioList.Main.StaticParameters, UserData.Chara, Pages.Frame.ArmamentTop.SubPages.ScenarioList.Main.StaticParameters>;
using charaSelect = Pages.Frame.ArmamentTop.SubPages.ScenarioList.CharaSelect;
using holder = Pages.Frame.ArmamentTop.SubPages.ScenarioList.Holder;
using WebApi.Decoder;
using Kite;
using WebApi.Decoder.Api.Scenario;
using ConstValue = Kite.BCInterpreterBuilder.ConstValue;
using PMath;

namespace Pages.Frame.ArmamentTop.SubPages.ScenarioList
{
	[AddComponentMenu("Pages/Frame/ArmamentTop/SubPages/ScenarioList/Main")]
	public sealed class Main : pageBase
	{
		#region Inspector
		[SerializeField]
		TexClusterForImage.ImageWithTexCluster charaImage_;
		[SerializeField]
		Color imageColor_ = new Color32 (20, 69, 18, 255);
		[SerializeField]
		UIButtonEx resumeBtn_;
		[SerializeField]
		UITextEx lvView_;
		[SerializeField]
		CanvasGroup scenarioCanvasGroup_;
		[SerializeField]
		ScenarioHolder mainScenarioHolder_;
		[SerializeField]
		ScenarioHolder subScenarioHolder_;
		[SerializeField]
		Common.UI.TabButton.Root scenarioTab_;
		[SerializeField]
		Common.MiniAlertMark.Handler
		mainScenarioNew_,
		subScenarioNew_;
		[SerializeField]
		UITextEx noMainScenario_;
		[SerializeField]
		UITextEx noSubScenario_;
		[SerializeField]
		NamePlate namePlate_;
		[SerializeField]
		UI.NumericText.Root apView_;
		[SerializeField]
		UI.NumericText.Root lpView_;
		
		[SerializeField]
		UIFlipButton charaChangeBtn_;
		[SerializeField]
		Animator charaSelecterAnim_;
		[SerializeField]
		GameObject charaSelecter_;
		[SerializeField]
		Common.CatalogHolder.ScrollHolder_Old charaHolder_;
		[SerializeField]
		UIFlipButton
			charaSubmitBtn_;
		[SerializeField]
		UIFlipButton charaCancelBtn_;
		[SerializeField]
		UIFlipButton charaSortBtn_;
		[SerializeField]
		UITextEx
			sortType_;
		[SerializeField]
		UITextEx
			sortAscDsc_;
		[SerializeField]
		UIImageEx charImageColor_;
		#endregion

		/// <summary>
		/// Holds data loaded before the page is shown and is then handed to setup, which reads
		/// AllScenarios from it.
		/// </summary>
		public class StaticParameters : pageBase.StaticParametersBase
		{
			List<ComuScenario> allScenario_;
			List<string> notProgress_;

			public StaticParameters()
			{
				// Only notProgress_ is created here, so NotProgress is non-null from the start
				// while AllScenarios stays null until preLoadingProcess has received its response.
				notProgress_ = new List<string> ();
			}
			
			#region implement
			public override string PrefabName { get { return "ArmamentSubPageScenarioList"; } }
			public override string BgPrefabName { get { return "SubPageBgScenario"; } }
			public override string BgmName { get { return "bgm_episode_page"; } }
			public override string Title { get { return nmlTitle ("SCENALST"); } }
			
			public override IObservable<StaticParameters> preLoadingProcess (UserData.Chara chara)
			{
				// Do stores the converted response as a side effect, and SelectMany then emits
				// this object, so the page base receives the parameters already filled.
				return WebApi.Caller.api_scenario_get_list (null, null, false)
					.Do (res => {
						var at = Singleton<Actress_ScenarioTableAccessor>.Instance;
						allScenario_ = res.Result.Scenarios.Actress.Select (x => new ComuScenario(x)).ToList ();
						// The null check skips every scenario that is not locked, because
						// ComuScenario fills lockReason only for the Lock status; each
						// ShortQuest-locked scenario adds its required-sections value to
						// notProgress_.
						notProgress_ = allScenario_.Where (x => x.lockReason != null && x.lockReason.Contains (holder.ElemInfo.LockReason.ShortQuest))
									.Select (x => at.getRequiredSections (x.scenarioUId)).ToList ();
					})
					.SelectMany (_ => Observable.Return (this));
			}
			#endregion
			
			/// <summary>
			/// Runs only when the garbage collector finalizes the object; it empties and drops both
			/// lists.
			/// </summary>
			~StaticParameters ()
			{
				if (allScenario_ != null) {
					allScenario_.Clear ();
				}
				allScenario_ = null;
				if (notProgress_ != null) {
					notProgress_.Clear ();
				}
				notProgress_ = null;
			}
			
			public List<string> NotProgress { get { return notProgress_; } }
			
			public List<ComuScenario> AllScenarios { get { return allScenario_; } }
		}

		/// <summary>
		/// A converted copy of one server scenario record, keyed by the uint form of its string id.
		/// </summary>
		public class ComuScenario
		{
			public readonly uint scenarioUId;
			public readonly holder.ElemInfo.Status status;
			public readonly List<holder.ElemInfo.LockReason> lockReason;
			public readonly int type;
			public readonly bool premiseWarning;

			public ComuScenario (CommonScenarioType commonType)
			{
				// StrId.cnv turns the string id into the uint key that the table accessors and
				// holders compare against.
				scenarioUId = StrId.cnv (commonType.ScenarioId);
				// Status and lock reasons are cast through int, so the holder enums must match the
				// server enum values number for number.
				status = (holder.ElemInfo.Status)(int)commonType.Status;
				// For any status other than Lock, lockReason stays null, so every reader has to
				// null-check it.
				if (status == holder.ElemInfo.Status.Lock) {
					lockReason = commonType.Reasons.Select (x => (holder.ElemInfo.LockReason)(int)x).ToList ();
				}
				type = (int)commonType.Type;
				// A missing PremiseWarning counts as false.
				premiseWarning = commonType.PremiseWarning.HasValue && commonType.PremiseWarning.Value;
			}
		}

		#region variable
		/// <summary>
		/// Subset of mParams_.AllScenarios whose target actress is actId_; it is rebuilt on an
		/// actress change and patched in place by the play coroutine.
		/// </summary>
		List<ComuScenario> scenarioList_;
		StaticParameters mParams_;
		/// <summary>
		/// Non-null while a scenario plays; it is disposed when the coroutine completes, when a new
		/// play starts, or in OnDestroy.
		/// </summary>
		IDisposable playScenarioHandle_;
		/// <summary>
		/// newCharaInfo_ is the pending pick inside the selector, and selectCharaInfo_ is the
		/// confirmed one that cancel restores.
		/// </summary>
		charaSelect.ElemInfo newCharaInfo_;
		charaSelect.ElemInfo selectCharaInfo_;
		/// <summary>
		/// The progress-shortage tap path changes charaId_ without touching actId_, so the two can
		/// refer to different actresses.
		/// </summary>
		uint actId_;
		uint charaId_;
		Common.SortFilterWin.SaveData sortSaveData_;
		Common.SortFilterWin.SortList sortList_;
		const string SORT_SAVE_NAME = "ScenarioList";
		const string SORT_ID = "SORT_SCENARIO_CHARA";
		#endregion

		#region implementation

		public override bool IsVisibleSubmitBtn{ get{ return false; }}

		/// <summary>
		/// Order matters here: mParams_ and actId_ are set before the element infos are built, both
		/// holders get their tap callbacks before the first refreshList, and createCharaHolder_
		/// assigns newCharaInfo_ and selectCharaInfo_ that the selector buttons later read.
		/// </summary>
		public void setup (TexClusterForImage.ManagerRoot texManager, UserData.Chara charaSetting, StaticParameters mParams)
		{
			var ct = Singleton<CatalogTableAccessor>.InstanceOrNull;
			mParams_ = mParams;
			if (charaSetting == null) {
				Diagnostics.Error.stop ();
			}
			var mTbl = Singleton<MessageTableAccessor>.Instance;
			var actTbl = Singleton<ActressTableAccessor>.Instance;
			var ct2 = Singleton<Chara_BaseTableAccessor>.Instance;

			Common.AegisHeader.Root.Instance.IsVisible = true;
			namePlate_.show (charaSetting.Id);
			// AP and LP come from the actress entry keyed by the character's ActressId, not from
			// the character itself.
			apView_.setValue ((double)UserStatus.Instance.actressList [charaSetting.ActressId].AP);
			lpView_.setValue ((double)UserStatus.Instance.actressList [charaSetting.ActressId].LP);
			
			actId_ = charaSetting.ActressId;
			charaId_ = charaSetting.Id;

			charaImage_.setup(texManager);
			lvView_.text = string.Format (mTbl.getMessage ("P_ARMATOP_MSG_SCENALIST_CHARA_LV"), charaSetting.LvData.Lv);

			setImageColor ();

			mainScenarioNew_.setup (Common.MiniAlertMark.Body.Mode.AlertMark);
			subScenarioNew_.setup (Common.MiniAlertMark.Body.Mode.AlertMark);
			
			// The sound effect id is hashed once and reused by every tap handler below.
			var seName = PMath.CRC32.compute ("button_positive");
			
			// ソート設定
			sortList_ = new Common.SortFilterWin.SortList ();
			// The sort state is stored under SORT_SAVE_NAME with no filter setting, and its sort
			// setting is created from SORT_ID.
			sortSaveData_ = new Common.SortFilterWin.SaveData (SORT_SAVE_NAME, null, sortList_.createSortSetting (SORT_ID));
			
			// メインストーリーとそれ以外に分ける
			var st = Singleton<Actress_ScenarioTableAccessor>.Instance;
			scenarioList_ = (from x in mParams.AllScenarios
							 where st.getTarget (x.scenarioUId) == actId_
							select x).ToList ();
			var infos = (from i in scenarioList_
				select new holder.ElemInfo (i, actId_, mParams_)).ToArray ();

			// キャラリストのソート順
			Func<UserData.Chara, UserData.Chara, int> charaListSortFunc_ = (x, y) => {
				var xlin = ct.get(x.Id);
				var ylin = ct.get(y.Id);
				var result = ylin.rarity - xlin.rarity;
				if (result != 0) return result;
				return (int)(xlin.sortPriority - ylin.sortPriority);
			};
			
			// ストーリー開始チェック
			Action<holder.ElemInfo> confirmStageProgress_ = info => {
				// Yes plays the scenario, and the other two callbacks only close the dialog.
				var stageName = info.getQuestStageName ();
				var win = Sub.UI.SimpleWindow.SimpleDialog.createYesNo (FramePageController.WindowRoot,
					Configs.getMessageStr ("P_ARMATOP_MSG_SCENALIST_LOCK_STAGE_WARN"),
					string.Format (Configs.getMessageStr ("P_ARMATOP_MSG_SCENALIST_LOCK_STAGE_DESC"),
						               stageName), a => {
					playScenario (info);
					return true;
				}, _ => true, _ => true);
			};
			
			// ビューアへ
			Action<holder.ElemInfo, Action> onScenarioTap_ = (info, notOpenFunc) => {
				// The premise warning is checked first, so it shows its dialog even for an open
				// scenario; only a scenario that is neither warned nor open shows the toast and
				// runs notOpenFunc.
				if (info.IsPremiseWarning) {
					confirmStageProgress_ (info);
				} else if (info.IsOpen) {
					Sound.Player.playSE (seName);
					playScenario (info);
				} else {
					Common.Toast.Root.show (Common.Toast.Mode.Normal, mTbl.getMessage ("P_ARMATOP_MSG_SCENALIST_NOT_OPEN"));
					notOpenFunc ();
				}
			};
			
			// In the main list, a not-open scenario blocked by progress shortage switches the
			// shown character to the best-sorted required character, updating image, name plate
			// and level but leaving actId_, AP, LP and the list unchanged.
			mainScenarioHolder_.setup (texManager_, info => {
				onScenarioTap_ (info,
					() => {
						// 進行度不足なら必要なキャラへ切り替え
						if (info.IsProgressShortage) {
							var requiredCharas = info.getRequiredChara ();
							// Sorting with the same comparator as the selector puts the
							// highest-rarity character at index 0, and an empty result leaves the
							// view as it was.
							requiredCharas.Sort ((x, y) => charaListSortFunc_ (x, y));
							if (requiredCharas.Count > 0) {
								charaId_ = requiredCharas [0].Id;
								setCharaImage ();
								namePlate_.hide ();
								namePlate_.show (charaId_);
								lvView_.text = string.Format (mTbl.getMessage ("P_ARMATOP_MSG_SCENALIST_CHARA_LV"), UserStatus.Instance.characterList[charaId_].LvData.Lv);
							}
						}
					});
			});
			// Sub-list scenarios that are not open get only the toast, because their fallback is
			// empty.
			subScenarioHolder_.setup (texManager_, info => {
				onScenarioTap_ (info,
					() => {
						
					});
			});
			// リスト更新
			refreshList (infos, 0, 0);

			// リスト初期化
			mainScenarioHolder_.resetViewPos (mainScenarioHolder_.findNewPos ());
			// Both holders were filled at offset 0 and now jump to the position that findNewPos
			// returns for each of them.
			subScenarioHolder_.resetViewPos (subScenarioHolder_.findNewPos ());
			
			// キャラ変更
			//==========
			// キャラ画像
			setCharaImage ();
			
			// キャラリスト生成
			charaHolder_.setup (texManager, chaInfo => {
				// Moves the selected flag from the previous pending pick to the tapped element,
				// which must be a charaSelect.ElemInfo for the cast to hold.
				newCharaInfo_.isSelected = false;
				newCharaInfo_ = (charaSelect.ElemInfo)chaInfo;
				newCharaInfo_.isSelected = true;
				Sound.Player.playSE (seName);
			});
			var at = Singleton<Actress_ScenarioTableAccessor>.InstanceOrNull;
			// Emits one entry per actress that owns at least one character, using the first
			// character after sorting as its representative, and flags it when any scenario
			// targeting that actress has the New status.
			Action<Func<UserData.Chara, UserData.Chara, int>, Action<charaSelect.ElemInfo>> createCharaHolder_ = (charaSortFunc, cb) => {
				// キャラ生成
				var actList = UserStatus.Instance.actressList;
				foreach (var act in actList.Select (x => x.Value)) {
					var charaList = UserStatus.Instance.characterList.Select (x => x.Value)
											  .Where (x => x.ActressId == act.Id).ToList ();
					if (charaList.Count == 0)
						continue;
					// キャラをソート
					charaList.Sort ((x, y) => charaSortFunc (x, y));
					var hasNew = mParams.AllScenarios.Where (x => at.getTarget (x.scenarioUId) == act.Id &&
					             x.status == holder.ElemInfo.Status.New).Count () > 0;
					var chaInfo = new charaSelect.ElemInfo (charaList [0], hasNew);
					cb (chaInfo);
					// 現在の選択キャラを記録
					if (chaInfo.ActressId == charaSetting.ActressId) {
						newCharaInfo_ = chaInfo;
						newCharaInfo_.isSelected = true;
						selectCharaInfo_ = chaInfo;
					}
				}
			};
			createCharaHolder_ (charaListSortFunc_, chaInfo => {
				// Each entry is pushed with the saved sort direction and the sort function for the
				// saved order.
				charaHolder_.push (chaInfo, sortSaveData_.sortSetting.currentIsAsc, sortList_.getSortFunc (sortSaveData_.sortSetting.currentOrder));
			});
			// Cancel drops the pending pick and restores the confirmed one; its selected flag is
			// raised again when the selector next opens.
			charaCancelBtn_.onClick.AddListener (() => {
				newCharaInfo_.isSelected = false;
				newCharaInfo_ = selectCharaInfo_;
				charaSelecterAnim_.SetTrigger ("Out");
			});
			// 確定ボタン
			charaSubmitBtn_.onClick.AddListener (() => {
				var info = newCharaInfo_;
				// Submitting the current character again only plays the Out animation.
				if (info.id != charaId_ || actId_ != info.ActressId) {
					charaId_ = info.id;
					actId_ = info.ActressId;
					// ★に保存
					selectCharaInfo_ = newCharaInfo_;
					setImageColor ();
					lvView_.text = string.Format (mTbl.getMessage ("P_ARMATOP_MSG_SCENALIST_CHARA_LV"), UserStatus.Instance.characterList[charaId_].LvData.Lv);
					namePlate_.hide ();
					namePlate_.show (info.id);
					apView_.setValue ((double)UserStatus.Instance.actressList [actId_].AP);
					lpView_.setValue ((double)UserStatus.Instance.actressList [actId_].LP);
					// Rebuilt from AllScenarios, which the play coroutine keeps up to date, so the
					// new actress's list reflects scenarios played earlier.
					scenarioList_ = (from x in mParams.AllScenarios
					                 where at.getTarget (x.scenarioUId) == actId_
					                 select x).ToList ();
					// The parameterless refreshList keeps the old scroll positions, which the two
					// resetViewPos calls below then override.
					refreshList ();
					// ページ移動時はここで初期位置決定
					mainScenarioHolder_.resetViewPos (mainScenarioHolder_.findNewPos ());
					subScenarioHolder_.resetViewPos (subScenarioHolder_.findNewPos ());
					setCharaImage ();
				}
				charaSelecterAnim_.SetTrigger ("Out");
			});
			// The selector stays hidden until the change button activates it.
			charaSelecter_.SetActive (false);
			
			//タブ切り替え
			scenarioTab_.onChanged = (src, dst) => {
				ScenarioHolder externalEntity;
				ScenarioHolder mainEntity;
				bool showSub;
				if (dst == 0) {
					externalEntity = subScenarioHolder_;
					mainEntity = mainScenarioHolder_;
					showSub = false;
				} else {
					externalEntity = mainScenarioHolder_;
					mainEntity = subScenarioHolder_;
					showSub = true;
				}
				externalEntity.hide (false, showSub);
				mainEntity.hide (true, showSub);
				mainEntity.show (false, showSub);
			};
			// The handler is called directly, so the first tab's visibility is applied without
			// waiting for a change event.
			scenarioTab_.selectedIndex = 0; scenarioTab_.onChanged (0, 0);
			
			//変更シーケンス
			charaChangeBtn_.onClick.AddListener (() => {
				// After a cancel, newCharaInfo_ equals the confirmed pick, so this raises its flag
				// again; refreshParam runs before the In animation starts.
				newCharaInfo_.isSelected = true;
				Sound.Player.playSE (seName);
				charaSelecter_.SetActive (true);
				charaHolder_.refreshParam ();
				charaSelecterAnim_.SetTrigger ("In");
			});
			
			resumeBtn_.onClick.AddListener (() => {
				// Opens details for charaId_, which can be a required character picked through the
				// progress-shortage path.
				var chara = UserStatus.Instance.characterList[charaId_];
				Common.DetailWin.Chara.Body.create (FramePageController.WindowRoot, chara);
			});
			//==========
			
			// ソートラベル設定
			setSortLabel ();
			
			// ソート・フィルターウィンドウ
			charaSortBtn_.onClick.AddListener (() => {
				// Ignores the tap while no sort save data exists.
				if (sortSaveData_ == null) {
					return;
				}
				Common.SortFilterWin.Body.create (
					FramePageController.WindowRoot, texMngr:texManager,
					onSubmit:
					filWin => {
						var sortSetting = filWin.getCurrentSort ();
						var elements = new List<charaSelect.ElemInfo> ();
						// Representatives are picked here by rarity alone, without the
						// sortPriority tie-break used at first build; the list is rebuilt with the
						// submitted setting, and that setting is saved before the labels refresh.
						createCharaHolder_ ((x, y) => ct.get(y.Id).rarity - ct.get(x.Id).rarity, chaInfo => {
							elements.Add (chaInfo);
						});
						// シートリセット
						setCatHolder (elements, sortSetting);
						sortSaveData_.sortSetting = sortSetting;
						sortSaveData_.save ();
						
						// ソートラベル設定
						setSortLabel ();
					},
					onBackBtn:null, filterSetting:sortSaveData_.filterSetting,
					sortSetting:sortSaveData_.sortSetting);
			});
			
			// 初プレイ---------
			if (UserStatus.Instance.tutorialData.CurMainProg.compare ("main_1stCommu") == 0L) {
				// Runs only while the main tutorial progress equals "main_1stCommu"; the lookup
				// returns the main-list element whose info id matches the converted id, and First
				// throws when no such element exists.
				Func<holder.Elem> getMainElem1st = () => {
					var cid = StrId.cnv ("WBAAZS01_002_msn_001");
					var elems = mainScenarioHolder_.GetComponentsInChildren<holder.Elem> ();
					var elem = elems
						.Where (x => {
							if (x.Info == null)
								return false;
							if (x.Info.id == cid)
								return true;
							return false;
						})
						.First ();
					return elem;
				};
				var tutoM = Common.TutorialMask.Root.Instance;
				// Each step waits one second before showing the voice line and then the arrow, and
				// the final step plays the pointed scenario; AddTo ends the chain when this
				// GameObject is destroyed.
				Observable.ReturnUnit ()
					.SelectMany (tutoM.blockWaitSt (1.0, () => tutoM.showHitokoe_OLD ("cbase_005_01", "MAIN_KOE_300_20_1")))
					.SelectMany (tutoM.blockWaitSt (1.0, () => tutoM.showArrow (getMainElem1st (), "SCENARIO_SELECT_UNREAD", true,
						Common.TutorialMask.Arrow.Mode.BlockAndNotTellTgt)))
					.Subscribe (_ => playScenario (getMainElem1st ().Info))
					.AddTo (gameObject);
			}
		}
		#endregion
		
		#region functions
		/// <summary>
		/// The first three entries of the table's color become RGB, and alpha is fixed at 255.
		/// </summary>
		void setImageColor ()
		{
			var ct = Singleton<ActressTableAccessor>.InstanceOrNull;
			var imageColor = ct.getImageColor (actId_);
			imageColor_ = new Color32 (imageColor [0], imageColor [1], imageColor [2], 255);
		}

		void setCharaImage ()
		{
			var ct = Singleton<Chara_BaseTableAccessor>.InstanceOrNull;
			var path = ct.getImage(charaId_);
			// The same path is passed as both load arguments.
			charaImage_.load (path, path);
		}
		
		/// <summary>
		/// Does its own work only when the base update returns true: it copies the actress color
		/// and ticks both alert marks.
		/// </summary>
		protected override bool update (float dt)
		{
			if (!base.update (dt))
				return false;

			charImageColor_.color = imageColor_;
			mainScenarioNew_.update (dt);
			subScenarioNew_.update (dt);
			return true;
		}
		
		/// <summary>
		/// Saves both scroll offsets, clears the holders and rebuilds the infos from scenarioList_,
		/// so a refresh keeps the user's place.
		/// </summary>
		void refreshList ()
		{
			// 現在位置を退避
			var mainPos = mainScenarioHolder_.ViewPos;
			var subPos = subScenarioHolder_.ViewPos;
			mainScenarioHolder_.removeAll ();
			subScenarioHolder_.removeAll ();
			var infos = (from i in scenarioList_
					select new holder.ElemInfo (i, actId_, mParams_)).ToArray ();
			refreshList (infos, mainPos, subPos);
		}

		/// <summary>
		/// Infos are split by isActressScenario and New ones are counted per side; with two New
		/// main infos and one read sub info, the marks show 2 and 0, and an empty side shows its
		/// no-data label.
		/// </summary>
		void refreshList (holder.ElemInfo[] infos, float mainPos, float subPos)
		{
			int newMain = 0;	// New数
			int newSub = 0;		// New数
			foreach (var info in infos) {
				if (info.isActressScenario) {
					mainScenarioHolder_.push (info);
					if (info.IsNew) {
						newMain++;
					}
				} else {
					subScenarioHolder_.push (info);
					if (info.IsNew) {
						newSub++;
					}
				}
			}
			// お知らせ更新
			mainScenarioNew_.Body.amount = newMain;
			subScenarioNew_.Body.amount = newSub;
			// 現在位置を再設定
			mainScenarioHolder_.resetViewPos (mainPos);
			subScenarioHolder_.resetViewPos (subPos);
			// 情報なし表示
			noMainScenario_.gameObject.SetActive (mainScenarioHolder_.ElemNum == 0);
			noSubScenario_.gameObject.SetActive (subScenarioHolder_.ElemNum == 0);
		}
		
		void setSortLabel ()
		{
			// The order label key comes from the sort list, and the direction label is the
			// ascending or descending key.
			sortType_.text = Configs.getMessageStr (sortList_.getOrderLabel (sortSaveData_.sortSetting.currentOrder));
			sortAscDsc_.text = Configs.getMessageStr (sortSaveData_.sortSetting.currentIsAsc ? "SYSTEM_MSG_SORT_FLT_WIN_SORT_LABEL_ASC" : "SYSTEM_MSG_SORT_FLT_WIN_SORT_LABEL_DSC");
		}
		
		/// <summary>
		/// Clears the holder and scrolls to the top before pushing, so the new order starts from
		/// the beginning.
		/// </summary>
		void setCatHolder (IEnumerable<charaSelect.ElemInfo> elements, Common.SortFilterWin.SortChunk.Setting sortSetting)
		{
			charaHolder_.removeAll ();
			charaHolder_.resetViewPos (0);
			foreach (var info in elements) {
				charaHolder_.push (info, sortSetting.currentIsAsc, sortList_.getSortFunc (sortSetting.currentOrder));
			}
		}
		
		/// <summary>
		/// While the selector is open, back acts as cancel and returns false; otherwise it returns
		/// true.
		/// </summary>
		protected override bool onTappedBackBtnCore ()
		{
			if (charaSelecter_.activeSelf) {
				charaCancelBtn_.forcePress ();
				Common.BackKeyChecker.tellBackKeyProcIsDone ();
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// Disposing the handle ends the running scenario coroutine through its cancellation token,
		/// and the header is made visible again.
		/// </summary>
		void OnDestroy ()
		{
			if (playScenarioHandle_ != null) {
				playScenarioHandle_.Dispose ();
				playScenarioHandle_ = null;
			}
			Common.AegisHeader.Root.Instance.IsVisible = true;
		}
		
		/// <summary>
		/// New scenarios play at once, and any other status first asks to confirm a replay that
		/// names the scenario's title.
		/// </summary>
		void playScenario (holder.ElemInfo info)
		{
			// 再生
			Action playCoreProc = () => {
				// A handle that is still set means a play is already running; it is disposed and a
				// warning is logged.
				if (playScenarioHandle_ != null) {
					playScenarioHandle_.Dispose ();
					Diagnostics.Error.warn ();
				}
				playScenarioHandle_ = 
					Observable.FromCoroutine (cancel => {
						scenarioCanvasGroup_.blocksRaycasts = false;
						charaSelecter_.SetActive (false);
						return playScenario (charaId_, info.isActressScenario, info.id, info.scenarioScriptName, (info.Stat == holder.ElemInfo.Status.RewardDone), cancel);
					}, false)
					.Subscribe (_ => {
						playScenarioHandle_.Dispose ();
						playScenarioHandle_ = null;
						scenarioCanvasGroup_.blocksRaycasts = true;
					});
			};
			if (info.IsNew) {
				playCoreProc ();
			} else {
				Sub.UI.SimpleWindow.SimpleDialog.createOkCancel (FramePageController.WindowRoot, string.Empty,
				                          string.Format (Configs.getMessageStr ("P_ARMATOP_MSG_SCENALIST_REPLAY"), info.title), a => {
					playCoreProc ();
					return true;
				}, a => {
					return true;
				}, a => {
					return true;
				});
			}
		}

		/// <summary>
		/// Fades out, starts the scenario on the server, plays it, shows rewards, ends it on the
		/// server, offers the gacha point window, rebuilds the list and fades back in; cancellation
		/// is checked after each wait except the reward and gacha windows.
		/// </summary>
		IEnumerator playScenario (uint cbaseHash, bool isActress, uint scenarioHash, string scriptName, bool isClear, CancellationToken cancel)
		{
			// Fades to 1 over 0.25 seconds, and the loop waits frame by frame until the fader
			// stops.
			Foreground.Instance.UniversalFader.play (1.0f, 0.25f, null, true);
			while (Foreground.Instance.UniversalFader.IsRunning) {
				yield return null;
				if (cancel.IsCancellationRequested) 	yield break;
			}
			
			var cbtid = Singleton<Chara_BaseTableAccessor>.Instance.getKeyFromHash (cbaseHash);
			var aTbl = Singleton<Actress_ScenarioTableAccessor>.Instance;
			var scenarioId = aTbl.getId(scenarioHash);

			// Folds server-modified scenarios into scenarioList_ and AllScenarios, unlocks the
			// following sub scenario once its prerequisite is read, and clears the selector's new
			// flag for an actress with no New scenarios left.
			Action<IList<CommonScenarioType>> modifiyList = list => {
				foreach (var i in list) {
					var hasReplaced = false;
					for (var j = 0; j < scenarioList_.Count; ++j) {
						if (StrId.cnv (i.ScenarioId) == scenarioList_ [j].scenarioUId) {
							scenarioList_ [j] = new ComuScenario (i);
							hasReplaced = true;
							
							// All
							var uid = StrId.cnv (i.ScenarioId);
							// Remove followed by Add moves the replaced entry to the end of
							// AllScenarios, so that list's order changes after each play.
							var src = mParams_.AllScenarios.Where (x => x.scenarioUId == uid).FirstOrDefault ();
							if (src != null) {
								mParams_.AllScenarios.Remove (src);
								var newComuScenario = scenarioList_ [j];
								mParams_.AllScenarios.Add (newComuScenario);
								// The following scenario is the sub-list element in the same group
								// whose sortPriority equals this scenario's index plus 1; for
								// index 2, that is the element with sortPriority 3.
								var dstHolder = subScenarioHolder_.Elements.Where (x => aTbl.getScenarioGroup (x.id) == aTbl.getScenarioGroup (uid) && x.sortPriority == aTbl.getIndex (uid) + 1).FirstOrDefault ();
								if (dstHolder != null) {
									if (newComuScenario.status == holder.ElemInfo.Status.AlreadyRead || newComuScenario.status == holder.ElemInfo.Status.RewardDone) {
										// The null-conditional call covers elements that are not
										// locked and so have no lockReason; an element that is
										// locked and has no reasons left becomes New.
										dstHolder.lockReason?.Remove (holder.ElemInfo.LockReason.ShortScenario);
										if (dstHolder.Stat == holder.ElemInfo.Status.Lock && dstHolder.lockReason.Count == 0) {
											dstHolder.forceNew ();
										}
									}
								}
							}
							break;
						}
					}
					// Ids that the page has not seen before are appended to both lists.
					if (!hasReplaced) {
						var add = new ComuScenario (i);
						scenarioList_.Add (add);
						mParams_.AllScenarios.Add (add);
					}
	
					// Mainの新規ストーリー数を再計算	
					var dstChara = charaHolder_.Elements.Cast<charaSelect.ElemInfo>().Where(x => x.ActressId == aTbl.getTarget(i.ScenarioId)).FirstOrDefault ();
					if (dstChara != null && mParams_.AllScenarios.Where (x => aTbl.getTarget (x.scenarioUId) == dstChara.ActressId && x.status == holder.ElemInfo.Status.New).Count () == 0) {
						dstChara.allRead ();
					}
				}
			};
			
			// rewards stays null until the start callback runs, and the wait loop below treats
			// that null as not ready.
			WebApi.Decoder.CommonRewardType[] rewards = null;
			bool wait = false;
			// Wraps the callback-style start call in an observable that completes once;
			// Disposable.Empty means cancelling the coroutine does not abort the request itself.
			var startObs = Observable.Create<Unit> (obs => {
				WebApi.Caller.api_scenario_start_scenario (new Dictionary<string, object> { { "unit_id", cbtid }, { "scenario_id", aTbl.getId (scenarioHash) } },
					r => {
						rewards = r.Result.Rewards.ToArray ();
						modifiyList (r.Result.ModifiedScenarios.Actress);
						obs.OnNext (Unit.Default);
						obs.OnCompleted ();
					}).Subscribe ();
				return Disposable.Empty;
			});
			// Waits for both the start response and a garbage collection pass.
			yield return Observable.WhenAll (startObs, Game.gcCollectAsObservable ()).StartAsCoroutine (cancel);
			if (cancel.IsCancellationRequested) 	yield break;

			// The script gets the scenario's tips and a Scenario_Clear_Flag constant of 1 when the
			// scenario already had its reward, else 0.
			var tips = aTbl.getTips (scenarioHash);
			var constValues = new Dictionary<string, ConstValue> {
				{ "Scenario_Clear_Flag", new ConstValue (isClear ? 1 : 0) }
			};
			wait = true;
			ServiceLocator<Scenario.ScenarioPlayer>.Instance.request (scriptName,
				() => {
					wait = false;
				}, true,
				false, false, texManager_, string.Empty, null, null, null, constValues,
				true, tips, Singleton<global::Config.OptionParameters>.Instance.IsForce9x16Mode.Value == 2, null);
			// Both the player's completion callback and the start response are needed, in
			// whichever order they arrive.
			while (wait || rewards == null) {
				yield return null;
				if (cancel.IsCancellationRequested)		yield break;
			}

			// The reward window opens only when there are rewards, and its wait loop does not
			// check cancellation.
			if (rewards.Length > 0) {
				wait = true;
				Common.RewardWin.Body.createForScenario (texManager_, rewards, () => {
					wait = false;
				}, null);
				while (wait) {
					yield return null;
				}
			}
			
			// The connecting effect stays up until the end response arrives, where its handle is
			// disposed.
			var handle = Common.LoadingEffect.play (Common.LoadingEffect.Type.Connecting);
			var endObs = Observable.Create<Unit> (obs => {
				WebApi.Caller.api_scenario_end_scenario (new Dictionary<string, object> { { "type", isActress ? 1 : 0 }, { "scenario_id", scenarioId } },
					ret => {
						handle.Dispose ();
						handle = null;
						var res = ret.Result;
						// The profile, inventory, resource and modified scenarios from the end
						// response are all applied before the observable completes.
						UserStatus.Instance.userData.updateParams (res.Profile);
						UserStatus.Instance.updateUserParams (ret.Result.Inventory, ret.Result.Resource, null);
						modifiyList (ret.Result.ModifiedScenarios.Actress);

						obs.OnNext (Unit.Default);
						obs.OnCompleted ();
					}).Subscribe ();
				return Disposable.Empty;
			});
			yield return Observable.WhenAll (endObs, Game.gcCollectAsObservable ()).StartAsCoroutine (cancel);
			if (cancel.IsCancellationRequested) 	yield break;
			// Yields one extra frame before the gacha point window.
			yield return null;
			
			wait = true;
			// The window's callback clears wait, and the loop waits for it without a cancellation
			// check.
			Common.GachaPtWin.Manager.Instance.tryOpenWindow (a => wait = false);
			while (wait) {
				yield return null;
			}
			
			// The list is rebuilt after both rounds of scenario modifications, then the fader
			// returns to 0.
			refreshList ();
			Foreground.Instance.UniversalFader.play (0.0f, 0.25f, null, true);
			
			// When the tutorial has a next main step, the page goes to the home page instead of
			// staying here.
			if (UserStatus.Instance.tutorialData.CurMainProg.Next != null) {
				FramePageController.transHomePage ();
			}
		}
		#endregion

		#region components
		/// <summary>
		/// Shows the character's actress name and one active star per rarity point.
		/// </summary>
		[Serializable]
		class NamePlate
		{
			[SerializeField]
			UITextEx label_;
			[SerializeField]
			GameObject[] stars_;
			
			public void show (uint chrId)
			{
				var ct = Singleton<CatalogTableAccessor>.Instance;
				var ct2 = Singleton<Chara_BaseTableAccessor>.Instance;
				var at = Singleton<ActressTableAccessor>.Instance;
				var param = ct.get (chrId);
				// With rarity 3 and five star objects, stars 0 to 2 are active and stars 3 and 4
				// are hidden.
				for (var i = 0; i < stars_.Length; ++i) {
					stars_[i].SetActive (i < param.rarity);
				}
				// The name comes from the actress that the character belongs to, looked up through
				// the character table.
				label_.text = Configs.getMessageStr (at.getName (ct2.getActressId (chrId)));
			}
			
			public void hide ()
			{}
		}

		#endregion
	}
}
