using System;
using System.Collections.Generic;
using PMath;
using UnityEngine;

/// <summary>
/// Runs one character's attacks. Normal, Ex and SpCombo live in attackBaseList_ keyed by
/// (int)AttackType; Sp attacks for several skills live in spAttackCtrl_, keyed by registered skill
/// index.
/// </summary>
public sealed class AttackCtrl
{
	// <summary>
	// 攻撃データリスト
	// </summary>
	private Dictionary<int, AttackBase> attackBaseList_ = new Dictionary<int, AttackBase>();

	// <summary>
	// 高位攻撃制御
	// </summary>
	private SpAttackCtrl spAttackCtrl_ = new SpAttackCtrl();

	// <summary>
	// 自分
	// </summary>
	private UnitBase parentUnit_ = null;

	// <summary>
	// 毎フレーム実行するアクション
	// </summary>
	private Action stepActionFunc_;

	// <summary>
	// 現在の攻撃
	// </summary>
	private AttackDefine.AttackType currentAttackType_ = AttackDefine.AttackType.Normal;

	// <summary>
	// 現在のSP攻撃
	// </summary>
	private int currentSpAttackId_ = 0;

	// <summary>
	// 演出用疑似乱数
	// </summary>
	private Xorshift xorshift_ = new Xorshift();

	/// <summary>
	/// 攻撃データリスト
	/// </summary>
	public Dictionary<int, AttackBase> getAttackBaseList()
	{
		return attackBaseList_;
	}

	/// <summary>
	/// SP攻撃のリスト
	/// </summary>
	/// <returns>SP攻撃データリスト</returns>
	public Dictionary<int, AttackBase> getSpAttackBaseList()
	{
		return spAttackCtrl_.getAttackBaseList();
	}

	/// <summary>
	/// 攻撃データ取得
	/// </summary>
	/// <param name="attackType">取得する攻撃の種類</param>
	/// <returns>攻撃データ</returns>
	public AttackBase getAttackBase(AttackDefine.AttackType attackType)
	{
		// Sp returns the entry for currentSpAttackId_ from spAttackCtrl_; without one, the attack
		// added by the two-argument setupSp in attackBaseList_.
		AttackBase attackBase = null;
		// 高位攻撃以外
		if (attackType != AttackDefine.AttackType.Sp) {
			attackBaseList_.TryGetValue((int)attackType, out attackBase);
		} else {
			// 高位攻撃は特別枠
			attackBase = spAttackCtrl_.getAttackBase (currentSpAttackId_);
			if (attackBase == null) {
				attackBaseList_.TryGetValue((int)attackType, out attackBase);
			}
		}
		return attackBase;
	}

	/// <summary>
	/// 攻撃リセット
	/// </summary>
	public void reset()
	{
		// During an Sp soft abort, the current type and the Sp attack are left untouched, so the
		// Sp attack keeps running.
		if (parentUnit_.SkillCtrl.IsSpSoftAbort) {
			return;
		}


		// Only the Sp attack is reset here. The other types just lose their place as current.
		if (currentAttackType_ == AttackDefine.AttackType.Sp) {
			var spAttackBase = getAttackBase (AttackDefine.AttackType.Sp);
			if (spAttackBase != null) {
				spAttackBase.reset (false);
			}
		}
		currentAttackType_ = AttackDefine.AttackType.Normal;
	}

	/// <summary>
	/// 現在の攻撃の種類
	/// </summary>
	public AttackDefine.AttackType getCurrentAttackType()
	{
		return currentAttackType_;
	}

	/// <summary>
	/// 現在の攻撃データ
	/// </summary>
	public AttackBase getCurrentAttackBase()
	{
		return getAttackBase(currentAttackType_);
	}

	/// <summary>
	/// 毎フレーム実行する関数を追加
	/// </summary>
	public void addStepFunc(Action func)
	{
		stepActionFunc_ += func;
	}

	/// <summary>
	/// 毎フレーム実行する関数を削除
	/// </summary>
	public void removeStepFunc(Action func)
	{
		stepActionFunc_ -= func;
	}

	/// <summary>
	/// 毎フレームの処理を実行
	/// </summary>
	public void stepAction()
	{
		if (stepActionFunc_ != null) {
			stepActionFunc_ ();
		}
	}

	/// <summary>
	/// 攻撃キャンセル
	/// リセットはしないので拒否や受信などは有効なまま
	/// </summary>
	/// <param name="isStepCancel">ステップでのキャンセルか</param>
	public void attackCancel(bool isStepCancel)
	{
		// Only attackBaseList_ is scanned. Sp attacks held by spAttackCtrl_ are not cancelled
		// here.
		foreach (var item in attackBaseList_) {
			var item2 = item.Value;
			if (item2.isAttack()||item2.isRequest()) {
				item2.reset(isStepCancel);
				if (null != ParentAvatarCtrl) {
					// Animation speed goes back to 1.0 for each attack that was attacking or
					// requested, since a cancelled attack may have changed it.
					ParentAvatarCtrl.requestAnimSpeed(1.0f);
				}
			}
		}
	}

	/// <summary>
	/// 攻撃中のステップキャンセルが可能か。
	/// 最後の攻撃はキャンセルできないため個別で見る。
	/// </summary>
	public bool isEnableStepCancel()
	{
		// The current attack's final-command request is the only condition that blocks a step
		// cancel.
		var currentAttack = getCurrentAttackBase ();

		// 最後の攻撃はキャンセル不可
		if(currentAttack != null && currentAttack.IsRequestFinishAttackCommond){
			return false;
		}

		return true;
	}

	/// <summary>
	/// アクティブスキル発動可能状態か判定
	/// </summary>
	/// <returns>アクティブスキル発動可能状態か判定</returns>
	public bool isEnabelActiveSkill()
	{
		var attackBase = getCurrentAttackBase();

		// 最終攻撃フラグを参照する
		if ( attackBase != null && true == attackBase.IsRequestFinishAttackCommond ) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// 毎フレーム更新
	/// </summary>
	public void update()
	{
		// The type changes only after the current attack reaches End, so a running attack is never
		// swapped mid-motion.
		var current = getCurrentAttackBase();
		if (current != null) {
			current.Update();
			if (current.state == AttackBase.State.None) {
				if (this.ParentSkillCtrl != null) {
					switch (currentAttackType_) {
					// Priority from Normal is Sp, then SpCombo, then Ex. With no skill running,
					// the type stays Normal.
					case AttackDefine.AttackType.Normal:
						if (this.isExecSp()) {
							currentAttackType_ = AttackDefine.AttackType.Sp;
						} else if (this.isExecSpCombo()){
							currentAttackType_ = AttackDefine.AttackType.SpCombo;
						}else if(this.isExecEx()){
							currentAttackType_ = AttackDefine.AttackType.Ex;
						}
						break;
					// Ex stays current while the Ex skill runs; otherwise it falls back to Normal
					// unless Sp or SpCombo takes over first.
					case AttackDefine.AttackType.Ex:
						if (this.isExecSp()) {
							currentAttackType_ = AttackDefine.AttackType.Sp;
						} else if (this.isExecSpCombo()){
							currentAttackType_ = AttackDefine.AttackType.SpCombo;
						}else if(!this.isExecEx()){
							currentAttackType_ = AttackDefine.AttackType.Normal;
						}
						break;
					// Sp stays current while the short Sp skill runs. After that it falls to
					// SpCombo, Ex or Normal, in that order.
					case AttackDefine.AttackType.Sp:
						if (!this.isExecSp()) {
							if (this.isExecSpCombo()){
								currentAttackType_ = AttackDefine.AttackType.SpCombo;
							} else if(this.isExecEx()){
								currentAttackType_ = AttackDefine.AttackType.Ex;
							}else{
								currentAttackType_ = AttackDefine.AttackType.Normal;
							}
						}
						break;
					// SpCombo never goes to Sp directly; when it ends it falls to Ex or Normal.
					case AttackDefine.AttackType.SpCombo:
						if (!this.isExecSpCombo()) {
							if(this.isExecEx()){
								currentAttackType_ = AttackDefine.AttackType.Ex;
							}else{
								currentAttackType_ = AttackDefine.AttackType.Normal;
							}
						}
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// HyperModeのため、現在実行中のスキルの状態を返却する
	/// </summary>
	private bool isExecEx()
	{
		if ( null != this.ParentSkillCtrl && this.ParentSkillCtrl.exArmAttack) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// HyperModeのため、現在実行中のスキルの状態を返却する
	/// </summary>
	public bool isExecSp()
	{
		// A running Sp skill counts only when it is also a short Sp skill.
		if ( null != this.ParentSkillCtrl && this.ParentSkillCtrl.IsExecSpSkill && this.ParentSkillCtrl.IsShortSpSkill) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// スペシャルコンボスキルが発動中か判定する
	/// </summary>
	public bool isExecSpCombo()
	{
		// SpCombo counts only while the special active skill is in its execute state, not merely
		// when an SpCombo skill is set.
		if ( null != this.ParentSkillCtrl &&
		     this.ParentSkillCtrl.IsSpComboSkill &&
		     this.ParentSkillCtrl.SpecialActiveSkill.IsExecuteState )
		{
			return true;
		}
		return false;
	}


	/// <summary>
	/// 回避できる瞬間かチェック
	/// </summary>
	public bool checkJustStep()
	{
		var attackBase = getCurrentAttackBase();
		return attackBase != null && attackBase.checkJustStep();
	}

	/// <summary>
	/// 攻撃の要求
	/// </summary>
	public bool request(Vector3 dir, bool isCancelAttack)
	{
		// Knockback is cleared on request only while this debug flag is set.
		if(UnitBase.debugResetKnockBackFromAction_g){
			// 攻撃要求した時点でノックバック終了
			parentUnit_.resetKnockBackParams ();
		}

		var attackBase = getCurrentAttackBase();
		// With no current attack, the request fails rather than throwing.
		return attackBase != null && attackBase.request(dir, isCancelAttack);
	}

	/// <summary>
	/// SP攻撃の要求
	/// リセットされるまで入力を受け付けない
	/// </summary>
	/// <param name="dir">攻撃方向</param>
	/// <returns>成功</returns>
	public bool requestSp(Vector3 dir)
	{
		// This goes through getAttackBase, so it uses whichever Sp attack currentSpAttackId_
		// already selects, or else the one the two-argument setupSp added.
		var attackBase = getAttackBase(AttackDefine.AttackType.Sp);
		return attackBase != null && attackBase.request(dir, false);
	}

	/// <summary>
	/// SP攻撃の要求
	/// </summary>
	/// <param name="skillId">取得可能なSPスキルID</param>
	/// <returns>成功</returns>
	public bool requestSp(string skillId)
	{
		var skillCtrl = parentUnit_.SkillCtrl.getSpSkillCtrl();
		if (skillCtrl != null) {
			var attackBase = spAttackCtrl_.getAttackBase (skillId);
			if (attackBase != null) {
				// The current Sp id is switched before the request, so it stays switched even if
				// the request returns false.
				currentSpAttackId_ = skillCtrl.getRegistId (skillId);
				return attackBase.request (Vector3.zero, false);
			}
		}
		return false;
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	/// <param name="parentUnit">親</param>
	public void setup(UnitBase parentUnit)
	{
		parentUnit_ = parentUnit;
	}

	/// <summary>
	/// 標準攻撃作成
	/// </summary>
	/// <param name="attackId">攻撃ID</param>
	/// <param name="comboId">コンボID</param>
	/// <param name="categoryId">カテゴリID</param>
	public void setupNormal(string attackId, string comboId, int categoryId)
	{
		var attackBase = new AttackStandard ();
		if (attackBase != null) {
			// categoryId is not passed on. The event callback is set to do nothing.
			attackBase.setup (AttackDefine.AttackType.Normal, parentUnit_, attackId, comboId);
			attackBase.setAttackEventCallback (
				(commandId, timing, count) => {}
			);
			// Dictionary.Add throws if Normal was already set up; setupEx and setupSpCombo behave
			// the same for their types.
			attackBaseList_.Add ((int)AttackDefine.AttackType.Normal, attackBase);
		}
	}

	/// <summary>
	/// EX攻撃IDセットアップ
	/// </summary>
	public void setupEx(string attackId, string comboId)
	{
		var attackBase = new AttackStandard ();
		if (attackBase != null) {
			attackBase.setup (AttackDefine.AttackType.Ex, parentUnit_, attackId, comboId);
			attackBaseList_.Add ((int)AttackDefine.AttackType.Ex, attackBase);
		}
	}


	/// <summary>
	/// 高位攻撃IDセットアップ
	/// </summary>
	public void setupSp(string attackId, string comboId)
	{
		var attackBase = new AttackSp ();
		if (attackBase != null) {
			attackBase.setup (AttackDefine.AttackType.Sp, parentUnit_, attackId, comboId);
			// Only the first Sp attack set up this way is kept; later calls build one and drop it.
			if (!attackBaseList_.ContainsKey((int)AttackDefine.AttackType.Sp)) {
				attackBaseList_.Add ((int)AttackDefine.AttackType.Sp, attackBase);
			}
		}
	}

	/// <summary>
	/// 複数スキル対応高位攻撃IDセットアップ
	/// </summary>
	public int setupSp(string skillId, string attackId, string comboId)
	{
		// Returns the registered skill index used as the key, or -1 when there is no Sp skill
		// control or the skill is not registered.
		return spAttackCtrl_.setupAttackBase (parentUnit_, skillId, attackId, comboId);
	}


	/// <summary>
	/// SPコンボ攻撃IDセットアップ
	/// </summary>
	public void setupSpCombo(string attackId, string comboId)
	{
		var attackBase = new AttackStandard ();
		if (attackBase != null) {
			attackBase.setup (AttackDefine.AttackType.SpCombo, parentUnit_, attackId, comboId);
			attackBaseList_.Add ((int)AttackDefine.AttackType.SpCombo, attackBase);
		}
	}

	/// <summary>
	/// 親ユニットのアバターコントロールを獲得
	/// </summary>
	private UnitAvatarCtrl ParentAvatarCtrl
	{
		get {
			if ( null != parentUnit_ ) {
				return parentUnit_.AvatarCtrl;
			}
			return null;
		}
	}

	/// <summary>
	/// 親ユニットのスキルコントロールを獲得
	/// </summary>
	private UnitSkillCtrl ParentSkillCtrl
	{
		get {
			if ( null != parentUnit_ ) {
				return parentUnit_.SkillCtrl;
			}
			return null;
		}
	}
	
	/// <summary>
	/// 演出用疑似乱数
	/// </summary>
	public Xorshift Xorshift {
		get { return this.xorshift_; }
	}



	// Sp攻撃制御
	private class SpAttackCtrl
	{
		// 実体リスト
		private Dictionary<int, AttackBase> attackBaseList_ = new Dictionary<int, AttackBase>();

		// コマンド取得用
		private UnitSpSkillCtrl spSkillCtrl_;

		/// <summary>
		/// 攻撃データリスト
		/// </summary>
		public Dictionary<int, AttackBase> getAttackBaseList()
		{
			return attackBaseList_;
		}

		/// <summary>
		/// 攻撃のセットアップ
		/// </summary>
		/// <param name="skillId">スキルID</param>
		/// <param name="attackId">攻撃ID</param>
		/// <param name="comboId">コンボID</param>
		public int setupAttackBase(UnitBase parent, string skillId, string attackId, string comboId)
		{
			// Replaced on every call, so lookups by skill id use the control from the last setup.
			spSkillCtrl_ = parent.SkillCtrl.getSpSkillCtrl();
			if (spSkillCtrl_ != null) {
				var index = spSkillCtrl_.getRegistId (skillId);
				// Negative indexes mean the skill is not registered and are rejected. A repeated
				// index makes Add throw.
				if (0 <= index) {
					var attackBase = new AttackSp ();
					if (attackBase != null) {
						attackBase.setup (AttackDefine.AttackType.Sp, parent, attackId, comboId);
						attackBaseList_.Add (index, attackBase);
						return index;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// スキルIDを指定して攻撃データを取得する
		/// </summary>
		/// <param name="skillId">スキルID</param>
		/// <returns>攻撃データ</returns>
		public AttackBase getAttackBase(string skillId)
		{
			// Before any setupAttackBase, spSkillCtrl_ is still null and no attack is set up.
			return spSkillCtrl_ != null ? getAttackBase (spSkillCtrl_.getRegistId (skillId)) : null;
		}

		/// <summary>
		/// 他の攻撃データとアクセス方法を共通化するため、数字でも取得できるようにしておく
		/// </summary>
		/// <param name="index">攻撃のインデックス</param>
		/// <returns>攻撃データ</returns>
		public AttackBase getAttackBase(int index) {
			AttackBase attackBase = null;
			if (attackBaseList_.TryGetValue (index, out attackBase)) {
				return attackBase;
			}
			return null;
		}
	}
}
