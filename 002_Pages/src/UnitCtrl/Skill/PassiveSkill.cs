/*
 * Implements one unit's passive skill. The private constructor forces creation through create or
 * createForDetail, which call setup to bind the owner. setup builds the skill details, the
 * activate and deactivate trigger sets, the effect names and the timing and limit values. After
 * that the container calls update (or updateDeactivate) each frame. checkActivateCondition turns
 * the skill on through checkActivate when the timing, the use limit and the activate trigger all
 * pass, and turns it off through checkDeactivate and breakEffect when the time limit or the
 * deactivate trigger fires. Turning on shows HUD icons, plays one-shot visuals and sound,
 * registers loop effects and may send a sync packet. Turning off undoes detail effects, clears the
 * executor lists and stops the loop effects.
 */
#define ENABLE_BATTLE_LOG

using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnitCtrl.Skill {

	/// <summary>
	/// パッシブスキル
	/// UnitCtrl.Skill.DynamicSkillと対。
	/// </summary>
	public sealed class PassiveSkill {

		#region プロパティ

		/// <summary>パッシブ固有番号</summary>
		public static uint uniquePassiveSkillNumber_g = 0;
		/// <summary>パッシブ固有番号</summary>
		public uint UniqueSkillNumber { get; private set; }

		/// <summary>持ち主ユニット</summary>
		private UnitBase ownerUnit_ = null;
		/// <summary>持ち主ユニット</summary>
		public UnitBase OwnerUnit { get { return ownerUnit_; } }

		/// <summary>スキル発動条件</summary>
		private SkillTrigger activateTrigger_ = null;
		/// <summary>スキル破棄条件</summary>
		private SkillTrigger deactivateTrigger_ = null;
		/// <summary>スキル詳細</summary>
		private List<SkillDetail> detailList_ = new List<SkillDetail>();
		/// <summary>詳細リスト</summary>
		public List<SkillDetail> DetailList { get { return detailList_; } }

		/// <summary>時間制ディテールリスト</summary>
		private List<SkillRegularIntervalExecutor> intervalExecutor_ = null;

		/// <summary>
		/// 更新詳細リスト
		/// 実行時間がくると自動で消えるDetailSkillExecutorと違って実行後も残るため、
		/// 外部からの更新を必要とするディテールのみ登録する。
		/// </summary>
		private List<SkillDetail> updateDetailList_ = new List<SkillDetail>();

		/// <summary>シートID</summary>
		private string sheetId_ = null;
		/// <summary>シートID</summary>
		public string SheetId { get{ return sheetId_; } }
		/// <summary>
		/// Table hash used to build this skill. It is 0 for skills made by createForDetail, and
		/// setup then names the sheet "fromDetail". onDestroy sets it back to 0.
		/// </summary>
		public uint HashSheetId { get; private set; }

		/// <summary>有効状態</summary>
		private bool isActive_ = false;
		/// <summary>有効状態</summary>
		public bool IsActive { get { return isActive_; } }
		/// <summary>アクティブ状態が変わった</summary>
		public bool IsChangeState { get; private set; }
		/// <summary>以前の有効状態</summary>
		private bool prevActive_ = false;

		/// <summary>効果到達距離(-1なら範囲外)</summary>
		public float TargetRange { get; private set; }

		/// <summary>アクティブ回数</summary>
		private int activateCount_ = 0;
		/// <summary>アクティブ回数</summary>
		public int ActivateCount { get { return activateCount_; } }
		/// <summary>以前のアクティブ回数</summary>
		private int prevActivateCount_ = 0;
		/// <summary>以前のアクティブ回数</summary>
		public int PrevActiveCount { get { return prevActivateCount_; } }
		/// <summary>アクティブ回数制限</summary>
		private int activateLimit_ = 0;

		/// <summary>スキル効果時間(-1:時間制限がない)</summary>
		private float activeTime_ = 0f;
		/// <summary>スキル効果時間(-1:時間制限がない)</summary>
		public float ActiveTime { get { return activeTime_; } }
		/// <summary>経過時間</summary>
		private float transitTime_ = 0f;
		/// <summary>経過時間</summary>
		public float TransitTime { get { return transitTime_; } }
		/// <summary>再トリガー対象フラグ </summary>
		private int relapseFlag_ = 0;
		/// <summary>再トリガー対象フラグ</summary>
		public int RelapseFlag { get { return relapseFlag_; } }
		/// <summary>再トリガー経過時間リスト</summary>
		private float[] relapseTimeList_ = null;
		/// <summary>再トリガー経過時間リスト</summary>
		public float[] RelapseTimeList { get { return relapseTimeList_; } }

		/// <summary>HUD表示可能フラグ </summary>
		public bool IsValidIconVisible { get; set; } = true;
		/// <summary>HUD表示フラグ </summary>
		private bool isIconVisible_ = false;
		/// <summary>HUD表示フラグ </summary>
		public bool IsIconVisible {
			// Reads the stored flag directly; setHudIcon is the code path that keeps it in step
			// with the icons it shows or hides.
			get { return isIconVisible_; }
			// Writes are dropped while IsValidIconVisible is false, so the flag keeps whatever
			// value it had when icons were disabled.
			set { if (IsValidIconVisible) { isIconVisible_ = value; } }
		}

		/// <summary>ループエフェクト優先度</summary>
		private uint loopEffectPriority_ = 0;
		/// <summary>ループエフェクト優先度</summary>
		public uint LoopEffectPriority { get { return loopEffectPriority_; } }

		/// <summary>ループエフェクトID</summary>
		private string loopEffectId_ = null;
		/// <summary>単発エフェクトID</summary>
		private string oneShotEffectId_ = null;
		/// <summary>ループエフェクトプレハブ</summary>
		public string EffectPrefabName { get { return loopEffectId_; } }
		/// <summary>ノード単発エフェクト 指定ノードと与えられる単発エフェクト</summary>
		private string[] effectNodes_ = null;
		/// <summary>ノード単発エフェクト 指定ノードと与えられる単発エフェクト</summary>
		private byte[] effNodesActive_ = null;
		/// <summary>ノード単発エフェクト 指定ノードと与えられる単発エフェクト</summary>
		private string[] oneShotNodeEffects_ = null;
		/// <summary>ノード単発エフェクト(ノードエフェクト)</summary>
		private SkillNodeEffect[] nodeEffects_ = null;
		/// <summary>
		/// Node loop effect prefab names, matched to effectNodes_ by index in setupNodeEffects; a
		/// missing index gives that node no loop effect.
		/// </summary>
		private string[] loopNodeEffects_ = null;
		/// <summary>
		/// Node end one-shot prefab names, also matched by index; SkillNodeEffect receives them as
		/// its out effect, which stopNodeEffect plays when the skill is inactive.
		/// </summary>
		private string[] endNodeEffects_ = null;
		/// <summary>ループエフェクトボディ</summary>
		private Common.EffectBody loopEffectBody_ = null;

		/// <summary>発動効果音</summary>
		private uint oneShotSeId_ = 0;

		/// <summary>オーバライト効果時間 オンならこの効果時間設定実行時に発動している場合、書き換える</summary>
		public bool IsOverWriteEffectTime { get; private set; }

		/// <summary>詳細に対象範囲すべてを指定しているモノ個数</summary>
		private int allRangeDetailNum_ = 0;
		/// <summary>詳細に対象範囲すべてを指定しているモノ個数</summary>
		public int AllRangeDetailNum { get { return allRangeDetailNum_; } }
		/// <summary>対象範囲すべて有無</summary>
		public bool IsAllRange { get { return (0 < allRangeDetailNum_); } }

		/// <summary>
		/// 同期するか
		/// refreshTriggerSyncFlags メソッド呼んで同期をかけるか、トリガーの判定。
		/// </summary>
		private bool isSync_ = false;
		/// <summary>
		/// 同期するか
		/// refreshTriggerSyncFlags メソッド呼んで同期をかけるか、トリガーの判定。
		/// </summary>
		public bool IsSync {
			get {
				// && binds tighter than ||, so this reads as (owner with a MainCtrl that is
				// Supporter or Reserve) or isCurrentPlayer(owner), and that whole result must also
				// meet isSync_.
				return (null != ownerUnit_ && null != ownerUnit_.MainCtrl && (ownerUnit_.MainCtrl.Supporter || ownerUnit_.MainCtrl.Reserve)
					|| UnitManager.Instance.isCurrentPlayer(ownerUnit_))
				&& isSync_;
			}
			// The setter stores the raw flag; the getter adds the owner conditions on top, while
			// getSyncFlag below returns the raw flag unchanged.
			set { isSync_ = value; }
		}
		/// <summary>
		/// 同期フラグ
		/// </summary>
		/// <returns></returns>
		public bool getSyncFlag() { return isSync_; }
		/// <summary>詳細データ同期するか</summary>
		private bool isSyncDetail_ = false;
		/// <summary>同期トリガー発動チェックをするか</summary>
		private bool isSyncTriggerCheck_ = true;
		/// <summary>同期トリガーフラグ</summary>
		private List<bool> triggerSyncFlags_ = new List<bool>();

		/// <summary>チェックタイミング</summary>
		private CheckTiming timing_ = CheckTiming.Battle;
		/// <summary>チェックタイミング</summary>
		public CheckTiming Timing { get { return timing_; } }

		/// <summary>ノードエフェクトの位置オフセット</summary>
		private Vector3 effOffset_ = Vector3.zero;
		/// <summary>ノードエフェクトの大きさ</summary>
		private Vector3 effScale_ = Vector3.one;

		/// <summary>シンクロ時突き合わせ用のパーソナル番号</summary>
		private byte syncPersonalNumber_ = 0;
		/// <summary>シンクロ時突き合わせ用のパーソナル番号</summary>
		public byte SyncPersonalNumber { get { return syncPersonalNumber_; } set { syncPersonalNumber_ = value; } }


		/// <summary>シンクロ実行リクエストを出したユニット</summary>
		private UnitBase syncRequestUnit_ = null;
		/// <summary>シンクロ実行リクエストを出したユニット</summary>
		public UnitBase SyncRequestUnit { get { return syncRequestUnit_; } set { syncRequestUnit_ = value; } }

		/// <summary>所属ディテールタイプ</summary>
		public UnitSkillCtrl.SkillInfoTypes ProcessType { get; set; }

		/// <summary>パッシブの属する場所</summary>
		public AttachPlaceType AttachPlace { get; private set; }
		/// <summary>パッシブの属する場所</summary>
		public enum AttachPlaceType {
			None = 0,        // 属性無し
			Chara,           // キャラ
			Arm,             // 腕
			Leg,             // 足
			LongWep,         // 長武器
			ShortWep,        // 短武器
			UnitAction,      // ユニットアクション
			Special,         // 特殊技
			Active,          // アクティブスキル
			System,          // システム
			Sync,            // シンクロ
			FrontierBuff,    // フロンティアブース
			StageBuff,       // ステージブース
			PartyBuff,       // 編成のスキル
			/// <summary>
			/// Memoca_Arm is given Memoca's value, so both names compare equal, and Memoca_Leg,
			/// Memoca_LongWep and Memoca_ShortWep take the three values after it.
			/// </summary>
			Memoca,          // メモカ
			/// <summary>メモカ(左腕)</summary>
			Memoca_Arm = Memoca,
			/// <summary>メモカ(左足)</summary>
			Memoca_Leg,
			/// <summary>メモカ(右武器)</summary>
			Memoca_LongWep,
			/// <summary>メモカ(左武器)</summary>
			Memoca_ShortWep,
		}

		/// <summary>チェックタイミング</summary>
		[Flags]
		public enum CheckTiming : uint {
			/// <summary>
			/// Each timing is a single bit and NonCheck has every bit set. The class compares
			/// timings with == and uses NonCheck as a wildcard meaning "any timing", so a combined
			/// value such as Attack|Defense matches none of the checks.
			/// </summary>
			Battle = 1u,
			Always = 2u,
			Attack = 4u,
			Defense = 8u,
			NonCheck = 0xFFFFFFFFu,
		}

		/// <summary>ユニット自身に効果がでるか(不具合をなくすため-1をシステムにあった)</summary>
		public bool isNotActivateMySelf {
			get {
				// True for None, Sync, System, FrontierBuff and StageBuff; every other place,
				// including the Memoca values, gives false.
				if (AttachPlace == AttachPlaceType.None)		{ return true; }
				if (AttachPlace == AttachPlaceType.Sync)		{ return true; }
				if (AttachPlace == AttachPlaceType.System)		{ return true; }
				if (AttachPlace == AttachPlaceType.FrontierBuff)	{ return true; }
				if (AttachPlace == AttachPlaceType.StageBuff)	{ return true; }
				return false;
			}
		}

		/// <summary>終了トリガーとして起動するトリガー種類</summary>
		public SkillTrigger.UnusualCheckType UnusualCheckFlag {
			// ORs the flags of both trigger sets. Both triggers must exist, and onDestroy sets
			// them to null, so this can only be read before the skill is destroyed.
			get { return activateTrigger_.UnusualCheckFlag | deactivateTrigger_.UnusualCheckFlag; }
		}




		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		private PassiveSkill()
		{
			// Each instance takes the next global number. The activate set is built through
			// SkillTrigger.create and the deactivate set through the constructor with false.
			UniqueSkillNumber = getUniqueNumber();
			activateTrigger_ = SkillTrigger.create(this);
			deactivateTrigger_ = new SkillTrigger(this, false);
			prevActive_ = false;
		}

		/// <summary>
		/// 固有番号を発行する
		/// </summary>
		/// <returns></returns>
		public static uint getUniqueNumber()
		{
			// Pre-increment on a static counter shared by all instances, so the first skill gets 1
			// and each later one gets the next value.
			return ++uniquePassiveSkillNumber_g;
		}

		/// <summary>
		/// 詳細の中で効果範囲が全範囲の数を数える
		/// </summary>
		/// <param name="pskill">パッシブスキルDB</param>
		/// <returns></returns>
		public static int countAllDetailSkill(PassiveSkill pskill)
		{
			// A null skill counts as zero details.
			if (null == pskill) {
				return 0;
			}

			int result = 0;
			List<SkillDetail> dlist = pskill.DetailList;
			foreach (SkillDetail detail in dlist)
			{
				// Counts only details whose TargetFlag passes isSyncRangeTarget. setup stores the
				// result in allRangeDetailNum_, and IsAllRange is true once at least one such
				// detail exists.
				if (!SkillDetail.isSyncRangeTarget(detail.TargetFlag))	{ continue; }
				++result;
			}

			return result;
		}
		#region メソッド
		/// <summary>
		/// スキルの初期エフェクトを生成させる。
		/// </summary>
		/// <param name="passiveSkillId">パッシブID。単発エフェクトと持続エフェクトがいる</param>
		public static void loadEffect(string passiveSkillId)
		{
			// Null or empty keys are ignored; otherwise the key is turned into its table hash and
			// handled by the uint overload.
			if (string.IsNullOrEmpty(passiveSkillId))	{ return; }

			SkillpassiveTableAccessor ppTbl = Singleton<SkillpassiveTableAccessor>.Instance;
			loadEffect(ppTbl.getHashFromKey(passiveSkillId));
		}


		/// <summary>
		/// スキルの初期エフェクトを生成させる。
		/// </summary>
		/// <param name="passiveSkillId">パッシブID。単発エフェクトと持続エフェクトがいる</param>
		public static void loadEffect(uint passiveSkillId)
		{
			// Hash 0 is ignored. Otherwise prefabs are requested for five groups: loop, one-shot,
			// node one-shot, node loop and node end. ?. passes a missing array as null, which the
			// array overload skips.
			if (passiveSkillId == 0)	{ return; }

			SkillpassiveTableAccessor ppTbl = Singleton<SkillpassiveTableAccessor>.Instance;

			loadEffectManager(ppTbl.getEffPrefab(passiveSkillId));
			loadEffectManager(ppTbl.getEffOneShotPrefab(passiveSkillId));
			loadEffectManager(ppTbl.getOneshotNodeEffects(passiveSkillId)?.toArray());
			loadEffectManager(ppTbl.getLoopNodeEffects(passiveSkillId)?.toArray());
			loadEffectManager(ppTbl.getEndOneshotNodeEffects(passiveSkillId)?.toArray());
		}



		/// <summary>
		/// パッシブスキルのトリガー登録だけ行う
		/// </summary>
		public static void initTrigger(uint passiveSkillId, UnitBase unit)
		{
			// Builds no PassiveSkill. For each trigger id in both lists, only OnSkill and OffSkill
			// types that have a preset function run; other types are skipped.
			if (passiveSkillId == 0)	{ return; }

			SkillpassiveTableAccessor ppTbl = Singleton<SkillpassiveTableAccessor>.Instance;
			SkilltriggerTableAccessor trTbl = Singleton<SkilltriggerTableAccessor>.Instance;

			ParameterTable.IArray<uint> acttrs = ppTbl.getActivateTriggerList(passiveSkillId);
			// A missing activate list returns here, so the deactivate list is not processed
			// either.
			if (null == acttrs)	{ return; }
			// スキル発動条件作成
			foreach (uint trid in acttrs)
			{
				if (0 == trid)	{ continue; }
				SkillTrigger.TriggerType type = (SkillTrigger.TriggerType)trTbl.getType(trid);

				if (type == SkillTrigger.TriggerType.OffSkill || type == SkillTrigger.TriggerType.OnSkill) {
					Func<SkillTrigger, SkillTrigger.TriggerData, UnitBase, bool> func;
					if (SkillTrigger.presetTriggerFunctions_g.TryGetValue((int)type, out func)) {
						var data = new SkillTrigger.TriggerData() { type = type,
							                                          value = trTbl.getValue(trid),
							                                          valueStr = trTbl.getValueStr(trid) };
						// The preset function gets a null SkillTrigger with the table value and
						// string, and its bool result is discarded.
						func(null, data, unit);
					}
				}
			}

			// スキル破棄条件作成
			acttrs = ppTbl.getDeactivateTriggerList(passiveSkillId);
			// Same rule for the deactivate list: a null list ends the method, and only OnSkill and
			// OffSkill presets run.
			if (null == acttrs)	{ return; }
			foreach (uint trid in acttrs)
			{
				if (0 == trid)	{ continue; }
				SkillTrigger.TriggerType type = (SkillTrigger.TriggerType)trTbl.getType(trid);

				if (type == SkillTrigger.TriggerType.OffSkill || type == SkillTrigger.TriggerType.OnSkill) {
					Func<SkillTrigger, SkillTrigger.TriggerData, UnitBase, bool> func;
					if (SkillTrigger.presetTriggerFunctions_g.TryGetValue((int)type, out func)) {
						var data = new SkillTrigger.TriggerData() { type = type,
							                                          value = trTbl.getValue(trid),
							                                          valueStr = trTbl.getValueStr(trid) };
						func(null, data, unit);
					}
				}
			}

		}


		/// <summary>
		/// スキルを作成
		/// </summary>
		/// <param name="id">SkillpassiveTable.csID</param>
		/// <param name="unit">このスキルを持つ持ち主</param>
		/// <returns>パッシブスキル作成結果</returns>
		public static PassiveSkill create(string id, UnitBase unit,
			 SkillDetail.TargetFlags effectTarget = SkillDetail.TargetFlags.Self,
			 AttachPlaceType place = AttachPlaceType.None, float overWriteEffectTime = -1.0f, BattleUI.UIStatusIconCtrl iconCtrl = null)
		{
			SkillpassiveTableAccessor ppTbl = Singleton<SkillpassiveTableAccessor>.Instance;
			// The key goes through getHashFromKey, and the hash goes to the uint overload with the
			// same options.
			return create(ppTbl.getHashFromKey(id), unit, effectTarget, place, overWriteEffectTime, iconCtrl);
		}


		/// <summary>
		/// スキルを作成
		/// </summary>
		/// <param name="id">SkillpassiveTable.csID</param>
		/// <param name="unit">このスキルを持つ持ち主</param>
		/// <returns>パッシブスキル作成結果</returns>
		public static PassiveSkill create(uint id, UnitBase unit,
			 SkillDetail.TargetFlags effectTarget=SkillDetail.TargetFlags.Self,
			 AttachPlaceType place = AttachPlaceType.None, float overWriteEffectTime = -1.0f, BattleUI.UIStatusIconCtrl iconCtrl = null)
		{
			// setupSheetData runs before setIconCtrl. A null iconCtrl also forces isIconVisible_
			// to false, so a skill built without a controller starts with its icon flagged hidden.
			PassiveSkill ret = new PassiveSkill();
			ret.setupSheetData(id, unit, effectTarget, place, overWriteEffectTime);
			ret.setIconCtrl(iconCtrl);
			return ret;
		}
		/// <summary>
		/// 詳細の直インデックスを入れて、インスタンス返す。ディテール単体検証用。
		/// </summary>
		/// <param name="detailIds"></param>
		/// <param name="unit"></param>
		/// <param name="place"></param>
		/// <param name="iconCtrl"></param>
		/// <returns></returns>
		public static PassiveSkill createForDetail(uint[] detailIds, UnitBase unit,
			AttachPlaceType place = AttachPlaceType.None, BattleUI.UIStatusIconCtrl iconCtrl = null)
		{
			PassiveSkill ret = new PassiveSkill();

			// Hash 0 makes the sheet name "fromDetail". Timing is Battle, -1 time means no limit,
			// -1 uses means unlimited and range -1 sends no sync targets. There are no triggers
			// and no effects, only the given detail ids.
			ret.setup(unit, 0, CheckTiming.Battle,
								-1.0f,
								-1,
								-1.0f,
								0,
								null,
								0,
								false,
								detailIds,
								null,
								null,
								null,
								0,
								null,
								null,
								null,
								null,
								null,
								null,
								null,
								Vector3.zero,
								Vector3.one,
								SkillDetail.TargetFlags.Self,
								place);
			// Attaches the optional icon controller after setup, following the same order as
			// create.
			ret.setIconCtrl(iconCtrl);
			return ret;
		}

		/// <summary>
		/// シートIDから、情報を設定する。
		/// テーブルから必要な情報を選択して、setupを実行するためのメソッドになります。
		/// </summary>
		/// <param name="id">スキルテーブルデータID</param>
		/// <param name="unit">ユニット</param>
		/// <param name="effectTarget"></param>
		/// <param name="place"></param>
		/// <param name="overWriteEffectTime"></param>
		public void setupSheetData(uint id, UnitBase unit,
			SkillDetail.TargetFlags effectTarget = SkillDetail.TargetFlags.Self,
			AttachPlaceType place = AttachPlaceType.None, float overWriteEffectTime = -1.0f)
		{
			SkillpassiveTableAccessor ppTbl = Singleton<SkillpassiveTableAccessor>.Instance;

			Vector3 effoffs = Vector3.zero;
			Vector3 effoScl = Vector3.one;

			// ノードエフェクトオフセット
			ParameterTable.IArray<float> vec = ppTbl.getEffOffset(id);
			// A missing offset column keeps Vector3.zero; otherwise the float array becomes a
			// Vector3 through Util.arrayToVector3.
			if (null != vec) { effoffs = Util.arrayToVector3(vec.toArray()); }

			// ノードエフェクトスケール変更
			vec = ppTbl.getEffScale(id);
			if (null != vec) { effoScl = Util.arrayToVector3(vec.toArray()); }

			// A zero-length scale, whether missing or [0,0,0], falls back to (1,1,1). A partly
			// zero scale such as (0,1,1) has sqrMagnitude 1 and is kept as it is.
			if (effoScl.sqrMagnitude == 0f) { effoScl = Vector3.one; }

			// -1 means "use the table effect time". Any other caller value, for example 5,
			// replaces the table time, and the remaining arguments come straight from the table
			// row.
			setup(unit, id, comvCheckTimingNumberToFlag(ppTbl.getCheckTiming(id))
							, (overWriteEffectTime != -1.0f)? overWriteEffectTime : ppTbl.getEffectTime(id)
							, ppTbl.getActivateLimit(id)
							, ppTbl.getTargetRange(id)
							, ppTbl.getRelapseFlag(id)
							, ppTbl.getRelapseTimeList(id).toArray()
							, ppTbl.getEffSeId(id)
							, ppTbl.getOverwriteEffectTime(id)
							, ppTbl.getDetailList(id)?.toArray()
							, ppTbl.getTriggerSyncFlags(id)?.toArray()
							, ppTbl.getActivateTriggerList(id)?.toArray()
							, ppTbl.getDeactivateTriggerList(id)?.toArray()
							, ppTbl.getLoopEffectPriority(id)
							, ppTbl.getEffPrefab(id)
							, ppTbl.getEffOneShotPrefab(id)
							, ppTbl.getEffNodes(id)?.toArray()
							, ppTbl.getEffNodesActive(id)?.toArray()
							, ppTbl.getOneshotNodeEffects(id)?.toArray()
							, ppTbl.getLoopNodeEffects(id)?.toArray()
							, ppTbl.getEndOneshotNodeEffects(id)?.toArray()
							, effoffs
							, effoScl
							, effectTarget,
							place);
		}

		/// <summary>
		/// 確定シートの列挙のCheckTimingナンバーをCheckTimingに決め直す。
		/// </summary>
		/// <param name="checkNum"></param>
		/// <returns></returns>
		private CheckTiming comvCheckTimingNumberToFlag(int checkNum) {
			// Table numbers 1 to 4 map to single flags. Any other number, including 0, falls back
			// to Battle.
			switch (checkNum)
			{
			case 1:
				return CheckTiming.Battle;
			case 2:
				return CheckTiming.Always;
			case 3:
				return CheckTiming.Attack;
			case 4:
				return CheckTiming.Defense;
			default:
				return CheckTiming.Battle;
			}
		}

		/// <summary>
		/// 設定
		/// </summary>
		/// <param name="unit">持ち主ユニット</param>
		/// <param name="passiveId">パッシブシートデータID</param>
		/// <param name="timing">チェックタイミング</param>
		/// <param name="activeTime">有効時間(-1 なら時間制限無し)</param>
		/// <param name="activateLimit">使用回数制限（０無効）</param>
		/// <param name="distanceRange">効果到達距離(-1なら範囲外)</param>
		/// <param name="relapseFlag">再トリガー対象フラグ</param>
		/// <param name="relapseTimeList">再トリガー経過時間リスト</param>
		/// <param name="oneshotSeId">発動効果音</param>
		/// <param name="isOverwrite">オーバーライト効果時間</param>
		/// <param name="detailIds">スキルディテールID</param>
		/// <param name="trgSyncFlags">トリガー同期ID対　対応する配列詳細インデックスにフラグが立っていて、トリガーに出なくなったら、解除される</param>
		/// <param name="activateTrgIds">発動条件</param>
		/// <param name="deactivateTrgIds">破棄条件</param>
		/// <param name="loopEffPriority">ループエフェクト優先度</param>
		/// <param name="loopEffectId">ループエフェクトプレファブ名</param>
		/// <param name="oneshotEffectId">単発エフェクトプレファブ名</param>
		/// <param name="effNodes">ループエフェクトノード名</param>
		/// <param name="effNodesActive">そのエフェクトノードがアクティブ中に出すか</param>
		/// <param name="oneShotNodeEffs">ノード単発エフェクト プレファブ名</param>
		/// <param name="loopNodeEffs">ノード持続エフェクト プレファブ名</param>
		/// <param name="endOneShotNodeEffs">ノード単発退場エフェクト プレファブ名</param>
		/// <param name="effoffs">エフェクト位置オフセット</param>
		/// <param name="effoScl">エフェクト位置大きさ</param>
		/// <param name="effectTarget">実行時効果が拡散する対象</param>
		/// <param name="place">設置場所PTにある場合</param>
		public void setup(UnitBase unit,
						uint passiveId,
						CheckTiming timing,
						float activeTime,
						int activateLimit,
						float distanceRange,
						int relapseFlag,
						float[] relapseTimeList,
						uint oneshotSeId,
						bool isOverwrite,
						uint[] detailIds,
						bool[] trgSyncFlags,
						uint[] activateTrgIds,
						uint[] deactivateTrgIds,
						uint loopEffPriority, string loopEffectId, string oneshotEffectId,
						string[] effNodes, byte[] effNodesActive, string[] oneShotNodeEffs, string[] loopNodeEffs, string[] endOneShotNodeEffs,
						Vector3 effoffs, Vector3 effoScl,
						SkillDetail.TargetFlags effectTarget = SkillDetail.TargetFlags.Self,
						AttachPlaceType place = AttachPlaceType.None) {
			// Resets both sync flags before rebuilding. detailList_ and triggerSyncFlags_ are
			// appended to and not cleared, so calling setup again on the same instance adds the
			// details a second time.
			isSync_ = false;
			isSyncTriggerCheck_ = true;

			// 持ち主ユニット
			ownerUnit_ = unit;
			// Starts the packet info type at Begin; getInnerRangeObjIds later ORs MultiTarget into
			// it.
			ProcessType = UnitSkillCtrl.SkillInfoTypes.Begin;


			AttachPlace = place;
			// スキル名
			HashSheetId = passiveId;
			// The sheet name is recovered from the hash through the table, which keeps SheetId and
			// HashSheetId consistent.
			sheetId_ = HashSheetId != 0
				? Singleton<SkillpassiveTableAccessor>.Instance.getKeyFromHash(HashSheetId) : "fromDetail";
			// チェックタイミング
			timing_ = timing;

			// 有効時間
			activeTime_ = activeTime;
			// 使用回数制限
			activateLimit_ = activateLimit;
			// 効果到達距離
			TargetRange = distanceRange;

			// 再トリガー対象フラグ
			relapseFlag_ = relapseFlag;
			// 再トリガー経過時間リスト
			relapseTimeList_ = relapseTimeList;

			// ループエフェクト優先度
			loopEffectPriority_ = loopEffPriority;

			// 発動効果音
			oneShotSeId_ = oneshotSeId;

			// エフェクト位置オフセット
			effOffset_ = effoffs;
			// エフェクト位置大きさ
			effScale_ = effoScl;

			//オーバーライト効果時間フラグ設定
			IsOverWriteEffectTime = isOverwrite;

			// 詳細の設定
			SkilldetailTableAccessor detailTable = Singleton<SkilldetailTableAccessor>.Instance;
			// Zero ids and ids missing from the detail table are skipped, so detailList_ can be
			// shorter than detailIds.
			if (null != detailIds && 0 < detailIds.Length)
			{
				// 実行詳細キャッシュ作成
				for (int cnt = 0; cnt < detailIds.Length; ++cnt)
				{
					if (detailIds[cnt] == 0)									{ continue; }
					if (!detailTable.containsKeyHash(detailIds[cnt]))	{ continue; }

					bool isTriggerSyncFlag = true;
					// スキルトリガーシンク処理フラグ
					if (null != trgSyncFlags && 0 < trgSyncFlags.Length)
					{
						// The flag is read by position in detailIds but added in the same step as
						// the detail, so triggerSyncFlags_[i] lines up with detailList_[i].
						// Example: ids [5,0,7] and flags [true,false] keep id 5 with true, skip 0,
						// and keep id 7 with true because index 2 is past the flag array. The
						// false is never used.
						isTriggerSyncFlag = (trgSyncFlags.Length <= cnt)? isTriggerSyncFlag : trgSyncFlags[cnt];
						triggerSyncFlags_.Add(isTriggerSyncFlag);
					}

					// スキル詳細
					SkillDetail dtl = SkillDetail.create(this, detailIds[cnt], effectTarget, isTriggerSyncFlag);

					// Any single sync-target detail switches on both detail sync and skill sync.
					if (dtl.IsSyncTarget) {
						isSyncDetail_ = true;
						isSync_ = true;
					}

					detailList_.Add(dtl);
				}

				if (0 < triggerSyncFlags_.Count) {
					// One false flag among the kept details turns isSyncTriggerCheck_ off, which
					// is the only state in which resetupTriggerSync does any work.
					if (triggerSyncFlags_.Contains(false)) {
						isSyncTriggerCheck_ = false;
					}
				}

			}


			// Zero trigger ids are skipped; each remaining id is added as a condition bound to the
			// owner.
			if (null != activateTrgIds && 0 < activateTrgIds.Length)
			{
				// スキル発動条件作成
				for (int cnt = 0; cnt < activateTrgIds.Length; ++cnt)
				{
					if (activateTrgIds[cnt] == 0)	{ continue; }
					activateTrigger_.addCondition(activateTrgIds[cnt], ownerUnit_);
				}
			}
			if (null != deactivateTrgIds && 0 < deactivateTrgIds.Length)
			{
				// スキル破棄条件作成
				for (int cnt = 0; cnt < deactivateTrgIds.Length; ++cnt)
				{
					if (deactivateTrgIds[cnt] == 0)	{ continue; }
					deactivateTrigger_.addCondition(deactivateTrgIds[cnt], ownerUnit_);
				}
			}

			// 暗黙トリガセット
			if (isCheckTimingNextTimingDeactivate()) {
				// The implicit deactivate condition is added only after the explicit ones, because
				// isCheckTimingNextTimingDeactivate returns false when any explicit deactivate
				// condition already exists.
				deactivateTrigger_.addCondition(SkillTrigger.TriggerType.SystemNextCheckDeactivate, 0.0f, null, ownerUnit_);
			}

			// システムでなければ
			if (place != AttachPlaceType.System) {
				// System-placed skills leave every effect field null, so later play, stop and
				// isRegistryVisualEffector calls find nothing to show. Other places preload all
				// prefabs, register nodes, preload bad-status effects from the details, then build
				// node effects.
				loopEffectId_ = loopEffectId;
				oneShotEffectId_ = oneshotEffectId;
				effectNodes_ = effNodes;
				effNodesActive_ = effNodesActive;
				oneShotNodeEffects_ = oneShotNodeEffs;
				loopNodeEffects_ = loopNodeEffs;
				endNodeEffects_ = endOneShotNodeEffs;

				// エフェクト生成
				loadEffectManager(loopEffectId_);
				loadEffectManager(oneShotEffectId_);
				// Node names are registered on the owner before setupNodeEffects builds one
				// SkillNodeEffect per name.
				registryNode(effectNodes_);
				loadEffectManager(oneShotNodeEffects_);
				loadEffectManager(loopNodeEffects_);
				loadEffectManager(endNodeEffects_);

				// 状態異常読み込みは、DynamicSkillでは、execute毎にやるけど
				// パッシブは、固定で持つので、供給時に持つ。
				loadDetailEffect();
				
				// ジョイント系エフェクト設定
				setupNodeEffects(ownerUnit_, effectNodes_, loopNodeEffects_, endNodeEffects_);
			}
			
			// Runs for every place, including System, and dereferences ownerUnit_ without the null
			// check that registryNode makes.
			ownerUnit_.SkillCtrl.settingSyncPersonalNumber(this);

			// 対象範囲が全範囲のディテール数取得
			allRangeDetailNum_ = countAllDetailSkill(this);

		}

		/// <summary>
		/// 条件リセット時に使用する。
		/// </summary>
		/// <param name="ignoreTiming"></param>
		public void onRetryReset(CheckTiming ignoreTiming) {
			// Any timing other than NonCheck spares skills with that exact timing; NonCheck resets
			// all of them.
			if (ignoreTiming != CheckTiming.NonCheck) {
				if (ignoreTiming == timing_) {
					return;
				}
			}
			breakEffect();
			// breakEffect has just set isActive_ to false, so clearing prevActive_ makes the next
			// updateChangeStateFlag report no change.
			prevActive_ = false;
			// Zeroing the counts lets activateLimit_ apply from the start again.
			resetUsageConditions();
		}

		/// <summary>
		/// ステージ開始したタイミング
		/// </summary>
		/// <param name="ignoreTiming"></param>
		public void designateTimingBreakEffectTiming(CheckTiming ignoreTiming) {
			// Same timing filter as onRetryReset, but it only ends the effect and keeps the
			// activation counts and prevActive_.
			if (ignoreTiming != CheckTiming.NonCheck) {
				if (ignoreTiming == timing_) {
					return;
				}
			}
			breakEffect();
		}

		/// <summary>
		/// 解放
		/// </summary>
		public void onDestroy() {
			// After this the owner, triggers, detail list and executor lists are null, so any
			// later call that reaches them fails. Icon and effect names are cleared too.
			ownerUnit_ = null;
			if (null == activateTrigger_) { } else {
				// Each trigger set is destroyed before its reference is dropped.
				activateTrigger_.onDestroy();
			}
			activateTrigger_ = null;
			if (null == deactivateTrigger_) { } else {
				deactivateTrigger_.onDestroy();
			}
			deactivateTrigger_ = null;

			if (null != detailList_) {
				for (int cnt = 0; cnt < detailList_.Count; ++cnt) {
					// Each detail is destroyed before the list is emptied and released.
					detailList_[cnt].onDestroy();
				}
				detailList_.Clear();
			}
			detailList_ = null;
			if (null == intervalExecutor_) { } else {
				// Interval executors are only cleared here, without the endDitail call that
				// releaseIntervalExecutor makes.
				intervalExecutor_.Clear();
			}
			intervalExecutor_ = null;
			if (null == updateDetailList_) { } else {
				updateDetailList_.Clear();
			}
			updateDetailList_ = null;

			HashSheetId = 0;
			sheetId_ = null;

			loopEffectId_ = null;
			oneShotEffectId_ = null;
			loopEffectBody_ = null;
			effectNodes_ = null;
			oneShotNodeEffects_ = null;
			loopNodeEffects_ = null;
			endNodeEffects_ = null;

			iconCtrl_ = null;
		}

		/// <summary>
		/// Stores the controller setHudIcon uses for non-current-player units.
		/// </summary>
		public void setIconCtrl(BattleUI.UIStatusIconCtrl iconCtrl) {
			iconCtrl_ = iconCtrl;
			if (null == iconCtrl_) {
				// With no controller the icon flag is forced false, bypassing the
				// IsValidIconVisible check in the IsIconVisible setter.
				isIconVisible_ = false;
			}
		}

		/// <summary>
		/// チェック
		/// </summary>
		/// <param name="unitBase">ユニット</param>
		public void checkActivate(CheckTiming callTiming, UnitBase unitBase) {
			// A dead owner blocks activation; a null owner passes this check.
			if (null != ownerUnit_ && ! ownerUnit_.isAlive) { return; }

			bool isResetting = false;

			// 記録有効中
			if (isActive_) {
				// 時間しかなく、再発動する時間経過していたら、
				// スイッチが切れず、効果だけ、切れるが回避する。
				if (checkResetting()) {
					// While active, the method goes on only when checkResetting opens a relapse
					// window, and isResetting later resets the interval executors. Below, the
					// timing must match unless callTiming is NonCheck, and activateLimit_ -1 means
					// unlimited.
					isResetting = true;
				} else {
					return;
				}
			}

			// チェックタイミング
			if (callTiming != CheckTiming.NonCheck && timing_ != callTiming) { return; }

			// 使用回数
			if (activateLimit_ != -1 && activateLimit_ <= activateCount_) { return; }

			// 発動条件
			if (!checkTrigger(unitBase)) { return; }

			// 発動有効
			unitBase.SkillCtrl.OnSkillTrigger.onActive(this);

			// 記録開始
			isActive_ = true;

			// 経過時間リセット
			transitTime_ = 0;

			// 記録中チェック(チェックタイミングで来た時点で、即日時間制限卯やられると、
			// 出ず終わりだったので、チェック必須だそうです。)
			checkDeactivate(callTiming, unitBase);

			// アクティベートカウント
			prevActivateCount_ = activateCount_;
			// The count rises even if checkDeactivate has just ended the skill. With
			// activateLimit_ 2 the counts go 0→1→2 and the limit check then blocks. A limit of 0
			// blocks every activation, since 0 <= 0.
			++activateCount_;

			// チェックを通過したけれど、checkDeactivateで、アクティブ終了したチェック。
			if (isActive_) {
				// isActive_ can already be false here if the deactivate check broke the effect,
				// and in that case no icons, effects, score or sync follow.
				if (isResetting) {
					registerIntervalExecutorResetting();
				}
				// HUD表示
				setHudIcon(true);

				// 単発エフェクト生成
				if (isAvatarModelVisible()) {
					// One-shot effect, node effects and SE play only while the owner's avatar
					// object exists and is active.
					playOneShotEffect();
					playOneShotNodeEffect();
					playOneShotSE();
				}

				// エフェクトを発生させるなら
				if (isRegistryVisualEffector(unitBase)) {
					// The visual effector is told about this skill only when it has a loop, node
					// loop or node end effect.
					unitBase.SkillCtrl.VisualEffector.setVisibleEffectPassiveSkill(this);
				}

				// サポート率アップ
				BattleScoreV2.Instance.addSupportPoint(ownerUnit_, this);

				// 同期
				syncSkillDetails();
			}
		}

		/// <summary>
		/// Relapse（リラプス=再発）状態かを調べます。
		/// </summary>
		/// <returns></returns>
		private bool checkResetting() {
			// Relapse needs relapseFlag_ 1. An empty or null list relapses on every check. With
			// [3] it relapses once transitTime_ >= 3. With [2,5] it relapses only while 2 <=
			// transitTime_ <= 5. Lists of length three or more never relapse.
			if (relapseFlag_ == 1) { // 再トリガー対象フラグが1で、Relapse可能
				if (relapseTimeList_ == null || relapseTimeList_.Length == 0) {
					// Relapse対象時間が登録されていないので、常にrelapseする。
					return true;
				}

				// (既に開始されたか、管理時間はライブラリ的に対象データを取得できるかどっちかを見ると良いんじゃないかしら。)
				if (relapseTimeList_.Length == 1 && relapseTimeList_[0] <= transitTime_) {
					// Relapse対象時間が1つだけしか登録されていなくて、すでに経過時間が超えているか
					return true;
				} else if (relapseTimeList_.Length == 2 // Relapse対象時間が2つだけしか登録されていなくて
					&& relapseTimeList_[0] <= transitTime_ && relapseTimeList_[1] >= transitTime_) { // 経過時間内の時
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// リラプスが摘めるかどうか。
		/// </summary>
		/// <returns></returns>
		private bool canUpdateChecking()
		{
			// Without activate conditions, checkActivateCondition does not re-run checkActivate
			// for relapse while the skill is active.
			if (activateTrigger_ == null || 0 == activateTrigger_.Count)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// 登録がOFFのものは、更新を行わない。
		/// （一度最初に登録されても、そのスキルタグに紐づく全てを削除して、スキップする。）
		/// </summary>
		/// <param name="unitBase"></param>
		public void resetupTriggerSync(UnitBase unitBase) {
			// 同期チェックフラグがなければ、通らない。
			if (isSyncTriggerCheck_) { return; }

			// 起動
			if (null != ownerUnit_ && !ownerUnit_.isAlive) { return; }
			// The trigger is evaluated once and that result is used for every detail.
			bool isTriggerValid = checkTrigger(unitBase);

			// Collects indices first so the lists are not changed while they are being scanned.
			var removals = new List<int>(detailList_.Count);

			// 不一致検出
			for (int cnt = 0; cnt < detailList_.Count; ++cnt)
			{
				// トリガー事態が成立しない、発動できないときで、登録用のフラグのみなら、消す。
				if (detailList_[cnt].IsSyncTarget &&  triggerSyncFlags_.Count > cnt && ! triggerSyncFlags_[cnt]) { continue; }

				// トリガーが成立して、トリガー登録フラグなら、外だしのスキル用、
				// さらに、それを削除すると、トリガーが生きるディテールがなく、検知が全て終わるので、スキップ
				if (isTriggerValid && detailList_[cnt].IsSyncTarget && triggerSyncFlags_.Count > cnt && triggerSyncFlags_[cnt]) { continue; }

				// A detail survives only when it is a sync target with a false flag, or a sync
				// target with a true flag while the trigger holds. Non-sync details, details
				// without a flag entry, and true-flag details whose trigger fails are removed.
				removals.Add(cnt);
			}

			if (0 != removals.Count) {
				// 対象を削除
				int index = 0;
				// Removing from the highest index down keeps the lower stored indices valid.
				// Removing the same index from both lists keeps details and flags aligned.
				for (int cnt = removals.Count-1; cnt >= 0; --cnt)
				{
					index = removals[cnt];
					if (0 <= index && detailList_.Count > index) { detailList_.RemoveAt(index); }
					if (0 <= index && triggerSyncFlags_.Count > index) { triggerSyncFlags_.RemoveAt(index); }
				}
			}

			// シンクロ判定用同期条件がすべてなくなったら、スキルトリガーフラグを放棄する。
			// シンクロは読み込み時に一回しかやらない。シンクロフラグは、動的に変更する可能性がある。
			if (0 != detailList_.Count && ! triggerSyncFlags_.Contains(true)) {
				// 対象なくなったので、もう、トリガーいらない
				activateTrigger_.clearTriggers();
				// Both trigger sets are cleared only when some detail remains and none of the
				// remaining flags is true; an empty detail list leaves the triggers as they are.
				deactivateTrigger_.clearTriggers();
			}

		}

		/// <summary>
		/// 期限切れ
		/// </summary>
		public void breakEffect() {
			//エフェクト終了リクエスト

			// HUD表示
			ownerUnit_.SkillCtrl.OnSkillTrigger.offActive(this);
			// isActive_ goes false before stopEffect runs, so stopEffect sees an inactive skill
			// and stops node effects with their out effects. prevActivateCount_ is brought level
			// with activateCount_.
			isActive_ = false;
			prevActivateCount_ = activateCount_;

			// スキル詳細
			undoAction();
			// Each detail is undone on the owner first, then its execute parameters are reset.
			resetDetailExecuteParam();

			// 時間制ディテールがあればクリア
			releaseIntervalExecutor();

			// 実行クリア
			updateDetailList_.Clear();

			// ループエフェクトの停止
			stopEffect();

			// Hiding needs no icon controller, so this clears the details' icons even when none
			// was attached.
			setHudIcon(false);
		}

		/// <summary>
		/// ディテールをタグで活性化するかを調べる。
		/// </summary>
		/// <param name="details1"></param>
		/// <param name="details2"></param>
		public void registardActiveDitaileEx(Dictionary<int, SkillDetail> details1, List<SkillDetail> details2) {
			// Does nothing while inactive or when either collection is missing, and in that case
			// the interval executors are not enabled.
			if (!isActive_) { return; }
			if (null == details1) { return; }
			if (null == details2) { return; }

			// ディテール情報収集
			for (int index = 0, size = detailList_.Count; index < size; ++index)
			{
				var detail = detailList_[index];
				var tag = detail.Tag;
				if (0 == tag.TagNumber) {
					// Untagged details are all kept in the list, in detail order.
					details2.Add(detail);
				} else {
					SkillDetail preddetail;
					if (!details1.TryGetValue(tag.TagNumber, out preddetail))	{
						details1.Add(tag.TagNumber, detail);
					} else {
						// The stored detail for a tag is replaced unless it isLargerPriorityThan
						// the new one, so across skills only one detail per tag number is left.
						if (! preddetail.Tag.isLargerPriorityThan(tag))	{ details1[tag.TagNumber] = detail; }
					}
				}
			}

			// 実行可能に変更
			setEnableApplyIntervalExecutor(true);
		}

		/// <summary>
		/// アップデート
		/// </summary>
		/// <param name="unitBase">ユニット</param>
		/// <param name="timing">呼び出しタイミング</param>
		public void update(UnitBase unitBase, CheckTiming timing)
		{
			// 起動条件
			checkActivateCondition(unitBase, timing);

			//↑の各状態変化の前にスイッチ飛ばさないと。

			// 経過時間増加
			if (isActive_) {
				// Time grows only while active and after the activation check, so on the frame a
				// skill turns on the reset 0 becomes one frame's DeltaTime.
				transitTime_ += Common.AppTime.DeltaTime;
			}

			// 更新ディテール
			updateUpdateDetail(unitBase);

			// 時間制ディテール
			updateIntervalExecutor(unitBase);

			// エフェクト位置更新
			updateEffectPosition();

		}

		/// <summary>
		/// 起動条件等を確認する
		/// </summary>
		/// <param name="unitBase"></param>
		/// <param name="timing"></param>
		public void checkActivateCondition(UnitBase unitBase, CheckTiming timing) {
			// 有効チェック
			if (! isActive_) {
				// 起動
				checkActivate(timing, unitBase);
			} else {
				// A running skill re-checks activation only when it has activate conditions and a
				// relapse window is open. Expiry is checked after that.
				if (canUpdateChecking() && checkResetting()) {
					checkActivate(timing, unitBase);
				}
				// 期限確認
				checkDeactivate(timing, unitBase);
			}



			// 状態チェンジ
			updateChangeStateFlag();
		}

		/// <summary>
		/// 非アクティブ時更新
		/// PassiveContainerから
		/// </summary>
		/// <param name="unitBase"></param>
		public void updateDeactivate(UnitBase unitBase) {

			// 停止条件だけは、確認しておかないと、
			// 凄く違和感ある気がする。
			checkDeactivate(CheckTiming.Always, unitBase);

			// 更新
			transitTime_ += Common.AppTime.DeltaTime;
			// Unlike update, time is added whether or not the skill is active. The change flag is
			// refreshed right after the deactivate check.
			updateChangeStateFlag();

			// 更新ディテール
			updateUpdateDetail(unitBase);

			// 時間制ディテール
			updateIntervalExecutor(unitBase);

			// エフェクト位置更新
			updateEffectPosition();

		}

		/// <summary>
		/// エフェクト再生させる。
		/// </summary>
		public void playEffect()
		{
			// Starts the loop effect before the node effects, because playNormalLoopEffect's
			// internal stopEffect also stops node loops, which playNodeEffect then restarts.
			playNormalLoopEffect();

			playNodeEffect();
		}

		/// <summary>
		/// エフェクトを停止。
		/// </summary>
		public void stopEffect()
		{
			if (null != loopEffectBody_)
			{
				// The body is dropped after stopping, which lets playNormalLoopEffect create a new
				// one next time.
				loopEffectBody_.stop();
				loopEffectBody_ = null;
			}

			// While inactive the node effects end with their out effect; while active they end
			// plainly.
			stopNodeEffect(!IsActive);
		}


			/// <summary>
		/// 時間制ディテールを登録
		/// </summary>
		/// <param name="intervalExec"></param>
		public void registerIntervalExecutor(SkillRegularIntervalExecutor intervalExec)
		{
			// Null executors are ignored, and the list is created on first use.
			if (null == intervalExec)	{ return; }

			if (null == intervalExecutor_)
			{
				intervalExecutor_ = new List<SkillRegularIntervalExecutor>();
			}
			// No duplicate check; the same executor added twice is updated twice.
			intervalExecutor_.Add(intervalExec);
		}

		/// <summary>
		/// 再起行うディテールをリセットする
		/// </summary>
		public void registerIntervalExecutorResetting()
		{
			if (null == intervalExecutor_)	{ return; }

			for (int index = 0, size = intervalExecutor_.Count; index < size; ++index)
			{
				// Called from checkActivate on a relapse so each executor starts its interval
				// again.
				intervalExecutor_[index].reset();
			}
		}
		/// <summary>
		/// アクティブスキルのエフェクト時間を設定
		/// </summary>
		/// <param name="secondTime">秒単位</param>
		public void setActiveSkillTime(float secondTime) {
			// Only skills with the overwrite flag accept a new time.
			if (!IsOverWriteEffectTime) {
				return;
			}
			// Values below -1 are raised to -1 (no limit). Example: -5 becomes -1 and 3 stays 3.
			activeTime_ = Mathf.Max(-1.0f, secondTime);
		}

		/// <summary>
		/// 実行済みのディテールがあるか
		/// </summary>
		/// <returns></returns>
		public bool isAnyExecutedDetails() {
			// Null or empty lists report false.
			if (null == detailList_ || detailList_.Count == 0) { return false; }

			for (int cnt = 0; cnt < detailList_.Count; ++cnt)
			{
				if (!detailList_[cnt].IsExecuted) { continue; }
				return true;
			}
			return false;
		}

		/// <summary>
		/// 更新ディテールを登録
		/// </summary>
		/// <param name="detail"></param>
		public void addUpdateFunc(SkillDetail detail) {
			// No duplicate check. The list is emptied by breakEffect and set to null by onDestroy.
			updateDetailList_.Add(detail);
		}

		#endregion

		#region private

		/// <summary>
		/// 発動回数を初めから
		/// </summary>
		private void resetUsageConditions() {
			// Both counts restart at zero so the activation limit applies afresh.
			activateCount_ = 0;
			prevActivateCount_ = 0;
		}

		/// <summary>
		/// エフェクトマネージャ登録
		/// </summary>
		/// <param name="prefabName"></param>
		private static void loadEffectManager(string prefabName) {
			if (string.IsNullOrEmpty(prefabName)) { return; }
			// Null or empty names are skipped; requests use the battle-unit priority cast to a
			// byte.
			EffectManager.Instance.requestCreateEffectPrefab(prefabName, unchecked((byte)ePriorityType.eBATTLE_UNIT));
		}

		private static void loadEffectManager(string [] prefabNames)
		{
			if (null == prefabNames)			{ return; }
			// Length is compared with 0f, which behaves the same as comparing with 0.
			if (prefabNames.Length == 0f)	{ return; }

			foreach(string prefabName in prefabNames)
			{
				if (string.IsNullOrEmpty(prefabName)) { continue; }
				// Empty entries are skipped one by one, so one blank name does not stop the rest.
				EffectManager.Instance.requestCreateEffectPrefab(prefabName, unchecked((byte)ePriorityType.eBATTLE_UNIT));
			}
		}
		/// <summary>
		/// ディテールで起動する
		/// </summary>
		private void loadDetailEffect() {
			if (null == detailList_) { return; }
			if (detailList_.Count == 0) { return; }
			for (int cnt = 0; cnt < detailList_.Count; ++cnt) {
				// Only the two bad-status-add effect types carry a status key in valueStr, so only
				// their effects are preloaded.
				if (detailList_[cnt].Effect.type != SkillDetail.ParamEffect.Type.WreakBadStatusAdd
					&& detailList_[cnt].Effect.type != SkillDetail.ParamEffect.Type.WreakBadStatusDamageRatioAdd) {
					continue;
				}
				loadBadStatusEffect(detailList_[cnt].Effect.valueStr);
			}
		}

		/// <summary>
		/// 状態異常ロード
		/// </summary>
		/// <param name="statusId">ステータスシートのキーString</param>
		private void loadBadStatusEffect(string statusId) {
			if (string.IsNullOrEmpty(statusId)) { return; }
			// The status key becomes a bad-status id, then that status's effect id; an empty
			// result is ignored by loadEffectManager.
			string id = Singleton<BadstatusTableAccessor>.Instance.getEffectId(
				UnitBadStatusCtrl.convertStatusIDToBadstatusId(statusId));
			loadEffectManager(id);
		}


		/// <summary>
		/// ノード登録 ステータス管理がノードの出し入れを行う。
		/// </summary>
		/// <param name="nodes"></param>
		private void registryNode(string[] nodes)
		{
			if (null == nodes)					{ return; }
			if (nodes.Length == 0)				{ return; }
			// A null owner, or a null or empty node array, registers nothing.
			if (null == ownerUnit_)				{ return; }

			foreach(string nodeName in nodes)
			{
				// Names are passed as given, including null or empty entries.
				ownerUnit_.registryNode(nodeName);
			}
		}


		/// <summary>
		/// 失効チェック
		/// </summary>
		/// <param name="unitBase"></param>
		private void checkDeactivate(CheckTiming callTiming, UnitBase unitBase)
		{
			// Inactive skills have nothing to end.
			if (!isActive_) { return; }

			// 表示されていない時は、表示してやるポリシー
			// （表示しないと、移動速度が下がっていることが把握できない
			// 状態があるので、ソリューションとして仕方ない）
			setHudIcon(true);

			// || short-circuits, so the deactivate trigger is not evaluated once the time limit
			// has expired.
			if (checkActiveTimeLimit() || checkDeactivateTrigger(unitBase)) {
				//トリガー終了処理
				breakEffect();
			}

		}

		/// <summary>
		/// 時間制限を超えたか
		/// </summary>
		/// <returns>true:失効（失効時間がない時やスキルが非アクティブは常にFlase）</returns>
		private bool checkActiveTimeLimit() {
			// A time of -1 or less means no limit. activeTime_ 0 with transitTime_ 0 is spared so
			// the skill survives its activation frame and expires on the next check.
			if (-1 >= activeTime_)				{ return false; }
			if (activeTime_ == 0 && transitTime_ == 0) {
				return false;
			}

			// 経過
			if (activeTime_ > transitTime_)	{ return false; }

			// Example: activeTime_ 3 expires once transitTime_ reaches 3.0; at 2.9 it stays
			// active.
			return true;
		}

		/// <summary>
		/// スキルトリガー確認
		/// </summary>
		/// <param name="unitBase">自分ユニットか、相手ユニットか</param>
		/// <returns></returns>
		private bool checkTrigger(UnitBase unitBase)
		{
			// Passes the given unit, which may differ from the owner.
			return activateTrigger_.check(unitBase);
		}

		/// <summary>
		/// 破棄条件起動確認
		/// </summary>
		/// <param name="unitBase"></param>
		/// <returns></returns>
		private bool checkDeactivateTrigger(UnitBase unitBase) {
			// Uses the same unit as the activation check.
			return deactivateTrigger_.check(unitBase);
		}

		/// <summary>
		/// 状態が切り替わっているかチェック ※スキルトリガーで切り替わりを用いた判定に使う。
		/// </summary>
		private void updateChangeStateFlag()
		{
			// IsChangeState is true for exactly one call after isActive_ flips, because
			// prevActive_ then takes the new value.
			IsChangeState = (prevActive_ == isActive_)? false : true;

			prevActive_ = isActive_;
		}

		/// <summary>
		/// 1回限りのエフェクト再生
		/// </summary>
		private void playOneShotEffect()
		{
			// Skipped when no one-shot effect is set or the owner is a reserve unit.
			if (string.IsNullOrEmpty(oneShotEffectId_)) { return; }
			if (null != ownerUnit_.MainCtrl && ownerUnit_.MainCtrl.Reserve) {
				return;
			}

			// The offset comes from effOffset_, and the scale is effScale_ times the x part of the
			// shared effect scale.
			EffectManager.Instance.playOneShot(oneShotEffectId_, ownerUnit_.transform, effOffset_, UnitSkillCtrl.EffectRotation_g, 
				effScale_ * UnitSkillCtrl.EffectScale_g.x);
		}

		/// <summary>
		/// エフェクトを登録する必要があるか。
		/// </summary>
		/// <param name="unitBase"></param>
		/// <returns></returns>
		private bool isRegistryVisualEffector(UnitBase unitBase) {
			// A null unit registers nothing.
			if (null == unitBase) { return false; }
			if (! string.IsNullOrEmpty(loopEffectId_)) { return true; }
			// An empty name array counts as no effect.
			if (loopNodeEffects_ != null && loopNodeEffects_.Length != 0) { return true; }
			if (endNodeEffects_ != null && endNodeEffects_.Length != 0) { return true; }
			return false;
		}

		/// <summary>
		/// ノード単発エフェクト再生
		/// </summary>
		private void playOneShotNodeEffect()
		{
			if (null == effectNodes_)			{ return; }
			if (null == oneShotNodeEffects_)	{ return; }
			if (effectNodes_.Length == 0)		{ return; }
			if (oneShotNodeEffects_.Length == 0){ return; }
			// Reserve units play no node one-shots, as with playOneShotEffect.
			if (null != ownerUnit_.MainCtrl && ownerUnit_.MainCtrl.Reserve){ return; }

			// Pairs nodes and effects by index up to the shorter array. Example: three nodes and
			// two effects play two effects.
			int maxLength = Mathf.Min(effectNodes_.Length, oneShotNodeEffects_.Length);

			for(int cnt = 0; cnt < maxLength; ++cnt)
			{
				string nodeName = effectNodes_[cnt];
				string effName = oneShotNodeEffects_[cnt];

				if (string.IsNullOrEmpty(nodeName))			{ continue; }
				if (string.IsNullOrEmpty(effName))			{ continue; }

				// Each node transform comes from the owner's node cache, and the effect uses the
				// shared position, rotation and scale.
				Transform nodePos = ownerUnit_.getCacheNode(nodeName);

				EffectManager.Instance.playOneShot(effName, nodePos,
					UnitSkillCtrl.EffectPosition_g, UnitSkillCtrl.EffectRotation_g, UnitSkillCtrl.EffectScale_g);
			}
		}
		/// <summary>
		/// 1回限りSEの再生
		/// </summary>
		private void playOneShotSE() {
			// SE id 0 means no sound.
			if (oneShotSeId_ == 0) { return; }
			Sound.Player.playSE(oneShotSeId_);
		}

		/// <summary>
		/// ループエフェクト再生
		/// </summary>
		private void playNormalLoopEffect()
		{
			// 再生中なら、何もしない
			if (null != loopEffectBody_) { return; }

			// An existing body or an empty id ends the call, so the loop effect is never created
			// twice.
			if (string.IsNullOrEmpty(loopEffectId_)) { return; }
			// loopEffectBody_ is already null here, so this call only stops node loops that are
			// playing.
			stopEffect();
			if (null == loopEffectBody_) {
				// The effect is placed at getEffectOffsetPosition with identity rotation and a
				// scale matching playOneShotEffect.
				loopEffectBody_ = EffectManager.Instance.create(loopEffectId_, ownerUnit_.transform,
					getEffectOffsetPosition(), Quaternion.identity, effScale_ * UnitSkillCtrl.EffectScale_g.x);
			}
			// create may give no body, and play is only called on a body that exists.
			if (null != loopEffectBody_) {
				loopEffectBody_.play();
			}
		}

		/// <summary>
		/// ノード持続エフェクト情報 生成
		/// </summary>
		/// <param name="unit"></param>
		/// <param name="nodes"></param>
		/// <param name="loopEff"></param>
		/// <param name="outEff"></param>
		private void setupNodeEffects(UnitBase unit, string[] nodes, string[] loopEff, string[] outEff)
		{
			if (null == unit)				{ return; }
			if (null == nodes)				{ return; }
			if (nodes.Length == 0)			{ return; }

			// 生成
			int length = nodes.Length;
			// Builds one SkillNodeEffect per node; loop and out names are taken by index, and a
			// missing one is null.
			nodeEffects_ = new SkillNodeEffect[length];
			for (int cnt = 0; cnt < length; ++cnt) {
				string nd = nodes[cnt];
				string le = (null != loopEff && cnt < loopEff.Length) ? loopEff[cnt] : null;
				string oe = (null != outEff && cnt < outEff.Length) ? outEff[cnt] : null;

				nodeEffects_[cnt] = new SkillNodeEffect();
				nodeEffects_[cnt].setup(unit, nd
					, true
					, 1f
					, null
					, le, oe
					, false
					, ePriorityType.eBATTLE_UNIT
					, false);
			}
		}

		/// <summary>
		/// ノードエフェクト更新
		/// </summary>
		private void updateNodeEffect()
		{
			if (null == nodeEffects_)				{ return; }
			if (nodeEffects_.Length == 0)			{ return; }
			for(int cnt = 0; cnt < nodeEffects_.Length; ++cnt)
			{
				var nodeEffect = nodeEffects_[cnt];
				// Nodes flagged 1 in effNodesActive_ are skipped entirely while the skill is
				// inactive. While it is active, their loop stops when the node is hidden or the
				// avatar is inactive, and otherwise plays. Unflagged nodes are only updated.
				if (canEffNodeAttach(cnt)) {
					// アクティブさせないリストにあれば
					// バレットとかジョイントアクションとか
					if (!isActive_) { continue; }
					if (!nodeEffect.ActiveHierarchy || (null != ownerUnit_.AvatarCtrl && !ownerUnit_.AvatarCtrl.getAvatarObj().activeSelf)) {
						nodeEffect.stopLoopEffect();
					} else {
						// update runs before playLoopEffect, so the node effect is refreshed
						// before its loop is played.
						nodeEffect.update();
						nodeEffect.playLoopEffect();
					}
				} else {
					nodeEffect.update();
				}
			}
		}

		/// <param name="index"></param>
		/// <returns></returns>
		private bool canEffNodeAttach(int index)
		{
			if (null == effNodesActive_)					{ return false; }
			if (index >= effNodesActive_.Length)			{ return false; }
			// Only the exact value 1 counts; a missing array or an index past its end gives false.
			return 1 == effNodesActive_[index];

		}
		/// <summary>
		/// ノードエフェクト再生
		/// </summary>
		private void playNodeEffect()
		{
			if (null == nodeEffects_)				{ return; }
			if (nodeEffects_.Length == 0)			{ return; }

			SkillNodeEffect eff = null;
			for(int cnt = 0; cnt < nodeEffects_.Length; ++cnt)
			{
				eff = nodeEffects_[cnt];

				// 再生中なら、何もしない
				if (eff.IsLoopEffPlaying) { continue; }

				// Only effects whose loop is not playing get play().
				eff.play();
			}
		}

		/// <summary>
		/// ノードエフェクト停止
		/// </summary>
		private void stopNodeEffect(bool playOutEffect)
		{
			if (null == nodeEffects_)				{ return; }
			if (nodeEffects_.Length == 0)			{ return; }

			SkillNodeEffect eff = null;
			for(int cnt = 0; cnt < nodeEffects_.Length; ++cnt)
			{
				eff = nodeEffects_[cnt];
				// 再生中なら、何もしない
				if (!eff.IsLoopEffPlaying) { continue; }

				// True selects stopWithPlayOutEffect and false selects plain stop; stopEffect
				// chooses it from IsActive.
				if (playOutEffect) {
					eff.stopWithPlayOutEffect();
				} else {
					eff.stop();
				}
			}
		}



		/// <summary>
		/// HUD表示
		/// </summary>
		/// <param name="isVisible">true:表示</param>
		private void setHudIcon(bool isVisible)
		{
			// With icons disabled nothing changes, neither the flag nor the details.
			if (!IsValidIconVisible) { return; }

			// 状態が変わった時だけ、実行
			if (isVisible == isIconVisible_)	{ return; }

			BattleUI.UIStatusIconCtrl iconCtrl = iconCtrl_;
			// For the current player the main battle UI status controller is used instead of
			// iconCtrl_.
			if (null != BattleUI.BattleUICtrl.Instance && UnitManager.Instance.isCurrentPlayer(ownerUnit_)) {
				iconCtrl = BattleUI.BattleUICtrl.Instance.StatusCtrl;
			}

			// Showing needs a controller; hiding goes ahead with a null one.
			if (isVisible && null == iconCtrl)	{ return; }

			if (null == detailList_)				{ return; }

			// The flag is set before the details are updated, so it changes even when the detail
			// list is empty.
			isIconVisible_ = isVisible;
			for(int cnt = 0; cnt < detailList_.Count; ++cnt)
			{
				detailList_[cnt].setHudIcon(iconCtrl, isVisible);
			}
		}

		/// <summary>
		/// 同期でだす情報のフラグにする。
		/// </summary>
		/// <returns></returns>
		private SkillDetail.TargetFlags targetFlag()
		{
			// ORs every detail's target flag. syncSkillDetails casts the result to a byte, so only
			// the low eight bits are sent.
			SkillDetail.TargetFlags flags = SkillDetail.TargetFlags.None;
			for (int cnt = 0; cnt < detailList_.Count; ++cnt)
			{
				flags |= detailList_[cnt].TargetFlag;
			}
			return flags;
		}


		/// <summary>
		/// 効果を戻す
		/// </summary>
		private void undoAction()
		{
			// Each detail is undone on the owner.
			for (int index = 0, size = detailList_.Count; index < size; ++index) {
				detailList_[index].undo(ownerUnit_);
			}
		}

		/// <summary>
		/// 詳細実行パラメータをリセット
		/// </summary>
		private void resetDetailExecuteParam()
		{
			if (null == detailList_)				{ return; }

			for(int cnt = 0; cnt < detailList_.Count; ++cnt)
			{
				// Each detail's execute parameters are reset after the undo in breakEffect.
				detailList_[cnt].resetExecuteParam();
			}
		}

		/// <summary>
		/// CheckTimingがAttack, Defense限定だったら、暗黙のタイミングで終了するのに必要として、
		/// 最初の登録時に、DeavcticateTriggerを登録しておき、Update時、見つけたらとまる。
		/// Defense時の暗黙のトリガーを設定する。
		/// </summary>
		/// <returns></returns>
		private bool isCheckTimingNextTimingDeactivate() {
			// スキル発動のタイミングによる
			if (timing_ != CheckTiming.Attack
				&& timing_!= CheckTiming.Defense) {
				// Only Attack or Defense timing can get the implicit end. Example: Defense with no
				// active time and no deactivate triggers gives true; Defense with active time 3
				// gives false.
				return false;
			}

			// 攻撃行動中は、即終わらない限り、
			// 発動時間が設定されている場合、時間が満了条件なら、
			// 時間満了まで終わらない
			// 時間限定をオーバライトの場合は、発動時間設定が可能な処理
			if (AttachPlace == AttachPlaceType.Active
			    || AttachPlace == AttachPlaceType.Special) {
				// Active or Special skills with overwritable time always get the implicit end,
				// whatever their time or triggers.
				if (IsOverWriteEffectTime) { // 発動時間を際施行時に設定できるかどうかのパラメータ（各処理の一つになってしまっている….）
					return true;
				}
			}

			// A positive time limit ends the skill instead.
			if (0 < activeTime_) {
				return false;
			}

			// 明確な終了トリガがあるなら、それで終了する
			if (null != deactivateTrigger_ && 0 != deactivateTrigger_.Count) {
				// Explicit deactivate conditions end the skill instead.
				return false;
			}

			// Reached only when no time or trigger would end the skill.
			return true;
		}

		/// <summary>
		/// 更新ディテール更新
		/// </summary>
		/// <param name="unit"></param>
		private void updateUpdateDetail(UnitBase unit)
		{
			// No list, or an empty one, means nothing to update.
			if (null == updateDetailList_)			{ return; }
			if (updateDetailList_.Count == 0)		{ return; }

			for(int cnt = 0; cnt < updateDetailList_.Count; ++cnt)
			{
				// Entries stay in the list until breakEffect clears it, so each runs every frame
				// until then.
				updateDetailList_[cnt].update(unit);
			}
		}

		/// <summary>
		/// 時間制ディテール更新
		/// </summary>
		/// <param name="unit"></param>
		private void updateIntervalExecutor(UnitBase unit)
		{
			// No list, or an empty one, means nothing to update.
			if (null == intervalExecutor_)			{ return; }
			if (intervalExecutor_.Count == 0)		{ return; }

			for(int cnt = 0; cnt < intervalExecutor_.Count; ++cnt)
			{
				// Every registered executor is updated with the same unit.
				intervalExecutor_[cnt].update(unit);
			}
		}
		/// <summary>
		/// パッシブ機能をリセットする
		/// </summary>
		private void releaseIntervalExecutor() {
			if (null == intervalExecutor_)			{ return; }
			if (intervalExecutor_.Count == 0)		{ return; }

			for(int cnt = 0; cnt < intervalExecutor_.Count; ++cnt)
			{
				// Each executor is ended on the owner before the list is cleared, so a
				// reactivation needs new registerIntervalExecutor calls.
				intervalExecutor_[cnt].endDitail(ownerUnit_);
			}

			// The list object is kept and only emptied, so later registrations reuse it.
			intervalExecutor_.Clear();
		}

		/// <param name="isEnable"></param>
		private void setEnableApplyIntervalExecutor(bool isEnable)
		{
			// No list, or an empty one, means nothing to enable.
			if (null == intervalExecutor_)			{ return; }
			if (intervalExecutor_.Count == 0)		{ return; }

			for(int cnt = 0; cnt < intervalExecutor_.Count; ++cnt)
			{
				// Applies the same enable state to every executor.
				intervalExecutor_[cnt].setEnableApply(isEnable);
			}
		}


		/// <summary>
		/// エフェクト位置更新
		/// </summary>
		private void updateEffectPosition()
		{
			// Moves the loop effect every frame so it keeps following the owner's center.
			if (null != loopEffectBody_) { loopEffectBody_.LocalPosition = getEffectOffsetPosition(); }

			// Node effects are updated after the loop effect position.
			updateNodeEffect();
		}

		/// <summary>
		/// エフェクト位置を取得します
		/// </summary>
		/// <returns></returns>
		private Vector3 getEffectOffsetPosition() {
			// The offset is added in world axes before the conversion to owner space. Example:
			// center (0,1,0) plus offset (0,0.5,0) becomes the local point of world (0,1.5,0).
			return ownerUnit_.transform.InverseTransformPoint(ownerUnit_.getCenter() + effOffset_);
		}


		/// <summary>
		/// Icon controller given at creation; setHudIcon uses it only for units that are not the
		/// current player.
		/// </summary>
		private BattleUI.UIStatusIconCtrl iconCtrl_ = null;

		#endregion

		/// <summary>
		/// アバターの表示があるかどうか。
		/// </summary>
		private bool isAvatarModelVisible() {

			// Units without an avatar controller count as not visible.
			if (null == ownerUnit_.AvatarCtrl) {
				// 表示アバターがいないユニットは、表示のみなし
				return false;
			}

			UnityEngine.GameObject go = ownerUnit_.AvatarCtrl.getAvatarObj();

			// A missing or inactive avatar object also counts as not visible.
			if (null == go || !go.activeSelf) {
				// アバターが見えないなら、スキル発動アニメーションとかありえないという判定で、見えないと判定
				return false;
			}

			// Visible only when the avatar object exists and is active itself.
			return true;

		}

		/// <summary>
		/// できるだけ最小の引数で、詳細パッケットサイズを送るため、詳細確認を行う。
		/// </summary>
		private void syncSkillDetails() {

			// A packet is sent only when IsSync passes, the owner has a skill controller and a
			// Synchronizer2 instance exists.
			if (!IsSync) { return; }
			if (null == ownerUnit_.SkillCtrl) { return; }

			Synchronizer2 sync = Synchronizer2.Instance;
			if( null == sync ) { return; }

			// The packet reads four entries, which getInnerRangeObjIds supplies as four slots or
			// the shared list from UnitSkillCtrl.
			List<ObjId> targetIds = getInnerRangeObjIds();

			Common.Network.SkillCommandPacket packet = new Common.Network.SkillCommandPacket() {
				uid = ownerUnit_.objId,
				targetId0 = targetIds[0],
				targetId1 = targetIds[1],
				targetId2 = targetIds[2],
				targetId3 = targetIds[3],
				param = sheetId_,
				effTime = activeTime_,
				personalNumber = syncPersonalNumber_,
				info = (byte)(ProcessType),
				target = (byte)targetFlag(),
			};
			// The packet is sent by reference through the owner's skill controller.
			ownerUnit_.SkillCtrl.sendPassiveSkill(ref packet);
		}

		/// <summary>
		/// このスキルが到達する。 検証済み
		/// </summary>
		/// <returns></returns>
		private List<ObjId> getInnerRangeObjIds() {
			// Range -1 returns the shared list without adding MultiTarget to ProcessType.
			if (TargetRange == -1f) { return UnitSkillCtrl.emptySyncObjIdTargets_g; }
			// Four ids from generateObjId fill the slots before any player is matched.
			List<ObjId> targetIds = new List<ObjId>() {
				ObjId.generateObjId(ObjId.ManagedType.Default),
				ObjId.generateObjId(ObjId.ManagedType.Default),
				ObjId.generateObjId(ObjId.ManagedType.Default),
				ObjId.generateObjId(ObjId.ManagedType.Default)
			};

			// MultiTarget is ORed in before any player is checked and stays set in ProcessType for
			// later packets.
			ProcessType |= UnitSkillCtrl.SkillInfoTypes.MultiTarget;
			var pls = UnitManager.Instance.getPlayerList();
			// With fewer than two players the four generated ids are returned unchanged.
			if (null == pls || 1 >= pls.Count) { return targetIds; }

			// The slot index equals the player index, so only the first four players are
			// considered. Skipped players leave their slot's generated id.
			for (int cnt = 0; cnt < pls.Count && cnt < targetIds.Count; ++cnt) {
				// もし、自身なら、残りの検知はやらん。
				if (ownerUnit_.objId.Id == pls[cnt].objId.Id) {
					continue;
				}

				// Reserveな存在は、排除
				if (pls[cnt].MainCtrl.Reserve)  { continue; }

				var dist = pls[cnt].transform.position - ownerUnit_.transform.position;
				// Compares squared distances, which avoids a square root. Example: range 10 gives
				// 100, so a player 6 by 8 away (100) is inside.
				if (TargetRange * TargetRange >= dist.sqrMagnitude) {
					targetIds[cnt] = pls[cnt].objId;
				}
			}

			return targetIds;
		}
	}
}
