/*
 * Builds and runs one unit's skills as a Unity component that sits beside a UnitBase. setupSkills
 * reads table accessors to create the special skill and the part-slot active skills into
 * activeSkillList_. It also adds passive skills from the character, parts, weapons and memoca
 * slots into passiveSkillList_, then takes a snapshot list and caches the slot references. Timed
 * buffs come from addBuff, addUnitBuff, addSystemSkill and receiveSyncSkill and live in
 * unitBuffList_. Each frame, update runs the visual and guard steps, then, only when EnableUpdate
 * is set, updates skills and buffs. Whenever any of them changed state, updateSkillDetail rebuilds
 * the active detail list and reapplies it onto the shared buffParams_ and the sibling controllers.
 * Special-skill branching is delegated to UnitSpSkillCtrl, and the flash helpers drive avatar
 * shining through disposable handles.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;

using BattleUI;
using Common;
using Common.Network;
using static ShotDefine;
using UnitCtrl.Skill;

/// <summary>
/// ユニット操作コンポーネント。
/// </summary>
public sealed class UnitSkillCtrl : MonoBehaviour
{
	#region 定数

	/// <summary>
	/// Read-only bundle of one special skill's extension row. It is built only by
	/// loadExtenstionParams, which fills every field from the table and substitutes fallbacks where
	/// a table list is too short.
	/// </summary>
	public class SpExtensionParams
	{
		public Color ShineColor { get { return shineColor_; } }
		public List<string> ExtraSpIds { get { return extraSpIds_; } }
		/// <summary>
		/// The value 4 makes loadExtenstionParams take the nice-shot window from finish-timing
		/// entries 2 and 3 instead of reusing entries 0 and 1.
		/// </summary>
		public byte DeriveType { get { return deriveType_; } }
		public float DeriveTimeOut { get { return deriveTimeOut_; } }
		public byte DefaultDeriveId { get { return defaultDeriveId_; } }
		public List<string> TriggerSetIds { get { return triggerSetIds_; } }
		public List<byte> DeriveIdx { get { return deriveIdx_; } }
		public byte UseHitCheck { get { return useHitCheck_; } }
		public string HitCheckNodeName { get { return hitCheckNode_; } }
		public float HitCheckRadius { get { return hitCheckRadius_; } }
		public float EnableFinishSpTiming { get { return enableFinishSpTiming_; } }
		public float DisableFinishSpTiming { get { return disableFinishSpTiming_; } }
		public float NiceShotStart { get { return niceShotStart_; } }
		public float NiceShotEnd { get { return niceShotEnd_; } }
		public float ReleaseSpModeFreeze { get { return releaseSpModeFreeze_; } }
		public float ReleaseSpModeInvincible { get { return releaseSpModeInvincible_; } }
		public float TransAmInterval { get { return transAmInterval_; } }
		public float TransAmKeep { get { return transAmKeep_; } }
		public List<string> EffectIds { get { return effectIds_; } }
		public List<string> EffectNodes { get { return effectNodes_; } }

		Color shineColor_=new Color();
		List<string> extraSpIds_ = new List<string>();
		byte deriveType_;
		float deriveTimeOut_;
		byte defaultDeriveId_;
		List<string> triggerSetIds_ = new List<string>();
		List<byte> deriveIdx_ = new List<byte>();
		byte useHitCheck_;
		string hitCheckNode_ = string.Empty;
		float hitCheckRadius_;
		float enableFinishSpTiming_;
		float disableFinishSpTiming_;
		float niceShotStart_;
		float niceShotEnd_;
		float releaseSpModeFreeze_;
		float releaseSpModeInvincible_;
		/// <summary>
		/// These initial values equal the fallbacks used in loadExtenstionParams when the trans-am
		/// list is short, and also equal the starting values of SpTransAmInterval and
		/// SpTransAmKeep.
		/// </summary>
		float transAmInterval_ = 0.3f;
		float transAmKeep_ = 0.25f;
		List<string> effectIds_ = new List<string>();
		List<string> effectNodes_ = new List<string>();

		/// <summary>
		/// Hashes spSkillId and returns null when the extension table has no such row, so every
		/// caller must null-check (setupCharaSkill does). Table lists are copied with ToList, so
		/// later edits to the returned lists do not reach the table.
		/// </summary>
		public static SpExtensionParams loadExtenstionParams(string spSkillId)
		{
			SkillspextensionTableAccessor tbl = Singleton<SkillspextensionTableAccessor>.Instance;
			uint spSkillHash = tbl.getHashFromKey(spSkillId);

			if (tbl.containsKeyHash(spSkillHash)) {
				var retParams = new SpExtensionParams();
				var c = tbl.getShineColor(spSkillHash).toArray();
				retParams.shineColor_ = arrayToColor(c);
				retParams.extraSpIds_ = tbl.getExtraSpIds(spSkillHash).ToList();
				retParams.deriveType_ = tbl.getDeriveType(spSkillHash);
				retParams.deriveTimeOut_ = tbl.getDeriveTimeOut(spSkillHash);
				retParams.defaultDeriveId_ = tbl.getDefaultDeriveId(spSkillHash);
				retParams.triggerSetIds_ = tbl.getActivateTriggerIds(spSkillHash).ToList();
				retParams.deriveIdx_ = tbl.getDeriveIdx(spSkillHash).ToList();
				retParams.useHitCheck_ = tbl.getUseHitCheck(spSkillHash);
				retParams.hitCheckNode_ = tbl.getHitCheckNode(spSkillHash);
				retParams.hitCheckRadius_ = tbl.getHitCheckRadius(spSkillHash);
				var finishSpTiming = tbl.getFinishSpTiming(spSkillHash);
				// The guard "0 >= Count" is true only for an empty list, and "1 >= Count" is true
				// for a list shorter than two. For example, a list {0.4} gives enable 0.4 and
				// disable 0f.
				retParams.enableFinishSpTiming_ = 0 >= finishSpTiming.Count ? 0f : finishSpTiming[0];
				retParams.disableFinishSpTiming_ = 1 >= finishSpTiming.Count ? 0f : finishSpTiming[1];
				// With derive type 4 and timings {0.2, 0.8, 1.1, 1.4}, the nice-shot window is 1.1
				// to 1.4. With any other type, the same list gives 0.2 to 0.8, identical to the
				// finish-sp window.
				if (4 == retParams.deriveType_) {
					retParams.niceShotStart_ = 2 >= finishSpTiming.Count ? 0f : finishSpTiming[2];
					retParams.niceShotEnd_ = 3 >= finishSpTiming.Count ? 0f : finishSpTiming[3];
				} else {
					retParams.niceShotStart_ = 0 >= finishSpTiming.Count ? 0f : finishSpTiming[0];
					retParams.niceShotEnd_ = 1 >= finishSpTiming.Count ? 0f : finishSpTiming[1];
				}
				var releaseSpModeWait = tbl.getReleaseSpModeWait(spSkillHash);
				// Missing release-wait entries fall back to 1f, the same starting value as
				// ReleaseSpModeFreezeTime and ReleaseSpModeInvincibleTime.
				retParams.releaseSpModeFreeze_ = 0 >= releaseSpModeWait.Count ? 1f : releaseSpModeWait[0];
				retParams.releaseSpModeInvincible_ = 1 >= releaseSpModeWait.Count ? 1f : releaseSpModeWait[1];
				var transAmParam = tbl.getTransAmParam(spSkillHash);
				retParams.transAmInterval_ = 0 >= transAmParam.Count ? 0.3f : transAmParam[0];
				retParams.transAmKeep_ = 1 >= transAmParam.Count ? 0.25f : transAmParam[1];

				retParams.effectIds_ = tbl.getEffectIds(spSkillHash).ToList();
				retParams.effectNodes_ = tbl.getEffectNodes(spSkillHash).ToList();
				return retParams;
			}
			return null;
		}

		/// <summary>
		/// Missing components become 0f; for example, {1, 0.5} gives (1, 0.5, 0). The
		/// three-argument Unity Color constructor sets alpha to 1.
		/// </summary>
		static Color arrayToColor(float[] fArray)
		{
			return new Color(0 >= fArray.Length ? 0f : fArray[0],
			                 1 >= fArray.Length ? 0f : fArray[1],
			                 2 >= fArray.Length ? 0f : fArray[2]);
		}
	}

	/// <summary>
	/// Unlike the extension loader, this never returns null. An unknown ID yields an instance whose
	/// TriggerIds list is empty.
	/// </summary>
	public class SpDeriveTriggerParams
	{
		public List<uint> TriggerIds { get { return triggerIds_; } }

		List<uint> triggerIds_ = new List<uint>();

		public static SpDeriveTriggerParams loadDeriveTriggerParams(string deriveTriggerId)
		{
			SkillspderivetriggerTableAccessor tbl = Singleton<SkillspderivetriggerTableAccessor>.Instance;
			uint hash = tbl.getHashFromKey(deriveTriggerId);
			var retParams = new SpDeriveTriggerParams();
			if (tbl.containsKeyHash(hash)) {
				retParams.triggerIds_ = tbl.getSkillTriggerIds(hash).ToList();
			}
			return retParams;
		}
	}

	/// <summary>
	/// スキル情報の種別フラグ。
	/// </summary>
	[Flags]
	public enum SkillInfoTypes : byte
	{
		/// <summary>
		/// Bits combine into a PassiveSkill's ProcessType. receiveSyncSkill, isValidTargetSelf and
		/// breakEffect test the Begin, End, IsActiveSkill and WithActiveSkill bits individually.
		/// </summary>
		None = 0,
		Begin = 1,
		End = 2,
		WithActiveSkill = 4,
		SetTarget = 8,
		IsActiveSkill = 16,
		IsStageBuff = 32,
		Buff = 64,
		MultiTarget = 128,
	}

	/// <summary>
	/// 空のオブジェクトID参照リスト。
	/// </summary>
	public static readonly List<ObjId> emptySyncObjIdTargets_g = new List<ObjId>{
		ObjId.generateObjId (), ObjId.generateObjId (), ObjId.generateObjId (), ObjId.generateObjId ()
	};

	/// <summary>
	/// 空のスキルエフェクトの拡大率の参照。
	/// </summary>
	public static readonly Vector3 EffectScale_g = Vector3.one;

	/// <summary>
	/// 空のスキルエフェクトの座標オフセットの参照。
	/// </summary>
	public static readonly Vector3 EffectPosition_g = Vector3.zero;

	/// <summary>
	/// 空のスキルエフェクトの回転の参照。
	/// </summary>
	public static readonly Quaternion EffectRotation_g = Quaternion.identity;	

	#endregion

	// UnitSkillCtrl フィールド.

	#region 管理クラスのキャッシュ

	/// <summary>
	/// The parent object of this to be managed.
	/// </summary>
	private WaveManager waveMng_;

	/// <summary>
	/// 親のユニットの参照。
	/// </summary>
	private UnitBase parentUnit_;

	#endregion	

	#region スキル情報

	/// <summary>
	/// アクションスキルのリストと参照用リストを保持するインスタンスのキャッシュ
	/// </summary>
	private Dictionary<int, ActiveSkill> activeSkillList_ = new Dictionary<int, ActiveSkill>();

	/// <summary>
	/// Snapshot of activeSkillList_.Values taken at the end of setupSkills. It stays null until
	/// then and is not rebuilt when the dictionary changes later. Every per-frame loop over active
	/// skills walks this list.
	/// </summary>
	private List<ActiveSkill> activeSkillValueList_;

	/// <summary>
	/// パッシブスキルのリスト。
	/// </summary>
	private List<PassiveSkill> passiveSkillList_ = new List<PassiveSkill>();

	/// <summary>	/// ユニットバフスキルのリスト。
	/// </summary>
	private List<PassiveSkill> unitBuffList_ = new List<PassiveSkill>();

	/// <summary>
	/// Same instance as the parent's battle parameters. updateSkillDetail resets it and reapplies
	/// all active details into it, and the ex* properties read it.
	/// </summary>
	private SkillBuffParams buffParams_;

	/// <summary>
	/// Last personal number handed out by settingSyncPersonalNumber(ref byte). Being a byte, the
	/// increment after 255 wraps it to 0.
	/// </summary>
	private byte syncMaxPersonalNumber_;

	/// <summary>
	/// スキルボタンに使う属性値
	/// 0:Special 1:ARM 2:LEG
	/// </summary>
	private List<int> activeSkillAttribute_ = new List<int>();

	#endregion
	#region Sp

	/// <summary>
	/// スペシャルスキルのシートID
	/// </summary>
	private string spSkillId_ = string.Empty;

	/// <summary>
	/// Keyed by sheet ID. It holds the main special skill, which is the same instance stored under
	/// key 0 of activeSkillList_, plus one entry per extra SP ID. executeSpUnitMain looks skills up
	/// here.
	/// </summary>
	private Dictionary<string, ActiveSkill> activeSpSkillList_ = new Dictionary<string, ActiveSkill>();

	/// <summary>
	/// Starts at 1f and is overwritten in setupCharaSkill when the special skill has an extension
	/// row. The AltShot end path passes both values to requestFinishSpModeAnim.
	/// </summary>
	public float ReleaseSpModeFreezeTime { get; private set; } = 1f;
	public float ReleaseSpModeInvincibleTime { get; private set; } = 1f;

	public Color SpTransAmColor { get; private set; } = Color.white;
	public float SpTransAmInterval { get; private set; } = 0.3f;
	public float SpTransAmKeep { get; private set; } = 0.25f;

	/// <summary>
	/// Sp時の、モデル光らせ遷移用Disposable
	/// </summary>
	UniRx.SerialDisposable spModelShiningCtrlDisposable_ = new UniRx.SerialDisposable();
	/// <summary>
	/// Sp時の、モデル光らせ解除用Disposable
	/// </summary>
	UnitShiningCtrl.StopDisposable spModelShiningStopHandle_ = new UnitShiningCtrl.StopDisposable(false);
	/// <summary>
	/// Sp時の、モデル光らせ遷移用Disposable
	/// </summary>
	UniRx.SerialDisposable bodyModelShiningCtrlDisposable_ = new UniRx.SerialDisposable();
	/// <summary>
	/// Sp時の、モデル光らせ解除用Disposable
	/// </summary>
	UnitShiningCtrl.StopDisposable bodyModelShiningStopHandle_ = new UnitShiningCtrl.StopDisposable(false);

	/// <summary>
	/// スペシャルアクションスキルへの参照キャッシュ。
	/// </summary>
	public ActiveSkill SpecialActiveSkill { get; set; }

	/// <summary>
	/// アームスロットのアクションスキルへの参照キャッシュ。
	/// </summary>
	public ActiveSkill ArmActiveSkill { get; set; }

	/// <summary>
	/// レッグスロットのアクションスキルへの参照キャッシュ。
	/// </summary>
	public ActiveSkill LegActiveSkill { get; set; }
	/// <summary>
	/// setupCharaSkill assigns the requested ID before any fallback substitution, so this may name
	/// an ID absent from the active-skill table.
	/// </summary>
	public string SpSkillId { get { return spSkillId_; } set { spSkillId_ = value; } }
	#endregion

	#region 状態フラグ（フィールド）

	/// <summary>
	/// 敵ユニットフラグ。
	/// </summary>
	[SerializeField]
	private bool isOwnerEnemy_;

	/// <summary>
	/// 更新を有効化する？
	/// </summary>
	public bool EnableUpdate { get; set; }

	/// <summary>
	/// スーパーアーマーフラグ（実行用）。
	/// </summary>
	private bool superArmor_ = false;

	/// <summary>
	/// 無敵フラグ（実行用）。
	/// </summary>
	private bool IsInvincible_ = false;

	/// <summary>
	/// スペシャルスキルカットインの要求フラグ。
	/// </summary>
	public bool IsExecSpSkill { get; set; }

	/// <summary>
	/// スキルを強制発動？カットインは挟まない。
	/// </summary>
	public bool IsExecSpSkillFast
	{
		// Units without a MainCtrl and non-player units always read false.
		get
		{
			if(null == parentUnit_ ||
			   null == parentUnit_.MainCtrl ||
			   false == parentUnit_.isPlayerUnit()) {
				// AI制御は除外
				return false;
			}
			// For a player unit, this is true when a cut-in was requested or the executing skill
			// index is 0, which is the Special slot key in activeSkillList_.
			return IsExecSpSkill || 0 == parentUnit_.MainCtrl.ExecSkillIndex;	// サポーター向け復帰戦法
		}
	}

	/// <summary>
	/// ボタン更新の要求フラグ。
	/// </summary>
	public bool IsRefreshSkillButton { get; set; }

	/// <summary>
	/// クールタイムの更新の要求フラグ。
	/// </summary>
	public bool IsRefreshSkillCoolTime { get; set; }

	/// <summary>
	/// スキル効果詳細の更新要求フラグ。
	/// </summary>
	private bool updateSkillDetail_;
	
	#endregion

	#region プロパティ

	/// <summary>
	/// A null buffParams_ makes the nullable result empty, so the property reads false rather than
	/// throwing. exLegShot and exArmAttack follow the same pattern.
	/// </summary>
	public bool exArmShot
	{
		get
		{
			var flag = this.buffParams_?.isExArmShot;
			return flag.HasValue && flag.Value;
		}
	}

	public bool exLegShot
	{
		get
		{
			var flag = this.buffParams_?.isExLegShot;
			return flag.HasValue && flag.Value;
		}
	}

	public bool exArmAttack
	{
		get
		{
			var flag = this.buffParams_?.isExArmAttack;
			return flag.HasValue && flag.Value;
		}
	}

	public SkillVisualEffector VisualEffector { get { return visualEffector_; } }

	/// <summary>
	/// 敵ユニットの参照フラグ。
	/// </summary>
	public bool IsOwnerEnemy { get { return isOwnerEnemy_; } }

	/// <summary>
	/// アクションスキルのリストへの参照を取得するプロパティ。
	/// </summary>
	public List<ActiveSkill> ActiveSkills
	{
		get { return activeSkillValueList_; }
	}

	/// <summary>
	/// パッシブスキルのリストへの参照を取得するプロパティ。
	/// </summary>
	public List<PassiveSkill> PassiveSkills
	{
		get { return passiveSkillList_; }
	}

	/// <summary>
	/// ユニットバフリストへの参照を取得するプロパティ。
	/// </summary>
	public List<PassiveSkill> BuffSkills
	{
		get { return unitBuffList_; }
	}

	/// <summary>
	/// 同期あたり判定のカウント用リストを取得するプロパティ。
	/// </summary>
	/// <value>同期あたり判定のカウントリスト</value>
	public Dictionary<uint, byte> SyncBulletPersonalDic
	{
		get { return syncBulletPersonalDic_; }
	}

	/// <summary>
	/// スキル発動時の処理実行クラスへの参照。
	/// </summary>
	public OnSkillTriggerManager OnSkillTrigger
	{
		get { return onSkillTriggerManager_; }
	}

	/// <summary>
	/// Reads SpecialActiveSkill directly, so it requires the special-skill reference to have been
	/// cached by setupSkills or getActiveSkill.
	/// </summary>
	public bool IsExecutSpSkillRuntime
	{
		get { return SpecialActiveSkill.IsExecuteState; }
	}

	/// <summary>
	/// Built in setupSkills from the weapon base table's category and type for the long and short
	/// weapons, and cleared to null in OnDestroy.
	/// </summary>
	public SkillTrigger.WeaponCategory  LongWeaponCategory { get; private set; }
	public SkillTrigger.WeaponCategory ShortWeaponCategory { get; private set; }

	/// <summary>
	/// Highest personal number issued so far; 0 means none has been issued.
	/// </summary>
	public byte SyncMaxPersonalNumber { get { return syncMaxPersonalNumber_; } }

	/// <summary>
	/// 適応中のスキル効果詳細の数。
	/// </summary>
	public int DetailListCount
	{
		// Returns 0 after OnDestroy has nulled the list.
		get
		{
			if (null == skillDetailList_) {
				return 0;
			}
			return skillDetailList_.Count;
		}
	}
	#endregion

	/// <summary>
	/// 同期あたり判定のカウントリスト。
	/// </summary>
	protected Dictionary<uint, byte> syncBulletPersonalDic_ = new Dictionary<uint, byte>();


	// UnitSkillCtrl フィールド *******************************

	#region スキル情報

	private OnSkillTriggerManager onSkillTriggerManager_ = new OnSkillTriggerManager();


	/// <summary>
	/// スキル効果詳細のリストと参照用リストを保持するインスタンスのキャッシュ
	/// </summary>
	private List<SkillDetail> skillDetailList_ = new List<SkillDetail>();

	/// <summary>
	/// Merge target for registardActiveDitaileEx. fixActiveDetailList appends its values to
	/// skillDetailList_ after all skills have registered.
	/// </summary>
	private Dictionary<int, SkillDetail> skillDetailDictionary_ = new Dictionary<int, SkillDetail>();	

	/// <summary>
	/// Set up with the parent unit in setup and fed passive-skill lists by setupSkills,
	/// setupPartyCombination and setupTensionSkill.
	/// </summary>
	private SkillVisualEffector visualEffector_ = new SkillVisualEffector();

	#endregion

	/// <summary>
	/// スキルアイコンのUIコントロールへの参照
	/// </summary>
	private UIStatusIconCtrl iconCtrl_ = null;

	/// <summary>
	/// スペシャルスキル操作用のインスタンス
	/// </summary>
	private UnitSpSkillCtrl spSkillCtrl_ = new UnitSpSkillCtrl();

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		// Running setup here resolves parentUnit_ and buffParams_ before any other component can
		// call setupSkills, which calls setup again without harm.
		setup();
	}

	/// <summary>
	/// Calls onDestroy on every skill and then nulls the containers, so most members used after
	/// this point would meet null. The main special skill sits in both dictionaries, so both loops
	/// reach it.
	/// </summary>
	void OnDestroy()
	{
		this.waveMng_ = null;

		this.parentUnit_ = null;
		this.buffParams_ = null;

		if (null != this.activeSkillList_) {

			foreach (KeyValuePair<int, ActiveSkill> kvp in this.activeSkillList_) {

				kvp.Value.onDestroy();
			}

			this.SpecialActiveSkill = null;
			this.ArmActiveSkill = null;
			this.LegActiveSkill = null;

			this.activeSkillList_.Clear();
			this.activeSkillValueList_?.Clear();

			this.activeSkillList_ = null;
			this.activeSkillValueList_ = null;

			// This loop sits inside the activeSkillList_ null check, so the extra SP skills are
			// released only when that dictionary still exists.
			foreach (KeyValuePair<string, ActiveSkill> kvp in this.activeSpSkillList_) {

				kvp.Value.onDestroy();
			}

			this.activeSpSkillList_.Clear();
		}

		if (null != this.passiveSkillList_) {

			for (int i = 0; i < this.passiveSkillList_.Count; ++i) {

				this.passiveSkillList_[i].onDestroy();
			}

			this.passiveSkillList_.Clear();
			this.passiveSkillList_ = null;
		}

		if (null != this.unitBuffList_) {

			for (int i = 0; i < this.unitBuffList_.Count; ++i) {

				this.unitBuffList_[i].onDestroy();
			}

			this.unitBuffList_.Clear();
			this.unitBuffList_ = null;
		}		

		this.activeSkillAttribute_?.Clear();
		
		this.activeSkillAttribute_ = null;

		this.spSkillId_ = null;

		this.skillDetailList_?.Clear();

		this.skillDetailList_ = null;

		visualEffector_?.onDestroy();

		visualEffector_ = null;

		iconCtrl_ = null;

		LongWeaponCategory = null;
		ShortWeaponCategory = null;

		// Disposing a UniRx SerialDisposable also disposes the subscription it currently holds,
		// which ends any running shining observable.
		spModelShiningCtrlDisposable_?.Dispose();
		spModelShiningCtrlDisposable_ = null;

		bodyModelShiningCtrlDisposable_?.Dispose();
		bodyModelShiningCtrlDisposable_ = null;

		onSkillTriggerManager_.clearSetting();
		onSkillTriggerManager_ = null;
	}	


	#region Public Method

	/// <summary>
	/// 初期化.
	/// </summary>
	public void initialize()
	{
		// Empties the skill containers without calling onDestroy on the skills. It leaves
		// activeSkillValueList_, the cached slot references and the detail lists untouched. It
		// must run before a second setupSkills, because Dictionary.Add throws on the existing
		// keys.
		this.activeSkillList_.Clear();

		this.passiveSkillList_.Clear();

		this.unitBuffList_.Clear();

		this.activeSkillAttribute_.Clear();

		this.activeSpSkillList_.Clear();
	}

	/// <summary>
	/// スキルボタンへの参照をセットする。
	/// </summary>
	public void setIconCtrl(UIStatusIconCtrl iconCtrl)
	{
		// The stored control is handed to every skill created afterwards and pushed to the skills
		// already in the three main containers. The extra SP skills in activeSpSkillList_ are not
		// updated here.
		this.iconCtrl_ = iconCtrl;

		foreach (ActiveSkill activeSkill in this.activeSkillList_.Values) {

			activeSkill.setIconCtrl(iconCtrl);
		}

		for (int i = 0; i < this.passiveSkillList_.Count; ++i) {

			this.passiveSkillList_[i].setIconCtrl(iconCtrl);
		}

		for (int i = 0; i < this.unitBuffList_.Count; ++i) {

			this.unitBuffList_[i].setIconCtrl(iconCtrl);
		}
	}

	/// <summary>
	/// Compares by Unity instance ID and returns false when either side is null.
	/// </summary>
	public bool hasSameIconCtrl(UIStatusIconCtrl iconCtrl)
	{
		if (null == iconCtrl) {

			return false;
		}

		if (null == this.iconCtrl_) {

			return false;
		}

		return iconCtrl_.GetInstanceID() == iconCtrl.GetInstanceID();
	}

	/// <summary>
	/// 初期化（テーブル読み込みで同期的に生成したのとバランスを取るためAwake()に依存させる）。
	/// </summary>
	public void setup()
	{
		// Safe to call repeatedly: the manager and parent are resolved only once, while
		// buffParams_ is re-read and set up on every call.
		if (null == this.waveMng_) {

			this.waveMng_ = WaveManager.Instance;
		}

		// EnableUpdate starts false and becomes true only for units that have an EnemyBase. Player
		// units therefore stay idle in update until something else sets EnableUpdate.
		if (null == this.parentUnit_) {
            this.parentUnit_ = GetComponent<UnitBase>();
            visualEffector_.setup(parentUnit_);
            EnableUpdate = false;
            var enemyBase = parentUnit_.EnemyBase;
            if (null != enemyBase) {
                this.isOwnerEnemy_ = true;
                EnableUpdate = true;
            }
		}

		// The argument is true for units that are not enemies.
		this.buffParams_ = parentUnit_.getBattleParam().buffParams;
		buffParams_.setup(!IsOwnerEnemy);
	}

	

	/// <summary>
	/// 装備込みのスキル構成分を読み込む
	/// </summary>
    public void setupSkills(
	    UserData.Chara characterSetting,
	    string spSkillId,
	    UserData.Equip firstParts,
	    UserData.Equip secondParts,
	    UserData.Wep longWeapon,
	    UserData.Wep shortWeapon)
	{
		// Order matters: the character skill must come first so that key 0 and attribute index 0
		// belong to the special skill, and the parts then add the First and Second keys.
		// Attributes are appended, so getActiveSkillAttribute's index matches a slot only when
		// every earlier slot contributed an entry.
		this.setup();


		this.setupCharaSkill(characterSetting, spSkillId);

        // firstParts, secondParts and both weapons are dereferenced without checks, so all four
        // must be non-null.
        this.setupPartsSkill(UISkillButton.SkillType.First, firstParts.Id, firstParts.LvData.PsvSkills, PassiveSkill.AttachPlaceType.Arm);

        this.setupPartsSkill(UISkillButton.SkillType.Second, secondParts.Id, secondParts.LvData.PsvSkills, PassiveSkill.AttachPlaceType.Leg);

        this.addPassiveSkills(longWeapon.LvData.PsvSkills, this.parentUnit_, PassiveSkill.AttachPlaceType.LongWep);

        this.addPassiveSkills(shortWeapon.LvData.PsvSkills, this.parentUnit_, PassiveSkill.AttachPlaceType.ShortWep);

        // The four equipment pieces become memoca arm indexes 0 to 3, in this order.
        this.setupMemocaSkill(this.parentUnit_, firstParts, secondParts, longWeapon, shortWeapon);

		var weaponBaseTbl = Singleton<Weapon_BaseTableAccessor>.Instance;
		LongWeaponCategory = new SkillTrigger.WeaponCategory(
			weaponBaseTbl.get(longWeapon.Id).category,
			weaponBaseTbl.getType(longWeapon.Id)
		);

		ShortWeaponCategory = new SkillTrigger.WeaponCategory(
			weaponBaseTbl.get(shortWeapon.Id).category,
			weaponBaseTbl.getType(shortWeapon.Id)
		);

		// Must follow every add above: the per-frame loops, addSkillPoint and the reset methods
		// walk only this snapshot.
		this.activeSkillValueList_ = new List<ActiveSkill>(this.activeSkillList_.Values);

		// Called for the side effect of caching SpecialActiveSkill, ArmActiveSkill and
		// LegActiveSkill; the return values are discarded.
		this.getActiveSkill(UISkillButton.SkillType.Special);
		this.getActiveSkill(UISkillButton.SkillType.First);
		this.getActiveSkill(UISkillButton.SkillType.Second);

		// The effector receives the unit-level passives plus each active skill's own PassiveSkills
		// list.
		this.visualEffector_.addControlPassiveSkills(this.passiveSkillList_);

		foreach (KeyValuePair<int, ActiveSkill> kvp in activeSkillList_) {
			visualEffector_.addControlPassiveSkills(kvp.Value.PassiveSkills);
		}
	}

	/// <summary>
	/// キャラクター本体のスキル構成を読み込む
	/// </summary>
	/// <param name="spSkillId">Sp skill identifier.</param>
	public void setupCharaSkill(UserData.Chara characterSetting, string spSkillId)
	{
		// An empty ID returns before anything is added, so there is no key 0, no special attribute
		// and no character passive skills.
		if (string.IsNullOrEmpty(spSkillId)) {

			return;
		}

		this.SpSkillId = spSkillId;

		var skillTbl = Singleton<SkillactiveTableAccessor>.Instance;
		// An ID unknown to the active table is replaced by spSkill_0002 for the rest of this
		// method only; SpSkillId keeps the requested value.
		if (string.IsNullOrEmpty (spSkillId) || !skillTbl.containsKey(spSkillId)) {
			spSkillId = "spSkill_0002";
		}

		// A character good attribute of 0 or 255 is treated as unset, and the skill table's second
		// attribute is used instead.
		byte attribute2 = Singleton<Chara_BaseTableAccessor> .Instance.getGoodAttr(characterSetting.Id);
		if (attribute2 == 0 || attribute2 == 255) {
			attribute2 = skillTbl.getAttribute2nd(spSkillId);
		}
		this.activeSkillAttribute_.Add(BulletParams.convAttribute(skillTbl.getAttribute1st(spSkillId), attribute2));


		var activeSkill = ActiveSkill.create(
			this.parentUnit_, 
			spSkillId, 
			UISkillButton.SkillType.Special, 
			0,
			CommandType.Special, 
			attribute2, 
			this.iconCtrl_,
			characterSetting.UpgBonus);

		// Dictionary.Add throws if key 0 already exists, so this method cannot run twice without
		// initialize in between.
		this.activeSkillList_.Add(0, activeSkill);
		// The same instance is also keyed by its sheet ID, so executeSpUnitMain can reach the main
		// special skill by name.
		activeSpSkillList_.Add(spSkillId, activeSkill);

		UnitBattleParam battleParam = this.parentUnit_.getBattleParam();

		if (null != battleParam) {

			// The unit's main attack-parameter type is taken from the special skill.
			battleParam.attackParams.attackParamType = 
				(UnitBattleParam.AttackParamType)this.activeSkillList_[0].AttackParamType;
		}
		SpExtensionParams extentionParams = SpExtensionParams.loadExtenstionParams(spSkillId);
		if (null != extentionParams) {
			foreach (string extraSpId in extentionParams.ExtraSpIds) {
				// Extra SP skills share the attribute and upgrade bonus of the main one. They are
				// not added to activeSkillList_, so the snapshot loops never update them or give
				// them skill points. A repeated extra ID makes Add throw.
				activeSpSkillList_.Add(extraSpId,ActiveSkill.create(parentUnit_, extraSpId, UISkillButton.SkillType.Special, 0, CommandType.Special,
				                                                     attribute2, iconCtrl_,characterSetting.UpgBonus));
			}

			if (null != spSkillCtrl_) {
				UnitSpSkillCtrl.UnitSpDerivedCtrl deriveCtrl = spSkillCtrl_.getSpDerivedCtrl();
				if (null != deriveCtrl) {
					deriveCtrl.setup(parentUnit_, extentionParams);
				}
			}

			ReleaseSpModeFreezeTime = extentionParams.ReleaseSpModeFreeze;
			ReleaseSpModeInvincibleTime = extentionParams.ReleaseSpModeInvincible;

			SpTransAmColor = extentionParams.ShineColor;
			SpTransAmInterval = extentionParams.TransAmInterval;
			SpTransAmKeep = extentionParams.TransAmKeep;

			// MainCtrl is dereferenced without a check whenever an extension row exists.
			parentUnit_.MainCtrl.setSpShineColor(SpTransAmColor);

			foreach (string effectId in extentionParams.EffectIds) {
				// Preloads each listed effect prefab when the skill is set up rather than at first
				// use.
				EffectManager.Instance.requestCreateEffectPrefab(effectId, 8, null);
			}
		}

		// Character passives are added last, after the special skill and its extensions.
		this.addPassiveSkills(characterSetting.LvData.PsvSkills, this.parentUnit_, PassiveSkill.AttachPlaceType.Chara);        
	}

	/// <summary>
	/// パーツ本体のスキル構成を読み込む
	/// </summary>
	/// <param name="skillType">Skill type.</param>
	public void setupPartsSkill(
		UISkillButton.SkillType skillType,
        uint partsId,
		uint[] passiveSkills,
		PassiveSkill.AttachPlaceType place)
	{
		// A parts ID of 0 means an empty slot; nothing is added, including the part's passive
		// skills.
		if (0 == partsId) {

			return;
		}

		var skillTbl = Singleton<SkillactiveTableAccessor>.Instance;
		var partsTbl = Singleton<Equipment_BaseTableAccessor>.Instance;

		string foxSkillId = partsTbl.getActiveSkill(partsId);
		string exShotId = partsTbl.getExShotId(partsId);
		string exAttackId = partsTbl.getExAttackId(partsId);
		string exComboId = partsTbl.getExComboId(partsId);
		var category = partsTbl.get(partsId).category;

		// An empty string or "none" marks a part without an active skill, as does an ID missing
		// from the table.
		if (string.Empty != foxSkillId && "none" != foxSkillId && skillTbl.containsKey(foxSkillId)) {

			this.activeSkillAttribute_.Add(
				BulletParams.convAttribute(skillTbl.getAttribute1st(foxSkillId), skillTbl.getAttribute2nd(foxSkillId))
			);

			// The key is the slot's SkillType value. First maps to Option1 and any other slot to
			// Option2, and the second attribute argument is fixed at 0.
			this.activeSkillList_.Add(
				(int)skillType,
				ActiveSkill.create(
					this.parentUnit_,
					foxSkillId,
					skillType,
					partsId,
					skillType == UISkillButton.SkillType.First ? CommandType.Option1 : CommandType.Option2,
					0,
					this.iconCtrl_
				)
			);
		}

		// Part passives are added even when the part has no active skill.
		this.addPassiveSkills(passiveSkills, parentUnit_, place);
        UnitBattleParam battleParam = parentUnit_.getBattleParam();
		if (null != battleParam) {           
			var weaponParam = battleParam.getWeaponParams(
			    skillType == UISkillButton.SkillType.First ? 
				UnitBattleParam.WeaponAttackParamSet.Part.PartsFirst : 
				UnitBattleParam.WeaponAttackParamSet.Part.PartsSecond);
            ActiveSkill partsSkill = null;
            // The weapon-parameter attack type is copied only when this slot actually received an
            // active skill.
            if (null != weaponParam && this.activeSkillList_.TryGetValue((int)skillType, out partsSkill)) {
                weaponParam.attackParamType =
                    (UnitBattleParam.AttackParamType) partsSkill.AttackParamType;
            }
		}

		var actionCtrl = this.parentUnit_.ActionCtrl;

		if (null != actionCtrl) {

			if (!string.IsNullOrEmpty(exShotId) && "none" != exShotId) {
				
				// Ex shot events are set up only for Arm or Leg category parts; any other category
				// is ignored.
				if (category == Equipment_BaseTableAccessor.Category.Arm) {
					
					actionCtrl.setupExShotEvents(ShotDefine.ExShotPart.Arm, exShotId);
				
				} else if (category == Equipment_BaseTableAccessor.Category.Leg) {
					
					actionCtrl.setupExShotEvents(ShotDefine.ExShotPart.Leg, exShotId);
				}
			}

			// Both the ex attack ID and the ex combo ID must be present before the attack
			// controller is set up.
			if (!string.IsNullOrEmpty(exAttackId) && "none" != exAttackId && !string.IsNullOrEmpty(exComboId) && "none" != exComboId)
			{
				actionCtrl.getAttackCtrl().setupEx(exAttackId, exComboId);
			}
		}
	}

	/// <summary>
	/// メモカスキルを読み込みます
	/// </summary>
	/// <param name="unit">Unit.</param>
	/// <param name="arms">Arms.</param>
	private void setupMemocaSkill(UnitBase unit, params UserData.Arma[] arms)
	{
		// A null unit or empty array adds nothing, and null pieces are skipped one by one.
		if (null == arms || arms.Length == 0) {
			return;
		}

        if (null == unit) {

            return;
        }

		var skillPsvTbl = Singleton<SkillpassiveTableAccessor>.Instance;
		var memocaTbl = Singleton<MemocaTableAccessor>.Instance;
		var memocaSkillIds = new List<uint>();

		for(int armIdx = 0; armIdx < arms.Length; ++armIdx) {
			if (null == arms [armIdx]) {
				continue;
			}

			// A fresh list per piece, so each piece's memoca skills are added under its own attach
			// place.
			memocaSkillIds = new List<uint>();
			var arm = arms [armIdx];
			int slotNum = arm.MemocaSlotNum;


			for (int slotIdx = 0; slotIdx < slotNum; slotIdx++) {

				// A memoca ID of 0 marks an empty slot.
				uint memocaId = arm.getMemoca(slotIdx);

				if (0 == memocaId) {

					continue;
				}

                // メモカからスキルを引く
				string skillId = memocaTbl.getPassiveSkillId(memocaId);

				if (string.IsNullOrEmpty(skillId)) {

					continue;
				}

				// Passive IDs are stored as passive-table hashes, which is the form
				// addPassiveSkills expects.
				memocaSkillIds.Add(skillPsvTbl.getHashFromKey(skillId));
			}

            if (0 != memocaSkillIds.Count) {

                // The attach place is 14 plus the piece index. From setupSkills this gives 14 for
                // the first part, 15 for the second part, 16 for the long weapon and 17 for the
                // short weapon.
                this.addPassiveSkills(memocaSkillIds.ToArray(), unit, (PassiveSkill.AttachPlaceType)(14 + armIdx));
            }
		}
	}

	/// <summary>
	/// キャラ情報を基にパーティーコンビスキルを設定する。
	/// </summary>
	/// <param name="selfActressId">Self actress identifier.</param>
	public void setupPartyCombination(uint selfActressId, uint playerCombinationId, bool isSupporter)
	{
		// Returns without adding anything for a zero combination, a zero self ID or a zero passive
		// ID. It also returns for range None, for supporters under ExcludeSupporter, and for range
		// Target when this unit's ID is not listed.
		if (playerCombinationId == 0) {
			return;
		}

		if (selfActressId == 0) {
			return;
		}

		var table = Singleton<Player_Combination_EffectTableAccessor>.Instance;
		var skillId = playerCombinationId;
		uint passiveId = table.getPassiveId(skillId);

		if (passiveId == 0) {
			return;
		}

		bool selfActressIsIncluded = table.getActressIds(skillId).contains(selfActressId);
		var targetRange = (Player_Combination_EffectTableAccessor.TargetRange)table.getTargetRange(skillId);

		if (targetRange == Player_Combination_EffectTableAccessor.TargetRange.None) {
			return;
		}

		if (isSupporter && targetRange == Player_Combination_EffectTableAccessor.TargetRange.ExcludeSupporter) {
			return;
		}

		if (!selfActressIsIncluded && targetRange == Player_Combination_EffectTableAccessor.TargetRange.Target) {
			return;
		}

		var passiveTbl = Singleton<SkillpassiveTableAccessor>.Instance;
		var passives = new List<PassiveSkill>();
		// Collecting into a local list lets only the newly created passives be handed to the
		// visual effector.
		this.addPassiveSkill(passiveTbl, passiveId, this.parentUnit_, PassiveSkill.AttachPlaceType.PartyBuff, null, passives);
		this.visualEffector_.addControlPassiveSkills(passives);
	}

	/// <summary>
	/// Does nothing outside march mode, or when the tension detail table has no buff list for the
	/// unit's current tension.
	/// </summary>
	public void setupTensionSkill()
	{
		if( !Battle.Instance.IsMarchMode )
		{
			return;
		}
		
		int tension = parentUnit_.tension;
		
		var detailTbl = Singleton<March_Tension_DetailTableAccessor>.Instance;
		
		ParameterTable.IArray<string> skillArray = detailTbl.getBuffs( tension );
		if( skillArray == null )
		{
			return;
		}
		
		var skillTbl = Singleton<SkillpassiveTableAccessor>.Instance;
		var passives = new List<PassiveSkill>();
		foreach( string skillId in skillArray )
		{
			// Skill keys are hashed before lookup and attached as stage buffs.
			this.addPassiveSkill( skillTbl, skillTbl.getHashFromKey( skillId ), this.parentUnit_, PassiveSkill.AttachPlaceType.StageBuff, null, passives );
		}

		this.visualEffector_.addControlPassiveSkills( passives );
	}

	#endregion Public Method

	#region Private Method

	/// <summary>
	/// パッシブスキルのリストにパッシブスキルを追加する。
	/// </summary>
	private void addPassiveSkills(
		uint[] pasiveSkillIds, 
		UnitBase unit, 
		PassiveSkill.AttachPlaceType place,
		bool? isSyncSetting = null)
	{
		// A null or empty array adds nothing; zero IDs inside it are skipped by addPassiveSkill.
		if (null == pasiveSkillIds || 0 == pasiveSkillIds.Length) {

			return;
		}

		var psvTbl = Singleton<SkillpassiveTableAccessor>.Instance;

		for (int cnt = 0; cnt < pasiveSkillIds.Length; ++cnt) {

			this.addPassiveSkill(psvTbl, pasiveSkillIds[cnt], unit, place, isSyncSetting);
		}
	}

	/// <summary>
	/// In march mode the march table may veto the base skill. The base skill's additional skills
	/// are then checked independently, one level deep only, so additional skills of additional
	/// skills are not followed. addedPassives receives the skills created here, but not the march
	/// add-skills that addMarchPassive puts straight into passiveSkillList_.
	/// </summary>
	private void addPassiveSkill(SkillpassiveTableAccessor psvTbl, uint psvSkillId, UnitBase unit, PassiveSkill.AttachPlaceType place, bool? isSyncSetting = null,List<PassiveSkill> addedPassives = null)
	{
		if (psvSkillId == 0) {
			return;
		}

		var marchPassiveTbl = Singleton<SkillpassivemarchTableAccessor>.Instance;
		bool use = true;
		if( Battle.Instance.IsMarchMode )
		{
			use = addMarchPassive( psvSkillId, unit, place, psvTbl, isSyncSetting );
		}

		if( use )
		{
			PassiveSkill psvSkill = createSelfPassiveSkill(psvSkillId, unit, place, isSyncSetting);
			passiveSkillList_.Add(psvSkill);
			if (null != addedPassives) {
				addedPassives.Add(psvSkill);
			}
		}

		// 追加スキルがあれば繰り返して追加する。
		ParameterTable.IArray<uint> additionalSkillArray =  psvTbl.getAdditionalPassiveId (psvSkillId);
		// Each additional skill is evaluated separately against the march table, so one can be
		// kept while its base skill is vetoed.
		if (null != additionalSkillArray && 0 < additionalSkillArray.Count) {
			for (int i = 0; i < additionalSkillArray.Count; i++) {
				bool additionalUse = true;
				if( Battle.Instance.IsMarchMode )
				{
					additionalUse = addMarchPassive( additionalSkillArray[i], unit, place, psvTbl, isSyncSetting );
				}
				
				if( additionalUse )
				{
					PassiveSkill psvSkill = createSelfPassiveSkill(additionalSkillArray[i], unit, place, isSyncSetting);
					passiveSkillList_.Add(psvSkill);
					if (null != addedPassives) {
						addedPassives.Add(psvSkill);
					}
				}
			}
		}

	}

	/// <summary>
	/// Every passive built here targets Self with effect time -1f, the same value the public add
	/// methods use as their default. A null isSyncSetting leaves the skill's own IsSync as created.
	/// </summary>
	private PassiveSkill createSelfPassiveSkill(uint psvSkillId, UnitBase unit, PassiveSkill.AttachPlaceType place, bool? isSyncSetting = null)
	{
		var passive = PassiveSkill.create(
			psvSkillId,
					unit,
			SkillDetail.TargetFlags.Self,
			place,
					-1f,
					                      this.iconCtrl_
		);

		if (isSyncSetting != null) {
			// A skill that is not sync-flagged but is being forced to sync gets a personal number
			// before IsSync is overwritten.
			if (passive.getSyncFlag () == false && (bool)isSyncSetting) {
				settingSyncPersonalNumber (passive);
			}
			passive.IsSync = (bool)isSyncSetting;
		}
		return passive;                
	}

	/// <summary>
	/// Translates the passive hash back to its key and looks that key up in the march table. A hash
	/// of 0 means no march row, and the skill is kept. With a row, the row's add-skills are created
	/// straight into passiveSkillList_, and the return value decides whether the base skill is
	/// kept.
	/// </summary>
	private bool addMarchPassive( uint psvId, UnitBase unit, PassiveSkill.AttachPlaceType attachPlace, SkillpassiveTableAccessor psvTbl, bool? isSyncSetting = null)
	{
		SkillpassivemarchTableAccessor marchPsvTbl = Singleton<SkillpassivemarchTableAccessor>.Instance;
		
		bool canAddPsv = false;
		byte removeFlag = 0;

		string psvSkillId = psvTbl.getKeyFromHash( psvId );
		uint psvSkillHash = marchPsvTbl.getHashFromKey( psvSkillId );
		if( psvSkillHash != 0 )
		{
			canAddPsv = true;
			removeFlag = marchPsvTbl.getRemoveFlag( psvSkillHash );
			ParameterTable.IArray<string>  add_Skills = marchPsvTbl.getAddSkills( psvSkillHash );
			if( add_Skills != null )
			{
				for( int i = 0, n = add_Skills.Count; i < n; i++ )
				{
					uint addId = psvTbl.getHashFromKey( add_Skills.ElementAt( i ) );
					if( addId == 0 ) continue;
					PassiveSkill psvSkill = createSelfPassiveSkill(addId, unit, attachPlace, isSyncSetting);
					passiveSkillList_.Add(psvSkill);
				}
			}
		}
		
		// For example, removeFlag 3 drops the base skill even though its add-skills were already
		// created, while removeFlag 2 keeps both.
		return canAddPsv ? canMarchAddPassive( removeFlag ) : true;
		
	}

	/// <summary>
	/// 戦闘詳細
	/// </summary>
	/// <param name="detailSkillIds">Detail skill identifiers.</param>
	/// <param name="place">Place.</param>
	public void addBattleRuleSkills(uint[] detailSkillIds, PassiveSkill.AttachPlaceType place)
	{
		if (null == detailSkillIds || 0 == detailSkillIds.Length)
		{
			return;
		}

		// All detail IDs are wrapped in a single PassiveSkill rather than one skill per ID, and it
		// is marked as not synced.
		var psvSkill = PassiveSkill.createForDetail(
			detailSkillIds,
			this.parentUnit_,
			place,
			this.iconCtrl_
		);
		psvSkill.IsSync = false;
		passiveSkillList_.Add(psvSkill);
	}

	/// <summary>
	/// 全プレイヤーが初期化時に調査。
	/// </summary>
	public static void allPlayerInitTrigger(uint passiveSheetId)
	{
		// Returns quietly when UnitManager or its player list is missing.
		var um = UnitManager.Instance;
		List<UnitBase> units = um?.getPlayerList();
		if (null == units) {
			return;
		}

		foreach (var unit in units) {
			PassiveSkill.initTrigger(passiveSheetId, unit);
		}
	}

	/// <summary>
	/// スキルバフを追加する。
	/// </summary>
	public void addBuff(uint passiveSheetId, float overWriteEffectTime = -1f, 
		bool isTimingNonCheck = false, SkillInfoTypes infoType = SkillInfoTypes.None, byte syncPersonalNumber = 0, UnitBase request = null)
	{
		// A zero sheet ID and units whose MainCtrl is a receiver are ignored.
		if (0 == passiveSheetId) {

			return;
		}
		if (null != parentUnit_.MainCtrl && parentUnit_.MainCtrl.Receiver)
		{// 受け手は除外
			return;
		}

		// Any infoType other than None selects attach-place value 12; None selects 6.
		PassiveSkill.AttachPlaceType stageBuff = (PassiveSkill.AttachPlaceType)(infoType != SkillInfoTypes.None ? 12 : 6);
		
		var newPass = PassiveSkill.create(
			passiveSheetId,
			this.parentUnit_,
		 	SkillDetail.TargetFlags.Self,
			stageBuff,
		 	overWriteEffectTime,
		 	this.iconCtrl_
		);
		newPass.IsSync = true;

		// The caller's info bits are ORed onto whatever ProcessType the new skill was created
		// with.
		newPass.ProcessType = (SkillInfoTypes)((byte)newPass.ProcessType | (byte)infoType);
		newPass.SyncPersonalNumber = syncPersonalNumber;
		newPass.SyncRequestUnit = request;

		var timingCheck = isTimingNonCheck ? 
			PassiveSkill.CheckTiming.Always : 
			PassiveSkill.CheckTiming.Attack;

		// Activation is checked once, here, using Always timing when isTimingNonCheck is set and
		// Attack timing otherwise. A buff that fails the check is discarded and not kept in the
		// list.
		newPass.checkActivate(timingCheck, this.parentUnit_);
		
		if (newPass.IsActive) {
			
			this.unitBuffList_.Add(newPass);
		}
				
	}

	/// <summary>
	/// スキルバフを追加する。
	/// </summary>
	public void addUnitBuff(
		uint passiveSheetId,
		byte syncPersonalNumber,
		float overWriteEffectTime = -1f,
		bool isTimingNonCheck = false,
		SkillInfoTypes infoType = SkillInfoTypes.None)
	{
		// With relapse flag 1 and a non-zero personal number, a buff already issued by this same
		// unit with the same number is re-checked instead of being duplicated. For example, number
		// 3 arriving twice re-runs checkActivate on the first buff and returns.
		if (0 == passiveSheetId) {

			return;
		}
		if (null != parentUnit_.MainCtrl && parentUnit_.MainCtrl.Receiver)
		{// 受け手は除外
			return;
		}

		// スキル重複判定
		var skillPsvTbl = Singleton<SkillpassiveTableAccessor>.Instance;
		int relapse = skillPsvTbl.getRelapseFlag (passiveSheetId);
		if (1 == relapse&& syncPersonalNumber != 0) {//1:自分のみ重複不可
			int bxCnt = unitBuffList_.Count;
			for (int i=0; i < bxCnt; i++) {
				var skill = unitBuffList_ [i];
				if (unitBuffList_ [i].SyncPersonalNumber == 0) continue;//個人記号が0はスキップ。
				// SyncRequestUnit equals parentUnit_ for buffs added through this method, because
				// it passes parentUnit_ to addBuff as the request.
				if (parentUnit_ == skill.SyncRequestUnit 	// 対象と呼び出し元が同一&番号が同じならば終了
					&& syncPersonalNumber == unitBuffList_ [i].SyncPersonalNumber) {
					skill.checkActivate (PassiveSkill.CheckTiming.Always, this.parentUnit_);
					return;//終了
				}
			}
		}

		addBuff(
			passiveSheetId,
			overWriteEffectTime,
			isTimingNonCheck,
			infoType,
			syncPersonalNumber,
			this.parentUnit_
		);
	}


	/// <summary>
	/// スキルバフを追加する。
	/// </summary>
	public uint addSystemSkill(string passiveSheetId, float overWriteEffectTime = -1f, bool isValidIconVisible = true)
	{
		// Returns the added buff's UniqueSkillNumber, which takeSystemSkill needs later. It
		// returns 0 for an empty or "none" ID, or when the buff does not activate.
		if (String.IsNullOrEmpty(passiveSheetId) || "none" == passiveSheetId) {
			return 0;
		}

		uint randomNumber = 0;
		var newPass = PassiveSkill.create(
			passiveSheetId,
			this.parentUnit_,
		 	SkillDetail.TargetFlags.Self,
			PassiveSkill.AttachPlaceType.System,
		 	overWriteEffectTime,
		 	this.iconCtrl_
		);

		newPass.IsSync = false;
		newPass.IsValidIconVisible = isValidIconVisible;

		newPass.checkActivate(PassiveSkill.CheckTiming.Always, this.parentUnit_);

		if (newPass.IsActive) {

			unitBuffList_.Add(newPass);
			randomNumber = newPass.UniqueSkillNumber;
		}

		return randomNumber;
	}

	/// <summary>
	/// システムスキルを止める。
	/// </summary>
	public void takeSystemSkill(uint uniqueNumber)
	{
		// Breaks and removes only the first buff with a matching number. It then flags the detail
		// list so the next updateSkillDetail rebuilds without it.
		if (0 == uniqueNumber) {

			return;
		}

		if (0 == unitBuffList_.Count) {

			return;
		}

		int index = -1;

		for (int i = 0; i < unitBuffList_.Count; ++i) {

			if (unitBuffList_[i].UniqueSkillNumber != uniqueNumber) {

				continue;
			}

			unitBuffList_[i].breakEffect();

			index = i;

			break;
		}

		if (-1 != index) {

			unitBuffList_.RemoveAt(index);

			updateSkillDetail_ = true;
		}
	}

    /// <summary>
    /// 他プレイヤーから受信したスキルをバフリストに追加する。
    /// </summary>
    /// <param name="skillParam">Skill param.</param>
    public void receiveSyncSkill(string skillParam, UnitBase requestUnit, byte processType, SkillDetail.TargetFlags effectTarget, float effectTime = -1f, byte syncPersonalNumber = 0)
    {
		// Dead units and empty or "none" parameters are ignored. The message must pass at least
		// one of the Self, Reserve or Supporter target checks.
		bool isCurrentPlayer = UnitManager.Instance.isCurrentPlayer (this.parentUnit_);

		if (false == this.parentUnit_.isAlive) {

			return;
		}

        if (string.IsNullOrEmpty(skillParam) || "none" == skillParam) {
            return;
        }
		
		if (!isValidTargetSelf(effectTarget, processType) &&
			!isValidTargetResurve(effectTarget, processType) &&
			!isValidTargetSupporter(effectTarget, processType)) {

			return;
		}
		
		// Active-skill messages are taken only as an End without Begin. For example, processType
		// 18 (IsActiveSkill|End) passes, while 17 (IsActiveSkill|Begin) is dropped.
		if ((byte)SkillInfoTypes.IsActiveSkill == ((byte)SkillInfoTypes.IsActiveSkill & processType)) {

			if ((byte)SkillInfoTypes.Begin == ((byte)SkillInfoTypes.Begin & processType)) {//開始は受け取らない

				return;
			}

			if ((byte)SkillInfoTypes.End != ((byte)SkillInfoTypes.End & processType)) {//終了でないものは受け取らない

				return;
			}

			int skillIdx = 0;
			// For active-skill messages, skillParam carries the slot key. A non-numeric value or
			// an unknown slot is ignored.
			if (int.TryParse(skillParam, out skillIdx)) {

				ActiveSkill skill = null;
				if (this.activeSkillList_.TryGetValue(skillIdx, out skill)) {

					skill.breakEffect();
				}
			}
		} else {

			var skillPsvTbl = Singleton<SkillpassiveTableAccessor>.Instance;
			int relapse = skillPsvTbl.getRelapseFlag(skillParam);
			// Same duplicate rule as addUnitBuff, but the existing buff is matched against the
			// sending unit rather than this unit.
			if (1 == relapse && 0 != syncPersonalNumber) {
				int bxCnt = unitBuffList_.Count;
				for (int i=0; i < bxCnt; i++) {
					var skill = unitBuffList_ [i];
					if (0 == unitBuffList_[i].SyncPersonalNumber) continue;
					if (requestUnit == skill.SyncRequestUnit 
						&& syncPersonalNumber == unitBuffList_[i].SyncPersonalNumber) {
						skill.checkActivate (PassiveSkill.CheckTiming.Always, this.parentUnit_);
						return;
					}
				}
			}

			// Received buffs are attached as Sync and marked as not synced. ProcessType is
			// replaced by the received byte, and triggers are re-set up for this unit before
			// activation is checked.
			var stageBuff = PassiveSkill.AttachPlaceType.Sync;
			var newPass = PassiveSkill.create(
				skillParam,
				parentUnit_,
				effectTarget,
				stageBuff,
				effectTime,
				iconCtrl_
			);

			newPass.SyncPersonalNumber = syncPersonalNumber;
			newPass.SyncRequestUnit = requestUnit;
			newPass.IsSync = false;

			newPass.ProcessType = (SkillInfoTypes)processType;
			newPass.resetupTriggerSync(parentUnit_);

			newPass.checkActivate(PassiveSkill.CheckTiming.Always, parentUnit_);

			// The voice manager is notified only for buffs that activated and were kept.
			if (newPass.IsActive) {
				unitBuffList_.Add(newPass);
				UnitVoiceManager.Instance.receiveSkillBuff(parentUnit_, (SkillInfoTypes)processType);
			}
		}
    }

	/// <summary>
	/// スキルに個人記号を設定する。
	/// </summary>
	public void settingSyncPersonalNumber(PassiveSkill skill)
	{
		// Attach places listed in notSyncPersonCount never get a number. Otherwise a number is
		// issued only for sync-flagged skills or Active-place skills.
		if (notSyncPersonCount(skill)) {
			return;
		}
		if (skill.getSyncFlag() ||
			PassiveSkill.AttachPlaceType.Active == skill.AttachPlace) {

			byte pn = 0;
			settingSyncPersonalNumber(ref pn);
			skill.SyncPersonalNumber = pn;
		}
	}

	/// <summary>
	/// スキルの個人記号を決めない対象
	/// </summary>
	public bool notSyncPersonCount(PassiveSkill skill)
	{
		// Returns true for None, System, UnitAction, StageBuff and Sync places.
		var addType = skill.AttachPlace;
		switch (addType) {
			case PassiveSkill.AttachPlaceType.None:
			case PassiveSkill.AttachPlaceType.System:
			case PassiveSkill.AttachPlaceType.UnitAction:
			case PassiveSkill.AttachPlaceType.StageBuff:
			case PassiveSkill.AttachPlaceType.Sync:
				return true;
		}
		return false;
	}

	/// <summary>
	/// Pre-increment means the first number issued is 1, leaving 0 as the value that the duplicate
	/// checks skip.
	/// </summary>
	public void settingSyncPersonalNumber(ref byte syncPersonalNumber)
	{
		syncMaxPersonalNumber_++;
		syncPersonalNumber = syncMaxPersonalNumber_;
	}

	/// <summary>
	/// スキルがかかるユニットが自分か？再誘導ターゲット
	/// </summary>
	/// <returns><c>true</c>, if target self was ised, <c>false</c> otherwise.</returns>
	/// <param name="effectTarget">Effect target.</param>
	/// <param name="processType">Process type.</param>
	private bool isValidTargetSelf(SkillDetail.TargetFlags effectTarget, byte processType)
	{
		// Requires the Self bit. End messages are always accepted. Otherwise the current player
		// rejects the message, and other units reject it only when it carries WithActiveSkill.
		if (0 == ((byte)SkillDetail.TargetFlags.Self & (byte)effectTarget )) {

			return false;
		}
		if ((byte)SkillInfoTypes.End == ((byte)SkillInfoTypes.End & processType)) {

			return true;
		}

		bool isCurrentPlayer = UnitManager.Instance.isCurrentPlayer (this.parentUnit_);
		if (isCurrentPlayer) {
			return false;
		}

		if ((byte)SkillInfoTypes.WithActiveSkill == ((byte)SkillInfoTypes.WithActiveSkill & processType)) {

			return false;
		}
		return true;
	}

	/// <summary>
	/// 対象は復帰ターゲットか？
	/// </summary>
	/// <returns>The valid.</returns>
	/// <param name="target">Target.</param>
	/// <param name="skillType">Skill type.</param>
	private bool isValidTargetResurve(SkillDetail.TargetFlags effectTarget, byte processType)
	{
		// Requires the Reserve bit. When a MainCtrl exists, its Reserve flag must be set; a unit
		// without MainCtrl is accepted.
		if (0 == ((byte)SkillDetail.TargetFlags.Reserve & (byte)effectTarget)) {

			return false;
		}

		// isResurveAim専用のため、他の場合は、無効とする。
		if (null != parentUnit_.MainCtrl ) {
			if ( !parentUnit_.MainCtrl.Reserve) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// 対象はサポーターか？
	/// </summary>
	/// <returns>The valid.</returns>
	/// <param name="target">Target.</param>
	/// <param name="skillType">Skill type.</param>
	private bool isValidTargetSupporter(SkillDetail.TargetFlags effectTarget, byte processType)
	{
		// Requires the Supporter bit. A unit without MainCtrl and the current player are accepted.
		// Other units must not be in reserve and must be either a supporter or a receiver.
		if (0 == ((byte)SkillDetail.TargetFlags.Supporter & (byte)effectTarget)) {

			return false;
		}

		var main = parentUnit_.MainCtrl;
		if (null == main) {
			return true;
		}

		if (!UnitManager.Instance.isCurrentPlayer(parentUnit_)) { // 自分以外の調査
			if (main.Reserve) {
				return false;
			}
			if (!main.Supporter && !main.Receiver) {
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// ダメージ判定・主にスキルポイント溜め
	/// 
	/// 通常攻撃：最低点*弾減衰値*敵ダメージ減衰値×スキルポイント増減値
	/// 内訳
	/// ①最低点（一桁程度の固定値）
	/// ②弾ごとの減衰値	（通常攻撃の弾数が大きく増えるのは避けたい
	/// ③（敵のアーマータイプによって変動）
	/// </summary>
	/// <param name="basePoint">Base point.</param>
	/// <param name="bulletRatio">Bullet ratio.</param>
	/// <param name="enemyRatio">Enemy ratio.</param>
	/// <param name="otherRatio">Other ratio.</param>
	/// <param name="stepCancelRatio:スキル発動中にはキャンセルもされない</param>
	public void onDamageAddSkillPoint(float basePoint, float bulletRatio, float enemyRatio, float otherRatio = 0f,float stepCancelRatio = 1f)
	{
		// Worked case: base 5, bullet 0.5 and enemy 2 give 5. otherRatio 0.2 raises that to 6, and
		// stepCancelRatio 0.5 makes it 3. Negative results are clamped to 0.
		float point = basePoint * (bulletRatio * enemyRatio);
		point += point * otherRatio;
		point = Mathf.Max(0f,point * stepCancelRatio);

		this.addSkillPoint(point);
	}

	/// <summary>
	/// スキルゲージを上昇させる。
	/// </summary>
	public void addSkillPoint(float addPoint)
	{
		// The guard checks the dictionary while the loop walks the snapshot, so this relies on
		// setupSkills having built activeSkillValueList_.
		if (null == this.activeSkillList_ || 0 == this.activeSkillList_.Count) {

			return;
		}

		for (int cnt = 0; cnt < this.activeSkillValueList_.Count; ++cnt) {

			this.activeSkillValueList_[cnt].addSkillPoint(addPoint);
		}
	}

	/// <summary>
	/// スキルゲージをバフで増減させる
	/// </summary>
	/// <param name="ratio">Ratio. 1f = 100% 2f = 200% -0.5f=-50%</param>
	/// <param name="isCurrent"><c>true</c> add sp（現在）, <c>false</c> charge sp(必要スキルポイント).</param>
	public void addSkillPointRatio(float ratio,bool isCurrent = false)
	{
		// Ratio 0 does nothing. For example, NeedSkillPoint 100 with ratio 0.5 adds 50, and with
		// isCurrent set, SkillPoint 40 with ratio -0.5 adds -20.
		if (ratio == 0f) {
			return;
		}

		float point = 0f;


		for (int cnt = 0; cnt < activeSkillValueList_.Count; ++cnt) {

			point = isCurrent? activeSkillValueList_[cnt].SkillPoint : activeSkillValueList_[cnt].NeedSkillPoint;
			point *= ratio;
			activeSkillValueList_[cnt].addSkillPoint(point);
		}
	}

	/// <summary>
	/// コンテニュー時にスキル状態をリセットする。
	/// </summary>
	public void onContinueReset()
	{		
		// Clears endure-death state and breaks running effects before resetting each active skill.
		// Passive skills and buffs are not reset here, unlike onRetryReset.
		this.buffParams_.endureDeath.allClear();
		this.breakEffect();

		for (int cnt = 0; cnt < this.activeSkillValueList_.Count; ++cnt) {

			this.activeSkillValueList_[cnt].onContinueReset();
		}

		if (UnitManager.Instance.isCurrentPlayer(this.parentUnit_)) {

			this.applySkillButton();
		}
	}

	/// <summary>
	/// 再戦時にスキル状態をリセットする。
	/// </summary>
	public void onRetryReset()
	{
		// Beyond the continue reset, this resets passives at Battle timing and breaks every buff,
		// then forces a detail rebuild.
		this.buffParams_.endureDeath.allClear();
		this.breakEffect();

		for (int cnt = 0; cnt < this.activeSkillValueList_.Count; ++cnt) {

			this.activeSkillValueList_[cnt].onRetryReset();
		}

		for (int i = 0; i < this.passiveSkillList_.Count; ++i) {
				
			this.passiveSkillList_[i].onRetryReset(PassiveSkill.CheckTiming.Battle);
		}

		if (UnitManager.Instance.isCurrentPlayer(this.parentUnit_)) {

			this.applySkillButton();
		}

		for (int i = 0; i < this.unitBuffList_.Count; ++i) {

			this.unitBuffList_[i].breakEffect();
		}

		// Set after the buffs are broken so the rebuild reflects them; the breakEffect call above
		// had already rebuilt once before they were broken.
		this.updateSkillDetail_ = true;
		visualEffector_.update();
		updateSkillDetail();
	}

	/// <summary>
	/// プレイヤーの死亡
	/// </summary>
	public void onDeadPlayer()
	{
		// Passives are told to break effects at Battle timing, every buff is broken, and then the
		// shared breakEffect runs.
		for (int i = 0; i < passiveSkillList_.Count; ++i) {
			
			passiveSkillList_[i].designateTimingBreakEffectTiming(PassiveSkill.CheckTiming.Battle);
		}

		for (int i = 0; i < this.unitBuffList_.Count; ++i) {
			
			this.unitBuffList_[i].breakEffect();
		}

		breakEffect();
	}

	/// <summary>
	/// プレイヤーがターゲットから外れるとき
	/// </summary>
	public void onCurrentPlayerExit()
	{
		// Runs breakEffect, then stops passive visuals and hides the detail HUD icons.
		this.breakEffect();
		VisualEffector.stopPassiveEffect ();
		setEnableActiveDetailIcon (false);
	}

	/// <summary>
	/// サポーターの反映（決定時）
	/// </summary>
	public void onReservePlayerEnter()
	{
		// Restores the passive visuals and the detail icons that onCurrentPlayerExit hid.
		VisualEffector.setupValidPassiveSkillEffect ();
		setEnableActiveDetailIcon (true);
	}

	/// <summary>
	/// スキルの中断
	/// </summary>
	public void breakEffect()
	{
		// MainCtrl is dereferenced without a check here, so the parent must have one.
		breakActiveSkillEffect();
		parentUnit_.MainCtrl.ExecSkillIndex = -1;

		for (int cnt = 0; cnt < this.unitBuffList_.Count; ++cnt) {
			// Only buffs tagged WithActiveSkill are broken; other buffs survive the interruption.
			if (SkillInfoTypes.WithActiveSkill != (SkillInfoTypes.WithActiveSkill & unitBuffList_[cnt].ProcessType)) {
				continue;
			}
			
			this.unitBuffList_[cnt].breakEffect();
		}
		
		updateSkillDetail_ = true;
		
		visualEffector_.update();
		
		updateSkillDetail();
		visualEffector_.stopPassiveEffect();

		var actionCtrl = this.parentUnit_.ActionCtrl;

		if (null != actionCtrl) {			
			// During a special skill, the SP controller is aborted without force, and only a
			// supporter also aborts its shot events. Outside a special skill, the shot events are
			// always aborted.
			if (IsExecSpSkill) {
				abortSpSkill (false);
				// サポーターのスペシャルスキル強制キャンセル
				if ( parentUnit_.MainCtrl.Supporter )
				{
					actionCtrl.getShotCtrl().abortShotEvent (	parentUnit_, false, 0, 0, false);
				}
			} else {
				actionCtrl.getShotCtrl().abortShotEvent (	parentUnit_, false, 0, 0, false);
			}
		}

		parentUnit_.AvatarCtrl?.abortFinishSpComboAnim ();
		parentUnit_.AvatarCtrl?.abortFinishModeAnim ();
	}

	/// <summary>
	/// アクションスキル使用中段ごとの中段
	/// </summary>
	private void breakActiveSkillEffect()
	{
		// Does nothing before setupSkills has built the snapshot.
		if (null == activeSkillValueList_) {
			return;
		}

		for (int i = 0; i < activeSkillValueList_.Count; ++i) {

			activeSkillValueList_[i].breakEffect();
		}
	}	

	#endregion 

	#region UpdateMethod

	/// <summary>
	/// スリープ状態になる前に1回だけ、毎フレーム更新される処理。
	/// </summary>
    void Update()
    {
	    // The debug flag lets the update be driven by hand through update() instead of by Unity.
	    if (UnitBase.debugUpdateComponentManual_g) {
		    return;
	    }

	    update();
    }

	/// <summary>
	/// The visual, effect, armor, invincible and shield steps run even while EnableUpdate is false.
	/// The skill and buff updates run before updateSkillDetail so that a state change in this frame
	/// is applied in the same frame, and the button and cool-time refreshes come last.
	/// </summary>
	public void update()
	{
		if (!this.enabled) {
			return;
		}

		visualEffector_.update();
		updateActiveSkillEffect();
		updateSuperArmor();
		updateInvincible();
		updateUnitActiveSkillShield();

		if (!EnableUpdate) {
			return;
		}

		updateBuffParams();
		updateSpSkill ();

		updateUnitSkills();

		updateBuffs();

		updateSkillDetail();

		refreshSkillButton();
		refreshActiveCoolTime();
	}

	/// <summary>
	/// Event-driven check outside the frame loop. Active-skill passives are checked only while
	/// their skill executes, and the check is skipped entirely for enemies or while EnableUpdate is
	/// false.
	/// </summary>
	public void activatePassiveSkillAttackTiming()
	{
		determinativeActivatePassiveSkill(passiveSkillList_, PassiveSkill.CheckTiming.Attack);
		determinativeActivatePassiveSkill(activeSkillValueList_, PassiveSkill.CheckTiming.Attack);
		visualEffector_.update();
		updateSkillDetail();		
	}

	public void activatePassiveSkillDefenseTiming()
	{
		determinativeActivatePassiveSkill(passiveSkillList_, PassiveSkill.CheckTiming.Defense);
		determinativeActivatePassiveSkill(activeSkillValueList_, PassiveSkill.CheckTiming.Defense);
		visualEffector_.update();
		updateSkillDetail();		
	}

	/// <summary>
	/// アクションスキル配下のパッシブのタイミングの調査。
	/// 走行距離が長いからと言って「スキルが発動できない」ものではない為。
	/// </summary>
	public void activatePassiveSkillActiveSkillTiming()
	{
		// Only passives whose UnusualCheckFlag includes ActiveSkillDerive are examined, at Always
		// timing.
		determinativeActivatePassiveSkill(passiveSkillList_, PassiveSkill.CheckTiming.Always, SkillTrigger.UnusualCheckType.ActiveSkillDerive);
		determinativeActivatePassiveSkill(activeSkillValueList_, PassiveSkill.CheckTiming.Always, SkillTrigger.UnusualCheckType.ActiveSkillDerive);
		visualEffector_.update();
		updateSkillDetail();
	}

	/// <summary>
	/// Update Unit's Skills(For about Active).
	/// </summary>
	private void updateUnitSkills()
	{
		// Any active skill or unit passive reporting IsChangeState marks the detail list for
		// rebuild.
		if (null != this.activeSkillValueList_) {
			for (int i = 0; i < this.activeSkillValueList_.Count; ++i) {
				this.activeSkillValueList_ [i].update ();

				if (this.activeSkillValueList_ [i].IsChangeState) {

					this.updateSkillDetail_ = true;
				}
			}
		}

		if(updatePassiveSkills(this.passiveSkillList_)) {

			this.updateSkillDetail_ = true;
		}
	}

	/// <summary>
	/// Refreshes node-effect visibility for every active skill each frame, whatever EnableUpdate
	/// is.
	/// </summary>
	private void updateActiveSkillEffect()
	{
		if (null == activeSkillValueList_ || 0 == activeSkillValueList_.Count) {
			return;
		}

		for (int i = 0; i < activeSkillValueList_.Count; ++i) {

			activeSkillValueList_[i].updateNodeEffectVisible();
		}
	}

	/// <summary>
	/// Shields update only for non-enemy units.
	/// </summary>
	private void updateUnitActiveSkillShield()
	{
		if (this.IsOwnerEnemy) {

			return;
		}
		if (null == this.activeSkillValueList_) {

			return;
		}

		for (int i = 0; i < this.activeSkillValueList_.Count; ++i) {

			this.activeSkillValueList_[i].updateShield();
		}		
	}

	/// <summary>
	/// Update Unit's Skill(For about Permanent and Activation by item).
	/// </summary>
	private void updateBuffs()
	{
        // Buffs are updated with the same routine as passives, and a change also triggers a detail
        // rebuild.
        if(updatePassiveSkills(this.unitBuffList_)) {
            
			this.updateSkillDetail_ = true;
		}
	}

	/// <summary>
	/// Both overloads share the same gates, so enemy units and units with updates disabled never
	/// run timing checks.
	/// </summary>
	private void determinativeActivatePassiveSkill(
		List<PassiveSkill> psvSkills,
		PassiveSkill.CheckTiming timing,
		SkillTrigger.UnusualCheckType unusualCheck = SkillTrigger.UnusualCheckType.None)
	{
		if (!this.EnableUpdate) {
			
			return;
		}

		if (this.IsOwnerEnemy) {

			return;
		}

		if (null == psvSkills || 0 == psvSkills.Count) {
		
			return;
		}

		if (checkPassiveSkills(psvSkills, timing, unusualCheck)) {

			this.updateSkillDetail_ = true;
		}		
	}

	private void determinativeActivatePassiveSkill(
		List<ActiveSkill> actSkills,
		PassiveSkill.CheckTiming timing,
		SkillTrigger.UnusualCheckType unusualCheck = SkillTrigger.UnusualCheckType.None)
	{
		if (!this.EnableUpdate) {
			return;
		}
		
		if (this.IsOwnerEnemy) {
			
			return;
		}

		if (null == actSkills || 0 == actSkills.Count) {

			return;
		}

		for (int cnt = 0; cnt < actSkills.Count; ++cnt) {

			// Skills that are not executing are skipped, so their attached passives cannot fire.
			if (!actSkills[cnt].IsExecuteState) {
				continue;
			}

			determinativeActivatePassiveSkill(actSkills[cnt].PassiveSkills, timing, unusualCheck);
		}
	}	

	/// <summary>
	/// アクションスキルを実行する。
	/// </summary>
	public void executeActiveSkill(UISkillButton.SkillType skillType, uint seed)
	{
		// The seed is stored before execution so the run uses it. An unknown slot makes both steps
		// do nothing.
		setExecRuntimeRandomSeed (skillType, seed);
		executeUnitMain( (sbyte)skillType );
	}

	/// <summary>
	/// ユニット攻撃へ移行する。
	/// </summary>
	/// <returns><c>true</c>, if unit main was executed, <c>false</c> otherwise.</returns>
	public bool executeUnitMain(sbyte skillIndex)
	{
		// Returns false when no active skill is registered under that slot key.
		ActiveSkill skill = null;
		if( activeSkillList_.TryGetValue( (int)skillIndex, out skill ) ) {
			return skill.executeUnitMain();
		}

		return false;
	}

	private void setExecRuntimeRandomSeed(UISkillButton.SkillType skillType,uint seed)
	{
		ActiveSkill skill = null;
		if (activeSkillList_.TryGetValue((int)skillType, out skill)) {
			skill.setExecRuntimeRandomSeed (seed);
		}
	}

	/// <summary>
	/// 派生スキルを実行
	/// </summary>
	/// <param name="index"></param>
	public void executeBranchSpSkill(int index, bool skillCancel = false)
	{
		// With skillCancel set, the running special skill is broken before branch index is
		// activated.
		if (skillCancel) {
			SpecialActiveSkill.breakEffect();
		}

		spSkillCtrl_.activateBranchSp (index);
	}

	/// <summary>
	/// 派生アルトショット開始
	/// </summary>
	public void executeSpAltShotFinish()
	{
		// Index 1 is the same branch slot that getSpAltShotFinishCommand reads, and it is
		// activated only while an SP alt shot or SP combo is active.
		if (parentUnit_.ActionCtrl.isActiveSpAltShot () || parentUnit_.ActionCtrl.isActiveSpCombo()) {
			spSkillCtrl_.activateBranchSp (1);
		}
	}

	/// <summary>
	/// アルトショットを取得
	/// </summary>
	/// <returns></returns>
	public int getSpAltShotFinishCommand(ShotDefine.CommandType commandType)
	{
		// Returns -1 when no skill ID is registered at branch 1.
		string altShotSkillId = spSkillCtrl_.getRegistSkillId (1);
		if (string.Empty != altShotSkillId) {
			return spSkillCtrl_.getSpShotCommandId (altShotSkillId, commandType);	
		} else {
			return -1;
		}
	}

	/// <summary>
	/// アルトショット派生ボタン反映（有効化）
	/// </summary>
	public void enableSpAltShotFinish()
	{
		// Installs a one-shot callback that clears itself after firing. An existing callback is
		// left in place.
		if (null == SpecialActiveSkill.onFinishMove) {
			SpecialActiveSkill.onFinishMove = () => { executeSpAltShotFinish (); SpecialActiveSkill.onFinishMove = null; };
		}
	}

	/// <summary>
	/// アルトショット派生ボタン反映（無効化）
	/// </summary>
	public void disableSpAltShotFinish()
	{
		SpecialActiveSkill.onFinishMove = null;
	}

	/// <summary>
	/// アルトショット派生ボタンが有効？
	/// </summary>
	/// <returns></returns>
	public bool isEnableSpAltShotFinish()
	{
		// True while the one-shot callback from enableSpAltShotFinish is installed and has not yet
		// fired or been cleared.
		return null != SpecialActiveSkill.onFinishMove;
	}

	/// <summary>
	/// SPスキルを実行
	/// </summary>
	public bool executeSpUnitMain(string skillId)
	{
		// Looks up by sheet ID, so extra SP skills can run here, with the argument true. Unknown
		// IDs return false.
		ActiveSkill skill = null;
		if( activeSpSkillList_.TryGetValue( skillId, out skill ) ) {
			return skill.executeUnitMain(true);
		}

		return false;
	}

	/// <summary>
	/// スキルボタンに状態を反映する。
	/// </summary>
	public void applySkillButton()
	{
		// Button position i is cast to SkillType, so the UI list order must match the SkillType
		// values.
		BattleUICtrl battleUiCtrl = BattleUICtrl.Instance;

		if (null != battleUiCtrl) {
			
			List<UISkillButton> skillButtons = battleUiCtrl.getSkillButtonList();

			for (int i = 0; i < skillButtons.Count; ++i) {

				applySkillButton((UISkillButton.SkillType)i, skillButtons);
			}
		}
	}
	/// <summary>
	/// A slot without an active skill leaves its button untouched; one with a skill indexes the
	/// list by the slot value.
	/// </summary>
	private void applySkillButton(UISkillButton.SkillType skillType, List<UISkillButton> buttonList = null)
	{
		if (null ==  buttonList) {
			buttonList = BattleUI.BattleUICtrl.Instance.getSkillButtonList();
		}
		if (null == buttonList) {
			return;
		}
		int buttonIdx = (int)skillType;
		ActiveSkill atvSkill = null;
		if (activeSkillList_.TryGetValue(buttonIdx, out atvSkill)) {
			buttonList[buttonIdx].set(atvSkill);
		}
	}

	/// <summary>
	/// アクションスキルのクールタイムが減少しているか？
	/// </summary>
	/// <returns><c>true</c>, if freezing action skills was ised, <c>false</c> otherwise.</returns>
	public bool isFreezingActiveSkills()
	{
		// True as soon as any active skill reports IsFreezing; false when there are none.
		if (null == ActiveSkills) {
			return false;
		}

		bool ret = false;
		for (int cnt = 0; cnt < ActiveSkills.Count; ++cnt) {
			if (!ActiveSkills [cnt].IsFreezing) {
				continue;
			}
			ret = true;
			break;
		}

		return ret;
	}

	/// <summary>
	/// 一回のみの判定を行うスキルの判定
	/// </summary>
	public void activatePassiveskillOneTimeCheck()
	{
		// Checks every unit passive once at Battle timing; active-skill passives and buffs are not
		// included.
		for (int i = 0; i < passiveSkillList_.Count; ++i) {
			
			passiveSkillList_[i].checkActivate(PassiveSkill.CheckTiming.Battle, parentUnit_);
		}
	}

	/// <summary>
	/// パッシブスキルの状態を適応する。
	/// </summary>
	private bool updatePassiveSkills(List<PassiveSkill> skills)
	{
		// Every skill is updated even after a change is found, so no skill misses its frame.
		bool change = false;

		for (int i = 0; i < skills.Count; ++i) {

			skills[i].update(this.parentUnit_, PassiveSkill.CheckTiming.Always);
			if (skills[i].IsChangeState) {
				change = true;
			}
		}

		return change;
	}

	/// <summary>
	/// タイミング毎にスキル効果の調査・発動を行う。
	/// </summary>
	/// <param name="skills">Skills.</param>
	/// <param name="timing">Timing.</param>
	private bool checkPassiveSkills(List<PassiveSkill> skills, PassiveSkill.CheckTiming timing, SkillTrigger.UnusualCheckType unusualCheck = SkillTrigger.UnusualCheckType.None)
	{
		// An unusual-check value of 0 applies no filter; otherwise skills lacking that flag bit
		// are skipped.
		bool change = false;

		for (int cnt = 0; cnt < skills.Count; ++cnt) {

			if ((byte)unusualCheck != 0 && 0 == ((byte)skills[cnt].UnusualCheckFlag & (byte)unusualCheck)) {
				continue;
			}
			skills[cnt].checkActivateCondition(parentUnit_, timing);

			if (skills[cnt].IsChangeState) {

				change = true;
			}
		}

		return change;
	}

	/// <summary>
	/// Remove flags 1 and 3 veto the base skill; any other value keeps it.
	/// </summary>
	private bool canMarchAddPassive( byte removeFlag)
	{
		if( removeFlag == 1 || removeFlag == 3 )
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// SetBuffParametersUser
	/// Set buffed parameters.
	/// </summary>
	private void updateBuffParams()
	{

		// Re-acquires the shared buff parameters if they are missing, then advances endure-death
		// state.
		if (null == buffParams_) {
			buffParams_ = parentUnit_.getBattleParam().buffParams;
		}

		buffParams_.endureDeath.update();
	}

	/// <summary>
	/// スキル効果詳細の更新・適応状態を設定する。
	/// </summary>
	private void updateSkillDetail()
	{
		// Does nothing unless a change was flagged. The flag is cleared first, so a change raised
		// during the rebuild waits for the next call.
		bool update = false;

		if (this.updateSkillDetail_) {

			updateSkillDetail_ = false;
			update = true;
		}

		if (update) {

			resetActiveDetailListEx();
			fixActiveDetailList();

			// Buff parameters and every controller value derived from skills are reset before the
			// details are reapplied, so effects of skills that dropped out of the list are
			// cleared.
			this.buffParams_.reset();

			if (null != this.parentUnit_.MoveCtrl) {
				this.parentUnit_.MoveCtrl.setCorrectCancelRangeForSkill(0f);
			}
			if (null != this.parentUnit_.MainCtrl) {
				this.parentUnit_.MainCtrl.resetAddDamageAbsorb();
			}
			if (null != this.parentUnit_.ActionCtrl) {
				this.parentUnit_.ActionCtrl.getShotCtrl().resetShotRangeBuff();
			}

			resetActiveSkillDetailData();

			for (int cnt = 0; cnt < this.skillDetailList_.Count; ++cnt) {

				this.skillDetailList_[cnt].apply(this.parentUnit_);
			}

			// Post-processing and clamping run only after every detail has been applied.
			this.buffParams_.paramPostProcessing();

			clampActiveSkillDetailData();

			execWrapAddingHitpoint();
			updateSuperArmor();
			updateInvincible();
			updateShotCommandVariation();

			// Battle parameters are always marked dirty. The move, main, charge and lock
			// controllers are flagged only for non-enemy units.
			this.parentUnit_.getBattleParam().dirty = true;

			if (!IsOwnerEnemy) {

				if (null != this.parentUnit_.MoveCtrl) {

					this.parentUnit_.MoveCtrl.IsBuffParamDirty = true;
				}

				if (null != this.parentUnit_.MainCtrl) {

					this.parentUnit_.MainCtrl.IsBuffParamDirty = true;
				}

				if (null != this.parentUnit_.ChargeCtrl) {

					this.parentUnit_.ChargeCtrl.IsBuffParamDirty = true;
				}

				if (null != this.parentUnit_.LockCtrl) {

					this.parentUnit_.LockCtrl.IsBuffParamDirty = true;
				}
			}
		}
	}

	/// <summary>
	/// スキルボタンにアクションスキルの状態を反映する（使用可能化の判定）。
	/// </summary>
	private void refreshSkillButton()
	{		
		// Acts only for the current player and only when a refresh was requested, consuming the
		// request once.
		if (this.IsOwnerEnemy) {

			return;
		}

		if (!UnitManager.Instance.isCurrentPlayer(this.parentUnit_)) {

			return;
		}

		if (!this.IsRefreshSkillButton) {

			return;
		}

		this.IsRefreshSkillButton = false;

		if (null != this.ActiveSkills) {

			for (int i = 0; i < this.ActiveSkills.Count; ++i) {

				this.ActiveSkills[i].refreshActivateLimit();
			}
		}

		this.applySkillButton();
	}

	/// <summary>
	/// アクションスキルのクールタイムを更新する。
	/// </summary>
	private void refreshActiveCoolTime()
	{
		// Same gating as refreshSkillButton: a request is consumed once, for the current player
		// only.
		if (this.IsOwnerEnemy) {
			return;
		}
		
		if (!UnitManager.Instance.isCurrentPlayer(this.parentUnit_)) {
			return;
		}
		
		if (!this.IsRefreshSkillCoolTime) {
			return;
		}
		
		this.IsRefreshSkillCoolTime = false;
		
		if (null != this.ActiveSkills) {
			
			for (int i = 0; i < this.ActiveSkills.Count; ++i) {
				
				this.ActiveSkills[i].refreshCoolTimePoint();
			}
		}
	}

	/// <summary>
	/// スーパーアーマー状態をスキル適応状態に同期させる。
	/// </summary>
	private void updateSuperArmor() {
	
		if (null == this.parentUnit_.MainCtrl) {
			return;
		}
		
		// Super armor needs an enabled effector, the buff flag, no blinking parts in the cut
		// manager and no special-skill cut-in. MainCtrl is called only when the state flips.
		bool isSuperArmor = this.visualEffector_.IsEnableUpdate && 
			this.buffParams_.isSuperArmor &&
			false == Battle.Instance.CutMan.IsBlinkParts &&
			!IsExecSpSkill;

		if (this.superArmor_ && !isSuperArmor) {

			this.superArmor_ = false;
			this.parentUnit_.MainCtrl.enableSuperArmor(false);
		}

		if (!this.superArmor_) {

			if (isSuperArmor) {

				this.superArmor_ = true;
				this.parentUnit_.MainCtrl.enableSuperArmor(true);
			} 
		}
	}

	/// <summary>
	/// 無敵状態をスキル適応状態に同期させる。
	/// </summary>
	private void updateInvincible()
	{	
		if (null == this.parentUnit_.MainCtrl) {
			return;
		}

		// Bit 0 of isInvincible enables invincibility and bit 1 selects the display. For example,
		// 1 gives enabled with true as the second argument, 3 gives enabled with false, and 2
		// gives disabled. MainCtrl is told only when the result changes.
		bool isInvincible = this.visualEffector_.IsEnableUpdate && !IsExecSpSkill && 0 != ((byte)1 & this.buffParams_.isInvincible);
		if (this.IsInvincible_ != isInvincible)// 表示用フラグが変更されたら真偽値を変更
		{
			this.IsInvincible_ = isInvincible;
			// 行動中かどうかによって見え方が変わる
			this.parentUnit_.MainCtrl.setEnableInvincibleCount( this.IsInvincible_, 0 == ((byte)2 & this.buffParams_.isInvincible ) );
		}
	}

	/// <summary>
	/// ライフルやロケットの攻撃バリエーションが変わったら
	/// </summary>
	private void updateShotCommandVariation()
	{
		SkillBuffParams buffs = this.buffParams_;

		ShotCtrl shotCtrl = this.parentUnit_.ActionCtrl?.getShotCtrl();
		if (null == shotCtrl) {
			return;
		}

		// Categories 1 to 4 map to flag bits 0 to 3, since subtraction binds tighter than the
		// shift. For example, flag 0b0101 checks categories 1 and 3 only.
		for (int cat = 1, n = 4; cat <= n; ++cat) {
			if (0 == ((1 << cat - 1) & buffs.shotCommandVariationFlg)) {
				continue;
			}

			CommandCategory category = (CommandCategory)cat;

			int currComVar = this.parentUnit_.ActionCtrl.getShotCtrl().getCommandVariation(category);
			int newValue = (int)buffs.getShotCommand(category);

			if (currComVar !=newValue) {
				shotCtrl.setCommandVariation (this.parentUnit_, category, newValue);

				// When a category returns to variation 0, its bit is cleared from the flag so it
				// is no longer checked.
				if (0 == newValue) {
					//消したらフラグから削除
					buffs.shotCommandVariationFlg &= (byte)~(1 << cat - 1 & buffs.shotCommandVariationFlg);
				}
			}
		}
	}

	/// <summary>
	/// ヒットポイント加算処理
	/// </summary>
	private void execWrapAddingHitpoint()
	{
		// Positive values heal. Negative values damage but never take HP below 1: HP 10 with -15
		// deals 9, and HP below 2 deals nothing and shows no number.
		int wrapHp = buffParams_.wrapAddingHitPoint;
		if (0 == wrapHp) {
			return;
		}

		bool success = true;
		UIDamageCtrl.Type hpType = UIDamageCtrl.Type.Recover;
		if (0 < wrapHp) {//回復
			parentUnit_.recoverHitPoint(wrapHp);
			parentUnit_.refreshHitPointBar();
		} else {//ダメージ
			float code = parentUnit_.getHitPoint();
			// HPがゼロになる場合は殺さない
			if (2f <= code) {
				wrapHp = Mathf.Abs(wrapHp);
				if (code <= wrapHp) {
					wrapHp = Mathf.FloorToInt(code - 1f);
				}
				success = parentUnit_.basicAddDamage(wrapHp);

				hpType = UIDamageCtrl.Type.Player;
			} else {
				success = false;
			}
		}

		// Numbers are shown only for the current player and only when the heal or damage went
		// through.
		if (success == true &&
			UnitManager.Instance.isCurrentPlayer(parentUnit_)) {
			// 数値の呼び出し
			parentUnit_.emitDamageValue(wrapHp, parentUnit_, hpType, BattleUI.Resist.Type.Normal);
		}
	}

	/// <summary>
	/// アクションスキルバフデータのリセット
	/// </summary>
	private void resetActiveSkillDetailData()
	{
		// Clears each active skill's detail buff data before the details are reapplied in
		// updateSkillDetail.
		if (null == ActiveSkills || 0 == ActiveSkills.Count) {
			return;
		}
		for (int cnt = 0; cnt < ActiveSkills.Count; ++cnt) {
			ActiveSkills [cnt].DetailBuffData.reset();
		}
	}

	/// <summary>
	/// アクションスキルバフデータの範囲数値内におさめる
	/// </summary>
	private void clampActiveSkillDetailData()
	{
		// Runs after application so each active skill's detail buff data ends inside its allowed
		// range.
		if (null == ActiveSkills || 0 == ActiveSkills.Count) {
			return;
		}
		for (int cnt = 0; cnt < ActiveSkills.Count; ++cnt) {
			ActiveSkills [cnt].DetailBuffData.clampRangeValue ();
		}
	}


	/// <summary>
	/// True only when the slot has a skill and that skill reports it can activate.
	/// </summary>
	public bool isSkillReady(UISkillButton.SkillType skillType)
	{
		var actSkill = getActiveSkill (skillType);
		return null != actSkill && actSkill.checkEnableActivate ();		
	}

	/// <summary>
	/// アクションスキルを返す
	/// </summary>
	/// <param name="skillType">Skill type.</param>
	public ActiveSkill getActiveSkill(UISkillButton.SkillType skillType)
	{
		// Resolves lazily and caches the result in the slot property. A cached skill is not
		// re-read even if the dictionary changes, and a missing skill is retried on the next call.
		ActiveSkill actSkill = null;
		
		switch (skillType) {
		case UISkillButton.SkillType.Special:
			actSkill = this.SpecialActiveSkill;
			break;
		case UISkillButton.SkillType.First:
			actSkill = this.ArmActiveSkill;
			break;
		case UISkillButton.SkillType.Second:
			actSkill = this.LegActiveSkill;
			break;
		}

		if (null == actSkill) {

			this.activeSkillList_.TryGetValue((int)skillType, out actSkill);

			switch (skillType) {
			case UISkillButton.SkillType.Special:
				this.SpecialActiveSkill = actSkill;
				break;
			case UISkillButton.SkillType.First:
				this.ArmActiveSkill = actSkill;
				break;
			case UISkillButton.SkillType.Second:
				this.LegActiveSkill = actSkill;
				break;
			}
		}

		return actSkill;
	}

	/// <summary>
	/// Out-of-range slots return 0.
	/// </summary>
	public int getActiveSkillAttribute(UISkillButton.SkillType skillType)
	{
		int index = (int)skillType;
		if (0 > index || activeSkillAttribute_.Count <= index) {
			return 0;
		}

		return activeSkillAttribute_[index];
	}

	/// <summary>
	/// 強制発動リクエスト
	/// </summary>
	public bool isExclusiveActiveSkill()
	{
		// True when any active skill is both executing and exclusive.
		bool isExclusive = false;
		for (int cnt = 0; cnt < activeSkillValueList_.Count; ++cnt) {
			if ( ! (activeSkillValueList_[cnt].IsExecuteState 
				&&  activeSkillValueList_[cnt].IsExclusive) ) {
				continue;
			}
			
			isExclusive = true;
			break;
		}

		return isExclusive;
	}

	/// <summary>
	/// 強制発動解除
	/// </summary>
	public void isExclusiveFinishBreck(ActiveSkill activeSkill)
	{
		// Runs on this component, so the watch coroutine stops if the component is disabled or
		// destroyed.
		StartCoroutine( isExclusiveFinishBreckCoroutine(activeSkill) );
	}

	/// <summary>
	/// 強制発動解除コルーチン
	/// </summary>
	public IEnumerator isExclusiveFinishBreckCoroutine(ActiveSkill activeSkill)
	{
		// Each frame while the given skill executes, any other skill requesting execution breaks
		// it. The loop ends only once its IsExecuteState turns false.
		while (activeSkill.IsExecuteState) {
			for (int i = 0, n = activeSkillValueList_.Count; i < n; i++) {
				ActiveSkill skl = activeSkillValueList_ [i];
				if (skl == activeSkill) continue;
				if ( skl.IsExecuteRequest ) {
					activeSkill.breakEffect ();
				}
			}
			yield return null;
		}
	}

	#endregion


	#region Detail

	/// <summary>
	/// Registration order is unit passives, then buffs after inactive ones are pruned, then active
	/// skills. The list and dictionary are cleared first so the rebuild starts empty.
	/// </summary>
	private void resetActiveDetailListEx()
	{
		skillDetailList_.Clear ();
		skillDetailDictionary_.Clear ();

		for (int index = 0; index < this.passiveSkillList_.Count; ++index)
		{
			this.passiveSkillList_[index].registardActiveDitaileEx(this.skillDetailDictionary_, this.skillDetailList_);
		}
		
		// Pruning happens here, so inactive buffs leave unitBuffList_ only during a detail
		// rebuild.
		invalidBuffRemove();
		for (int index = 0; index < this.unitBuffList_.Count; ++index )
		{
			this.unitBuffList_[index].registardActiveDitaileEx(this.skillDetailDictionary_,this.skillDetailList_);
		}
		
		if (null != this.activeSkillValueList_)
		{
			for (int index = 0; index < this.activeSkillValueList_.Count; ++index)
			{
				this.activeSkillValueList_[index].registardActiveDitaileEx(skillDetailDictionary_,skillDetailList_);
			}
		}
	}

	private void fixActiveDetailList()
	{
		skillDetailList_.AddRange (skillDetailDictionary_.Values);
	}

	/// <summary>
	/// 効果無効のスキルを除去・後で消す処理
	/// </summary>
	private void invalidBuffRemove()
	{
		if (null == unitBuffList_ || 0 == unitBuffList_.Count) {
			return;
		}

		// Despite its name, this list keeps the active buffs. Assigning it replaces the field, so
		// a list obtained earlier from BuffSkills no longer sees later changes.
		List<PassiveSkill> removeList = new List<PassiveSkill> ();
		for (int cnt = 0; cnt < unitBuffList_.Count; ++cnt) {
			if (!unitBuffList_[cnt].IsActive) {
				continue;
			}
			removeList.Add (unitBuffList_[cnt]);
		}
		unitBuffList_ = removeList;
	}

	/// <summary>
	/// 詳細アイコンを有効無効にする。update中は外部からは操作しない。
	/// </summary>
	private void setEnableActiveDetailIcon(bool isEnable)
	{
		// Does nothing when no details are active or for enemy units.
		if (null == skillDetailList_ || 0 == skillDetailList_.Count) {

			return;
		}

		if (IsOwnerEnemy) {

			return;
		}

		var statusCtrl = BattleUICtrl.Instance.StatusCtrl;

		setEnableIconPassiveSkillList(isEnable, this.passiveSkillList_, statusCtrl);
		setEnableIconPassiveSkillList(isEnable, this.BuffSkills, statusCtrl);

		if (null != activeSkillValueList_) {

			foreach (ActiveSkill skl in activeSkillValueList_) {

				setEnableIconPassiveSkillList(isEnable, skl.PassiveSkills, statusCtrl);
			}
		}
	}
	
	private void setEnableIconPassiveSkillList(bool isEnable,List<PassiveSkill> psvList, 
                                               UIStatusIconCtrl iconCtrl)
	{
		if (null == psvList || 0 == psvList.Count) {
			return;
		}
		
		// Only active, icon-visible passives with details are touched, and one-time details are
		// skipped.
		foreach (PassiveSkill psv in psvList) {
			if (!psv.IsActive||!psv.IsValidIconVisible) {
				continue;
			}
			if (null == psv.DetailList) {
				continue;
			}
			foreach (SkillDetail skd in psv.DetailList) {
                if (skd.IsOneTimeExecute) {
	                continue;
                }
				skd.setHudIcon (iconCtrl, isEnable);
				if (isEnable) {
					skd.setParentPassiveIconFlag();
				}
			}
		}
	}

	/// <summary>
	/// 対象が、適応されているか？
	/// </summary>
	/// <returns><c>true</c>, if activate detail was ised, <c>false</c> otherwise.</returns>
	/// <param name="sd">Sd.</param>
	public bool isActivateDetail(SkillDetail sd)
	{
		// True only for a non-null detail that has executed and is in the current active list.
		if (null == sd) {
			return false;
		}
		if (!sd.IsExecuted) {
			return false;
		}
		if (null == this.skillDetailList_ || 0 == this.skillDetailList_.Count) {
			return false;
		}

		return this.skillDetailList_.Contains (sd);
	}

	#endregion
	#region Communication

	/// <summary>
	/// 他プレイヤーに送信するスキルパケット情報を送信バッファに追加する。
	/// </summary>
	public void sendPassiveSkill(ref SkillCommandPacket sendPacket)
	{
		// The packet is forwarded as given and not modified; nothing happens without a
		// synchronizer.
		var syncrhonizer = Synchronizer2.Instance;
		
		if (null == syncrhonizer) {
			return;
		}

		syncrhonizer.requestSkillCommand(sendPacket);
	}

	/// <summary>
	/// アクションスキルのアクティベーションから、エフェクトとSoundとサポータ起算ボタン表示を行うかどうのリクエストを受ける。
	/// </summary>
	/// <param name="skl">Skl.</param>
	/// <param name="isBegin">If set to <c>true</c> is begin.</param>
	/// <param name="isAbort">If set to <c>true</c> is abort.</param>
	public void activeSkillTriggerCallback(ActiveSkill skl, bool isBegin, bool isAbort)
	{
		// Only special skills are handled. Combo toggles avatar combo parts; AltShot resets charge
		// and starts or finishes the alt shot. Any other SP type calls finish only on a normal,
		// non-aborted end.
		if (skl.IsSpecialSkill) {
			if (skl.SpSkillType == UnitSpSkillCtrl.SpType.Combo) {
				if( null != parentUnit_.AvatarCtrl )
				{
					this.parentUnit_.AvatarCtrl.setActiveSpComboParts (isBegin);	
					if (isBegin) {
						this.parentUnit_.AvatarCtrl.resetEquipScale();
					} else {
						this.parentUnit_.AvatarCtrl.requestFinishSpComboAnim (isAbort);
					}
				}
			} else if (skl.SpSkillType == UnitSpSkillCtrl.SpType.AltShot) {
				this.parentUnit_.ChargeCtrl.requestChargeReset ();
				if (isBegin) {
					this.parentUnit_.AvatarCtrl.resetEquipScale ();
					this.parentUnit_.ActionCtrl.requestSpAltShot ();
				} else {
					this.parentUnit_.AvatarCtrl.setActiveSpComboParts (false);
					disableSpAltShotFinish ();
					if (!isAbort) {
						// The finish-mode animation plays only on a normal end and uses the
						// release times read from the extension params.
						this.parentUnit_.AvatarCtrl.requestFinishSpModeAnim ("y99", ReleaseSpModeFreezeTime, ReleaseSpModeInvincibleTime);
					}

                    this.parentUnit_.ActionCtrl.finishSpAltShot();

					spSkillCtrl_.requestSpStopMusicForce();
				}
			}
			else {
				if (!isBegin && !isAbort) {
					spSkillCtrl_.finish(skl.SheetId);
				}
			}
		}
	}

	public bool IsSpSoftAbort { get; set; }

	public bool IsShortSpSkill { get; set; }
	public bool IsSpComboSkill { get; set; }
	#endregion

	#region Utility Function

	/// <summary>
	/// Computed once when the type initializes, using the same CRC32 call as getColorParams, and
	/// serves as the fallback row.
	/// </summary>
	private static readonly uint DEFAULT_COLOR_ID = PMath.CRC32.compute ("pco_unitskill_default", UInt32.MaxValue);
	public static Power_Color_ParameterTableAccessor.Line getColorParams (int type)
	{
		Power_Color_ParameterTableAccessor accessor = Singleton<Power_Color_ParameterTableAccessor>.Instance;
		// Type 7 becomes the key pco_unitskill_0007; a key the table does not hold falls back to
		// the default row.
		var attrName = "pco_unitskill_" + string.Format ("{0:D4}", type);
		uint key = PMath.CRC32.compute (attrName, UInt32.MaxValue);
		if (accessor.isValid (key)) {
			return accessor.get (key);
		}
		return accessor.get (DEFAULT_COLOR_ID);
	}

	public enum ColorType
	{
		Gold,
		Blue,
		Red,
		Green,
		White
	}

	/// <summary>
	/// Maps each ColorType to a palette color; any other value falls back to white.
	/// </summary>
	public static UnityEngine.Color getFlashColor (ColorType type)
	{
		switch (type) {
			case ColorType.Gold: return BattleUtil.ColorPallet.superArmorColor_g;
			case ColorType.Blue: return BattleUtil.ColorPallet.invincibleColor_g;
			case ColorType.Red: return BattleUtil.ColorPallet.shinePinkColor_g;
			case ColorType.Green: return BattleUtil.ColorPallet.shineGreenColor_g;
			case ColorType.White: return BattleUtil.ColorPallet.shineWhiteColor_g;
		}
		return BattleUtil.ColorPallet.shineWhiteColor_g;
	}

	/// <summary>
	/// Same as spModelFlashOnGold.
	/// </summary>
	public void spModelFlashOn()
	{
		spModelFlashOn (getFlashColor (ColorType.Gold));
	}
	public void spModelFlashOnGold()
	{
		spModelFlashOn (getFlashColor (ColorType.Gold));
	}
	public void spModelFlashOnBlue()
	{
		spModelFlashOn (getFlashColor (ColorType.Blue));
	}
	public void spModelFlashOnRed()
	{
		spModelFlashOn (getFlashColor (ColorType.Red));
	}
	public void spModelFlashOnGreen()
	{
		spModelFlashOn (getFlashColor (ColorType.Green));
	}
	public void spModelFlashOnWhite()
	{
		spModelFlashOn (getFlashColor (ColorType.White));
	}
	/// <summary>
	/// Current player only. The previous shine is stopped through its handle, the handle is reset
	/// for reuse, and the old subscription is dropped before the new one is stored. AddTo also ties
	/// the new subscription to this GameObject.
	/// </summary>
	public void spModelFlashOn(UnityEngine.Color color)
	{
		if (UnitManager.Instance.isCurrentPlayer (parentUnit_)) {
			spModelShiningStopHandle_.Dispose();
			spModelShiningStopHandle_.reset();
			spModelShiningCtrlDisposable_.Disposable = null;
			spModelShiningCtrlDisposable_.Disposable = parentUnit_.AvatarCtrl.playShiningSpModel( color, new CancellationToken( spModelShiningStopHandle_ ) ).Subscribe().AddTo ( gameObject );
		}
	}

	/// <summary>
	/// Disposing the stop handle cancels the running shine through the token passed in
	/// spModelFlashOn.
	/// </summary>
	public void spModelFlashOff()
	{
		if (UnitManager.Instance.isCurrentPlayer (parentUnit_)) {
			spModelShiningStopHandle_?.Dispose();
		}
	}

	/// <summary>
	/// Mirrors spModelFlashOn for the body shine, with its own stop handle and serial disposable.
	/// </summary>
	public void bodyModelFlashOn(UnityEngine.Color color)
	{
		if ( UnitManager.Instance.isCurrentPlayer ( parentUnit_) ) {
			bodyModelShiningStopHandle_.Dispose();
			bodyModelShiningStopHandle_.reset();
			bodyModelShiningCtrlDisposable_.Disposable = null;
			bodyModelShiningCtrlDisposable_.Disposable = parentUnit_.AvatarCtrl.playShining( color, new CancellationToken( bodyModelShiningStopHandle_ ) ).Subscribe().AddTo ( gameObject );
		}
	}
	public void bodyModelFlashOnGold()
	{
		bodyModelFlashOn (getFlashColor (ColorType.Gold));
	}
	public void bodyModelFlashOnBlue()
	{
		bodyModelFlashOn (getFlashColor (ColorType.Blue));
	}
	public void bodyModelFlashOnRed()
	{
		bodyModelFlashOn (getFlashColor (ColorType.Red));
	}
	public void bodyModelFlashOnGreen()
	{
		bodyModelFlashOn (getFlashColor (ColorType.Green));
	}
	public void bodyModelFlashOnWhite()
	{
		bodyModelFlashOn (getFlashColor (ColorType.White));
	}

	/// <summary>
	/// Disposing the body stop handle cancels the running body shine through the token passed in
	/// bodyModelFlashOn.
	/// </summary>
	public void bodyModelFlashOff()
	{
		if (UnitManager.Instance.isCurrentPlayer (parentUnit_)) {
			bodyModelShiningStopHandle_?.Dispose();
		}
	}

	/// <summary>
	/// Does nothing when the parent has no MainCtrl.
	/// </summary>
	public void transAmEffectOn (Color color)
	{
		parentUnit_.MainCtrl?.setEnableAvatarSpTransAmEffect (true, color);
	}

	public void transAmEffectOnGold()
	{
		transAmEffectOn (getFlashColor (ColorType.Gold));
	}
	public void transAmEffectOnBlue()
	{
		transAmEffectOn (getFlashColor (ColorType.Blue));
	}
	public void transAmEffectOnRed()
	{
		transAmEffectOn (getFlashColor (ColorType.Red));
	}
	public void transAmEffectOnGreen()
	{
		transAmEffectOn (getFlashColor (ColorType.Green));
	}
	public void transAmEffectOnWhite()
	{
		transAmEffectOn (getFlashColor (ColorType.White));
	}

	/// <summary>
	/// Interval and keep are pushed before the effect is enabled. Without an extension row they
	/// remain 0.3, 0.25 and white.
	/// </summary>
	public void transAmEffectOnParam()
	{
		parentUnit_.MainCtrl?.setTransAmInterval (SpTransAmInterval);
		parentUnit_.MainCtrl?.setTransAmKeep (SpTransAmKeep);
		parentUnit_.MainCtrl?.setEnableAvatarSpTransAmEffect (true, SpTransAmColor);
	}

	/// <summary>
	/// Turns the trans-am effect off; does nothing when the parent has no MainCtrl.
	/// </summary>
	public void transAmEffectOff()
	{
		parentUnit_.MainCtrl?.setEnableAvatarSpTransAmEffect (false);
	}
	#endregion

	#region UnitSpSkill

	/// <summary>
	/// SPスキル
	/// </summary>
	/// <returns></returns>
	public UnitSpSkillCtrl getSpSkillCtrl()
	{
		return spSkillCtrl_;
	}
	/// <summary>
	/// SPスキル管理用情報を更新する。自身のupdateから呼び出す。
	/// </summary>
	private void updateSpSkill()
	{
		// Reached only through update after the EnableUpdate gate.
		spSkillCtrl_.update();
	}

	/// <summary>
	/// スペシャルスキルを設定する。
	/// 設定時にスキル内容が変わります。
	/// </summary>
	/// <param name="id">スキルの参照用シートID</param>
	/// <param name="spType">スキルタイプ</param>
	/// <returns>エラーの場合は0以上をリターンします</returns>
	public int setupSpSkill(UnitBase parent, string id, UnitSpSkillCtrl.SpType spType)
	{
		// Passes the SP controller's setup result straight back to the caller.
		return spSkillCtrl_.setup (parent, id, spType);
	}

	/// <summary>
	/// Spスキルを発動する
	/// </summary>
	/// <param name="id"></param>
	public void activeSpSkill(string id)
	{
		spSkillCtrl_.activate (id);
	}

	/// <summary>
	/// Spスキルを強制終了する。
	/// </summary>
	public void abortSpSkill(bool force = true)
	{
		// Forced by default; breakEffect calls this with false.
		spSkillCtrl_.abort (force);
	}

	#endregion

}
