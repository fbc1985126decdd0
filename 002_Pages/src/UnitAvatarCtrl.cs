/*
 * Loads a unit's avatar asynchronously, parents it under this object and then drives its animator
 * every frame. Other controllers queue animation requests, hit stops, speed changes, finish-move
 * freezes, weapon modes and option-part changes here. Update (or a direct call to update) applies
 * them in a fixed order: visual control, then animation change and movement blending, weapon close
 * delay, shake offset and option parts while time scale is positive, then animation speed and SP
 * state flags. Most of this is gated on isSetup_, which becomes true only inside the load callback
 * of setup. Movement, lock and action state are read from the sibling UnitBase's MoveCtrl,
 * LockCtrl, ActionCtrl and MainCtrl.
 */
using UnityEngine;
using UnitCtrl;
using Common.Avatar;
using AvatarBuilder = Common.Avatar.AvatarBuilder;
using UserData;
using PMath;
using System;
using System.Collections.Generic;
using UniRx;

/// <summary>
/// アバターの制御用のコントロールクラス.
/// アニメーション制御はこのクラスからしか呼ばない.
/// 
/// </summary>
public sealed class UnitAvatarCtrl : MonoBehaviour
{

	/// <summary>
	/// エフェクトトレイルの種類
	/// </summary>
	private enum VernierTrailType
	{
		Normal,
		ExcludeStageResult,
	}

	/// <summary>
	/// Default cross-fade time used by fade(string). When a blend is already running, it is scaled
	/// by the next state's normalized time instead.
	/// </summary>
	[SerializeField]
	private float fadeTime_ = 0.2f;
	/// <summary>
	/// When false, updateAnim returns after applying pending requests. That means finish-move
	/// freeze timers stop counting and movement motions are not chosen.
	/// </summary>
	public bool EnableUpdate { get;set;} = true;
	private UnitBase parentUnit_;
	private AvatarBuilder builder_ = null;
	private AliceAvatarProvider provider_ = null;
	[SerializeField]
	private GameObject avatarObj_ = null;
	[SerializeField]
	private Animator animator_ = null;
	[SerializeField]
	private float outlineWidth_ = 2.0f;
	[SerializeField]
	private Color outlineColor_ = new Color(0.6f, 0.6f, 0.6f);
	/// <summary>
	/// Set true only at the end of the avatar load callback. updateAnim, updateAnimSpeed and the SP
	/// flag refresh do nothing until then.
	/// </summary>
	private bool isSetup_ = false;
	/// <summary>
	/// Layer-0 snapshots taken in updateAnim each frame. play and fade compare against them, so
	/// requestAnimDirect between frames sees the previous frame's state. A non-zero
	/// next_.fullPathHash means a transition is in progress.
	/// </summary>
	private AnimatorStateInfo current_;
	private AnimatorStateInfo next_;
	private UnitMoveCtrl unitMoveCtrl_;
	private UnitLockCtrl unitLockCtrl_;
	private PlayerActionCtrl unitActionCtrl_;

	/// <summary>
	/// Rewritten every update once setup is done, from ActionCtrl.isActiveSpCombo.
	/// </summary>
	private ReactiveProperty<bool> isActiveSpCombo = new ReactiveProperty<bool>(false);
	private ReactiveProperty<bool> isActiveSpAltShot = new ReactiveProperty<bool>(false);


	/// <summary>
	/// Created in Start and updated by update before the enabled check, so it keeps running even
	/// when this component is disabled but update is called directly.
	/// </summary>
	public UnitCtrl.UnitVisualCtrl VisualCtrl{ get; protected set; } = null;

	/// <summary>
	/// True from an animation request flagged as a skill animation until a non-skill request, a
	/// movement motion or resetSkillAnimSetting clears it. While true, the weapon nodes are hidden.
	/// </summary>
	public bool IsSkillAnim() {
		return this.isExecSkillAnim_;
	}
	public ReactiveProperty<bool> IsActiveSpCombo{
		get { return this.isActiveSpCombo; }
	}
	public bool IsExecFinishSpCombo{
		get { return this.execFinishSpCombo_; }
	}
	public bool IsExecFinishSpMode{
		get { return this.execFinishSpMode_; }
	}
	/// <summary>
	/// Remaining freeze seconds of the special-move finish. It can drop to zero or slightly below
	/// once the timer runs out.
	/// </summary>
	public float FinishSpModeTimeRest{
		get { return (finishSpModeFreezeTime_); }
	}
	public ReactiveProperty<bool> IsActiveSpAltShot{
		get { return this.isActiveSpAltShot; }
	}
	public float CurrentAnimSpeed {
		get { return currentAnimSpeed_; }
	}
	/// <summary>
	/// Consumed by updateOptionParts on the next update with a positive time scale, which clears
	/// the flag and calls resetOptionPartsState.
	/// </summary>
	public bool IsResetOptionPartsNextUpdate{ get;set;}
	// 0: none 1~9: other
	public int ArmOptionPartsStateNumber{ get; private set; } = 0;
	// 0: none 1~9: other
	public int LegOptionPartsStateNumber{ get; private set; } = 0;
	/// <summary>
	/// Updated every frame in updateOptionParts with ArmOptionPartsStateNumber.
	/// </summary>
	public UnitCtrl.Skill.JustCounts ArmOptionPartsStateChecker{
		get {
			return armOptionPartsStateChecker_;
		}
	}
	public UnitCtrl.Skill.JustCounts LegOptionPartsStateChecker{
		get {
			return legOptionPartsStateChecker_;
		}
	}

	/// <summary>
	/// Null until the asynchronous load in setup has delivered the avatar.
	/// </summary>
	public GameObject getAvatarObj() {
		return this.avatarObj_;
	}

	/// <summary>
	/// アバタールートのアクティブ状態を設定します.
	/// </summary>
	public void setActiveAvatarObj( bool active )
	{
		// Before the load completes there is no avatar root, so the call is ignored.
		if( null != avatarObj_ ){
			avatarObj_.SetActive( active );
		}
	}

	/// <summary>
	/// UnitBase is expected on the same GameObject. Every per-frame method reads the move, lock,
	/// action and main controllers through it.
	/// </summary>
	private void Start()
	{
		this.parentUnit_ = this.GetComponent<UnitBase>();
		// Seeding the previous time scale prevents updateAnimSpeed from treating the first frame
		// as a time scale change.
		prevTimeScale_ = Common.AppTime.TimeScale;

		// 定数ロード
		BattleDefines defs = Battle.Instance.Defines;
		// Without defines, the 0.2 second field defaults stay in use for the finish freeze and
		// invincibility times.
		if( null != defs ){
			defaultFinishSpComboFreezeTime_ = defs.getValue("finishSpComboFreezeTime");
			finishSpComboInvTime_ = defs.getValue("finishSpComboInvTime");
		}

		this.VisualCtrl = new UnitCtrl.UnitVisualCtrl();
	}

	/// <summary>
	/// Disposes the three shining controllers and drops all references. vernierNodeList_ is set to
	/// null here, so the vernier methods must not run after destruction.
	/// </summary>
	private void OnDestroy()
	{
		// シャイニングコントロール解放
		if( null != unitShiningCtrl_ ) {
			unitShiningCtrl_.Dispose();
			unitShiningCtrl_ = null;
		}
		if( null != spModelShiningCtrl_ ) {
			spModelShiningCtrl_.Dispose();
			spModelShiningCtrl_ = null;
		}
		if( null != spComboShiningCtrl_ ) {
			spComboShiningCtrl_.Dispose();
			spComboShiningCtrl_ = null;
		}

		parentUnit_ = null;
		unitMoveCtrl_ = null;
		unitLockCtrl_ = null;
		unitActionCtrl_ = null;
		this.builder_ = null;
		this.provider_ = null;
		this.avatarObj_ = null;
		this.animator_ = null;
		vernierNodeList_.Clear();
		vernierNodeList_ = null;
		this.IsActiveSpCombo?.Dispose();
		this.IsActiveSpAltShot?.Dispose();

		this.VisualCtrl = null;
	}

	private void Update()
	{
		// With the debug manual-update flag set, Unity's Update does nothing and update has to be
		// called directly.
		if( UnitBase.debugUpdateComponentManual_g ) {
			return;
		}
		this.update();
	}

	public void update()
	{
		// VisualCtrl is updated even when the component is disabled; everything after the enabled
		// check is skipped.
		if( null != VisualCtrl ){
			VisualCtrl.update();
		}
		if( !this.enabled ) {
			return;
		}

		// At time scale 0, pending requests, the weapon close delay, shake and option parts are
		// frozen. Speed is still applied below, so setAnimSpeed multiplies by 0 and halts the
		// animators.
		if( 0f < Common.AppTime.TimeScale ){
			updateAnim();
			updateWeaponAnim();
			if( null != this.avatarObj_ ){
				updateOffset();
			}
			updateOptionParts();
		}

		if( this.isSetup_ ){
			updateAnimSpeed();

			// The alt-shot flag is true only while the mode is active and its activation effect is
			// not playing.
			PlayerActionCtrl ctrl = this.parentUnit_.ActionCtrl;
			if( null != ctrl ){
				// SPコンボ状態チェック
				this.IsActiveSpCombo.Value = ctrl.isActiveSpCombo(); 
				// 愛の手料理状態チェック
				this.IsActiveSpAltShot.Value = ctrl.isActiveSpAltShot() && ! ctrl.isExecSpAltShotEffect();
			}
		}
	}


	// -------------------------------------
	//!	装備ノード
	// -------------------------------------
	public enum EquipType : int {
		WeaponL = 0,				//!< 左武器
		WeaponR,					//!< 右武器
		Arm,						//!< 腕全体
		Leg,						//!< 足全体
	};
	/// <summary>
	/// Filled once by collectWeaponRoot and collectPartsRoot inside setup. Dictionary.Add throws on
	/// a duplicate key, so each collector may run only once per instance.
	/// </summary>
	private Dictionary<EquipType, Transform> equipList_ = new Dictionary<EquipType, Transform>();

	/// <summary>
	/// 装備物を収集
	/// </summary>
	public void collectWeaponRoot()
	{
		{
			// Weapon nodes are searched by name in the whole avatar hierarchy. A missing node
			// simply leaves its key out, which the scaling and activation methods tolerate through
			// ContainsKey.
			GameObject go = Util.FindChildObjectRecursive( avatarObj_.transform, "wep_R" );
			if( null != go ){
				equipList_.Add( EquipType.WeaponR, go.transform );
			}
		}
		{
			GameObject go = Util.FindChildObjectRecursive( avatarObj_.transform, "wep_L" );
			if( null != go ){
				equipList_.Add( EquipType.WeaponL, go.transform );
			}
		}
	}

	/// <summary>
	/// 装備物をスケーリング
	/// </summary>
	public void resetCenterScale()
	{
		setCenterScale( 1.0f );
	}


	/// <summary>
	/// 装備物をスケーリング
	/// </summary>
	public void setCenterScale( float scale )
	{
		// Looks up the provider's "center" node, so it needs setup to have completed.
		Transform trs = getCollectNode( "center" );
		if( null != trs ){
			trs.transform.localScale = Vector3.one * scale;
		}
	}
	/// <summary>
	/// パーツノードを収集
	/// </summary>
	public void collectPartsRoot()
	{
		// Unlike the weapons, Arm and Leg keys are always added, even when the lookup finds
		// nothing. The scaling methods null-check the stored values.
		Transform armTrs = Util.FindChildTrans( avatarObj_.transform, "arm_unit_root" );
		Transform legTrs = Util.FindChildTrans( avatarObj_.transform, "leg_unit_root" );
		equipList_.Add( EquipType.Arm, armTrs );
		equipList_.Add( EquipType.Leg, legTrs );
	}
	/// <summary>
	/// 装備をスケーリング
	/// </summary>
	public void setEquipScale( EquipType equipType, float scale )
	{
		if( equipList_.ContainsKey(equipType) ) {
			Transform trs = equipList_[equipType];
			if( null != trs ){
				trs.localScale = Vector3.one * scale;
			}
		}
	}

	/// <summary>
	/// 装備をスケーリング
	/// </summary>
	public void setEquipScale( float scale )
	{
		// Scales all collected nodes, the arm and leg roots as well as both weapons.
		foreach( KeyValuePair<EquipType, Transform> pair in equipList_ ) {
			if( null != pair.Value ) {
				pair.Value.localScale = Vector3.one * scale;
			}
		}
	}

	public void setActiveEquipNodes( bool active )
	{
		// Only the two weapon nodes are toggled; arm and leg roots keep their state. The weapon
		// visibility controller is informed as well.
		setActiveEquipNode( EquipType.WeaponL, active );
		setActiveEquipNode( EquipType.WeaponR, active );
		parentUnit_.ActionCtrl.getWeaponVisibleCtrl().VisibleWepNode = active;
	}
	public void setActiveEquipNode( EquipType equipType, bool active )
	{
		if( equipList_.ContainsKey(equipType) ) {
			Transform trs = equipList_[equipType];
			if( null != trs ){
				trs.transform.gameObject.SetActive( active );
			}
		}
	}

	/// <summary>
	/// 装備物をスケーリング
	/// </summary>
	public void resetEquipScale()
	{
		setEquipScale( 1.0f );
	}

	/// <summary>
	/// セットアップ.
	/// </summary>
	public void setup(UserData.Unit playerSetting, ObjId id, Action callback)
	{
		// 初期カラー
		outlineColor_ = new Color( 0.6f, 0.6f, 0.6f );

		// 生成
		this.builder_ = new AvatarBuilder();

		// アニメルール生成
		AnimationRule.Param ruleParam = new AnimationRule.Param();
		// Animation rules are keyed by player slot. A demo motion type of 1 selects RandomMotion,
		// and any other value selects NormalStand, for both the start and clear demos.
		ruleParam.partyIndex = id.PlayerSlot;
		ruleParam.startCutDemoIndex = id.PlayerSlot;
		// Example: getStartDemoMotionType returns 1, so the start demo uses RandomMotion; a return
		// of 0 or 2 gives NormalStand.
		ruleParam.startDemoRuleType = ( 1 == Battle.Instance.Setting.getStartDemoMotionType(id.PlayerSlot) ) ?
			AnimationRule.RuleType.RandomMotion : AnimationRule.RuleType.NormalStand;
		ruleParam.clearDemoRuleType = ( 1 == Battle.Instance.Setting.getEndDemoMotionType(id.PlayerSlot) ) ?
			AnimationRule.RuleType.RandomMotion : AnimationRule.RuleType.NormalStand;

		// アバターロード
		var observer = this.builder_.load( playerSetting, AvatarSetting.create( AliceAvatar.ModelMode.Battle ), ruleParam );

		// 完了待ち
		observer.Subscribe( a => {
			// Runs when the loaded avatar arrives. Its local transform is reset under this object;
			// updateOffset later overwrites localPosition with (0, offsetHeight, 0) on each
			// update.
			this.avatarObj_ = a;
			this.avatarObj_.transform.SetParent( transform, false );
			this.avatarObj_.transform.localPosition = Vector3.zero;
			this.avatarObj_.transform.localRotation = Quaternion.identity;
			this.avatarObj_.transform.localScale = Vector3.one;
			// Provider and animator must be assigned before the shining, blink and collect steps
			// below, all of which read from the provider.
			this.provider_ = this.builder_.AvatarProvider;
			this.animator_ = this.provider_.BodyAnimator;

			// ベルニアチェック
			findVernierNode( avatarObj_.transform );

			provider_.setAlphaBlend( false );
			provider_.setOutLineWidth( this.outlineWidth_  );
			provider_.setLineColor( this.outlineColor_ );

			// シャイニング初期化
			unitShiningCtrl_ = new UnitShiningCtrl();
			unitShiningCtrl_.setup( provider_ );
			spModelShiningCtrl_ = new UnitShiningCtrl();
			spModelShiningCtrl_.setup( provider_.gameObject, provider_.SpModelMaterialList, provider_.SpModelRenderers );
			spComboShiningCtrl_ = new UnitTransAmCtrl();
			spComboShiningCtrl_.setup( provider_ );

			// メッシュブリンク初期化
			BodyBlinkCtrl = new UnitGearBlinkCtrl( provider_.BodyRenderers );
			ArmBlinkCtrl  = new UnitGearBlinkCtrl( provider_.ArmRenderers );
			LegBlinkCtrl  = new UnitGearBlinkCtrl( provider_.LegRenderers );

			this.collectWeaponRoot();
			this.collectPartsRoot();
			// isSetup_ is raised only after every controller and node list exists, so the gated
			// per-frame logic never sees a half-built avatar. The caller's callback runs last.
			this.isSetup_ = true;
			if (callback != null) callback();
		});

	}

	/// <summary>
	/// アニメーション変更チェック
	/// </summary>
	private void updateAnim()
	{
		if( this.isSetup_ ) {
			if ( null != animator_ ) {
				// GetNextAnimatorStateInfo has a fullPathHash of 0 when no transition is running,
				// which play and fade rely on.
				this.current_ = animator_.GetCurrentAnimatorStateInfo( 0 );
				this.next_ = animator_.GetNextAnimatorStateInfo( 0 );
			}
			// Pending requests are applied before the alive and restriction checks, so an
			// animation requested for a dead or restricted unit still plays.
			updateAnimChange();
			if( null != this.parentUnit_ && !this.parentUnit_.isAlive ){
				return;
			}
			if( !this.EnableUpdate ){
				return;
			}
			if( this.parentUnit_.isActionRestrict() ){
				return;
			}
			if( this.parentUnit_.MainCtrl.isExecuteCharaChange ){
				return;
			}

			// 必殺技ムーブ中はチェックを通さない
			updateFinishSpComboAnim();
			// During a finish freeze the movement motion is not chosen, so the forced finish
			// animation is not overridden. The timers only count down when the earlier checks let
			// the code reach this point.
			if( this.IsExecFinishSpCombo ){
				return;
			}
			updateFinishSpModeAnim();
			if( this.IsExecFinishSpMode ){
				return;
			}


			UnitMainCtrl parent = this.parentUnit_.MainCtrl;

			// チェック中断
			if( null == parent || parent.checkFreeze() ){
				return;
			}

			UnitMoveCtrl moveCtrl = this.parentUnit_.MoveCtrl;
			UnitLockCtrl lockCtrl = this.parentUnit_.LockCtrl;
			PlayerActionCtrl actCtrl = this.parentUnit_.ActionCtrl;

			if( null != moveCtrl && null != lockCtrl && null != actCtrl ) {
				// Blend samples are collected even while attacking; only the choice of movement
				// motion is skipped during an attack.
				updateBlendParams();

				if( actCtrl.getAttackState() != PlayerActionCtrl.AttackState.Attack ) {
					setMoveMotion();
				}
			}
		}
	}

	/// <summary>
	/// 移動ベクトルとばしていい？チェック
	/// </summary>
	public void resetBlendParams()
	{
		blendVectorSample.removeAll();
		blendScaleSample.removeAll();
	}

	/// <summary>
	/// 移動ベクトル更新
	/// </summary>
	private void updateBlendParams()
	{
		UnitMoveCtrl moveCtrl = this.parentUnit_.MoveCtrl;

		// スケール
		// 先行入力接地ステップをキャンセルする為
		blendScaleSample.addSample( Mathf.Min( moveCtrl.getRequestMoveForce(), 1.0f ) );

		Vector3 moveDir = moveCtrl.getMoveDirection();
		// Rotating by the inverse of the unit's rotation turns the world move direction into local
		// space: x is sideways and z is forward, stored as the sample's x and y. A zero direction
		// normalizes to zero.
		Vector3 moveVector = ( Quaternion.Inverse(this.transform.rotation) * moveDir ).normalized;

		blendVectorSample.addSample( new Vector2( moveVector.x, moveVector.z ) );
	}

	/// <summary>
	/// 移動ベクトル計算
	/// </summary>
	public Vector2 calcBlendVector()
	{
		// The averaged direction is stretched so that its larger axis becomes 1, then multiplied
		// by the averaged force. Example: average (0.6, 0.8) gives max 0.8 and n 1.25, so (0.75,
		// 1.0); with force 0.5 the result is (0.375, 0.5). A zero average gives max 0 and n 0, so
		// the result is zero, which setMoveMotion treats as idle.
		float f = blendScaleSample.Average;

		Vector2 ret;
		Vector2 av = blendVectorSample.Average;
		ret = ( av ).normalized;

		float x = Mathf.Abs( ret.x );
		float y = Mathf.Abs( ret.y );
		float max = ( x < y ) ? y : x;
		float n = ( 0.0f < max ) ? 1.0f / max : 0.0f;

		ret.Scale( new Vector2( n, n ) );
		return ret * f;
	}


	/// <summary>
	/// Weapons are shown again only if a skill animation had hidden them.
	/// </summary>
	public void resetSkillAnimSetting()
	{
		if( this.isExecSkillAnim_ ){
			this.isExecSkillAnim_ = false;
			setActiveEquipNodes( true );
		}
	}

	/// <summary>
	/// ステップモーション設定.
	/// 移動方向に応じて向きを設定.
	/// </summary>
	public void setMoveMotion()
	{
		UnitMoveCtrl moveCtrl = this.parentUnit_.MoveCtrl;

		// During a step the movement motion is left untouched, including any skill flag.
		if( moveCtrl.isStep ){
			return;
		}

		Vector2 blendVec = calcBlendVector();
		// Choosing a movement motion ends a skill animation and shows the weapons again.
		if( this.isExecSkillAnim_ ) {
			this.isExecSkillAnim_ = false;
			setActiveEquipNodes( true );
		}

		UnitLockCtrl lockCtrl = this.parentUnit_.LockCtrl;
		// Idle applies only with no lock target and a zero blend vector, and then only long weapon
		// mode fades to "b18". Otherwise the order is: attack mode (SpCombo if executing), shoot
		// mode, executing SP combo, ex-arm mode. If none of these match, no state or blend
		// parameter is set.
		if( null == lockCtrl.getLockTarget() && 0f >= blendVec.sqrMagnitude ) {
			// 待機
			if( weaponMode_ == WeaponMode.Long ){
				fade( "b18" );
			}
		} else {
			PlayerActionCtrl ctrl = this.parentUnit_.ActionCtrl;
			bool isExecSpCombo = ctrl.getAttackCtrl().isExecSpCombo();

			// 移動
			if( ctrl.isAttackMode() ) {
				if (isExecSpCombo) {
					setMoveBlend( MoveBlendMode.SpCombo, blendVec );
				}else{
					setMoveBlend( MoveBlendMode.Combat, blendVec );
				}
			} else if( ctrl.isShootMode() ) {
				setMoveBlend( MoveBlendMode.Shoot, blendVec );
			} else if (isExecSpCombo) {
				setMoveBlend( MoveBlendMode.SpCombo, blendVec );
			}
			else if( ctrl.isExArmMode() ) {
				setMoveBlend( MoveBlendMode.InterlockCombat, blendVec );
			}
		}
	}

	private enum MoveBlendMode : int
	{
		Shoot,
		Combat,
		InterlockCombat,
		SpCombo,
	};

	/// <summary>
	/// 移動モードを設定.
	/// </summary>
	private void setMoveBlend(MoveBlendMode moveBlendMode, Vector2 direction, bool isFade = true )
	{

		PlayerActionCtrl ctrl = this.parentUnit_.ActionCtrl;
		// The motion state is changed only when no attack is running. Shoot maps to the default
		// "shootingMove".
		if( ctrl.getAttackState() == PlayerActionCtrl.AttackState.None ) {
			string stateName = "shootingMove";
			if( moveBlendMode == MoveBlendMode.Combat ) {
				stateName = "combatMove";
			} 
			else if( moveBlendMode == MoveBlendMode.InterlockCombat ) {
				stateName = "interlockCombat";
			}
			else if( moveBlendMode == MoveBlendMode.SpCombo ) {
				stateName = "spCombo";
			}
			if( isFade ){
				fade( stateName );
			}else{
				play( stateName );
			}
		}

		// The blend tree parameters are pushed even when the state was not changed because an
		// attack is running.
		provider_.setBlendTreeParameter( direction.x, direction.y );
	}

	public AvatarBuilder getBuilder()
	{
		return builder_;
	}

	public AliceAvatarProvider getProvider()
	{
		return provider_;
	}

	/// <summary>
	/// Needs the provider, so it throws if called before setup completes.
	/// </summary>
	public Transform getCollectNode(string nodeName)
	{
		return provider_.Avatar.getCollectNode( nodeName );
	}

	//------------------------------------------------------
	// アニメ変更リクエスト
	//------------------------------------------------------
	private string requestId_ = string.Empty;
	/// <summary>
	/// Single pending slot: requestAnim overwrites every field, so only the last request before
	/// updateAnimChange runs is played. An empty requestId_ means nothing is pending.
	/// </summary>
	private bool requestForce_ = false;
	private bool requestFade_ = false;
	private float requestFadeTime_ = 0.2f;
	private bool requestSkillAnim_ = false;
	private bool isExecSkillAnim_ = false;
	/// <summary>
	/// Stored by requestArmOption and applied only by battleOptionChange, which ignores 0.
	/// </summary>
	private int requestArmOptionParts_ = 0;
	private bool requestArmOptionPartsAnim_ = true;
	private int requestLegOptionParts_ = 0;
	private bool requestLegOptionPartsAnim_ = true;

	/// <summary>
	/// アニメーションをリクエスト.
	/// </summary>
	public void requestAnim( string requestId, bool force = false, bool fade = false, float fadeTime = 0.2f, bool requestSkillAnim = false )
	{
		// Only stores the request. It is played on the next updateAnim, or at once through
		// requestAnimDirect.
		requestId_ = requestId;
		requestForce_ = force;
		requestFade_ = fade;
		requestFadeTime_ = fadeTime;
		requestSkillAnim_ = requestSkillAnim;
	}

	/// <summary>
	/// リクエストをリセット
	/// </summary>
	public void resetRequestAnim()
	{
		this.requestId_ = string.Empty;
		this.requestForce_ = false;
		this.requestFade_ = false;
		this.requestFadeTime_ = 0.2f;
		this.requestSkillAnim_ = false;
	}

	/// <summary>
	/// アニメーション切り替えをチェックを介さず実施。
	/// </summary>
	public void requestAnimDirect(string requestId, bool force = false, bool fade = false, float fadeTime = 0.2f, bool requestSkillAnim = false)
	{
		// Plays immediately, using the current_ and next_ snapshot from the last updateAnim rather
		// than the animator's live state.
		requestAnim(requestId, force, fade, fadeTime, requestSkillAnim);
		this.updateAnimChange();
	}

	/// <summary>
	/// アニメーション変更. 
	/// </summary>
	private void updateAnimChange()
	{ 
		if( string.Empty != this.requestId_ ){
			// スキルアニメの場合、武器を隠す
			if( isExecSkillAnim_ != requestSkillAnim_ ){
				isExecSkillAnim_ = requestSkillAnim_;
				setActiveEquipNodes( !requestSkillAnim_ );
			}

			// 攻撃モーションの場合ヒットストップを中断する
			if( 0 < hitStopSec_ ){
				abortHitStop();
			}

			// A forced request restarts the state even when it is already playing. A fade request
			// uses the requested time directly, bypassing the blend-aware checks of fade(string).
			if( requestForce_ ) {
				play( requestId_, true );
			} else if( requestFade_ ) {
				fade( requestId_, requestFadeTime_ );
			} else {
				play( requestId_  );
			}
			resetRequestAnim();
		}
	}

	/// <summary>
	/// アニメーション.
	/// </summary>
	private void play( string state, bool force = false )
	{
		// During a transition the state is always played at once, cutting the blend. Otherwise it
		// is skipped when the state is already current and not forced. currentMotionId_ is
		// recorded in every case.
		if( 0 != next_.fullPathHash ){
			provider_.playSyncAnimation( state, 0, () => {}, 0.0f );
		}else{
			if( !(this.current_.IsName( state ) && !force) ) {
				provider_.playSyncAnimation( state, 0, () => {}, 0.0f);
			}
		}
		this.currentMotionId_ = state;
	}

	/// <summary>
	/// アニメーションをフェードして再生.
	/// </summary>
	private void fade( string state )
	{
		// ブレンド中
		if( 0 != next_.fullPathHash ) {
			// If the transition already targets this state, nothing happens and currentMotionId_
			// is not updated.
			if( next_.IsName( state ) ) {
				// スルー
			} else if( current_.IsName( state ) ) {
				// 遅延
				float delayTime = fadeTime_ * next_.normalizedTime;
				// The state being faded back to is the current one, so the fade is shortened by
				// the next state's normalized time. Example: fadeTime_ 0.2 and normalizedTime 0.25
				// give 0.05 seconds.
				fade( state, delayTime );
			} else {
				// ブレンド
				fade( state, fadeTime_ );
			}
		} else {
			// Without a transition, fading to the state that is already current does nothing.
			if( !current_.IsName( state ) ) {
				fade( state, fadeTime_ );
			}
		}
	}

	/// <summary>
	/// アニメーションをフェードして再生.
	/// </summary>
	private void fade( string state, float time )
	{
		// Every timed fade records the state as currentMotionId_, which isAnimEnd and getAnimTime
		// use by default.
		provider_.playSyncCrossFadeAnimation( state, time, () => {}, 0f);
		this.currentMotionId_ = state;
	}

	/// <summary>
	/// アニメーション再生終了したか.
	/// </summary>
	public bool isAnimEnd()
	{
		return this.isAnimEnd(this.currentMotionId_, 1.0f);
	}

	/// <summary>
	/// アニメーション再生終了したか.
	/// </summary>
	public bool isAnimEnd(float limit)
	{
		return this.isAnimEnd(this.currentMotionId_, limit);
	}

	private String currentMotionId_ = String.Empty;

	/// <summary>
	/// アニメーション再生終了したか.
	/// </summary>
	public bool isAnimEnd(String motionId, float limit)
	{
		// True only when the current layer-0 state matches the name and has reached the limit.
		// While a transition into the motion is still running, the current state is the old one,
		// so the result is false.
		AnimatorStateInfo info = animator_.GetCurrentAnimatorStateInfo(0);
		if (info.IsName(motionId) && limit <= info.normalizedTime)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// 上と違って現在再生中のステートの再生割合のみでチェックする.
	/// 使わないほうがいいと思う
	/// </summary>
	public bool isAnimEndCurrentState(float limit)
	{
		// Checks only the normalized time, so a state other than the requested one can satisfy it.
		AnimatorStateInfo info = animator_.GetCurrentAnimatorStateInfo(0);

		if (limit <= info.normalizedTime) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// アニメーションの割合.
	/// </summary>
	public float getAnimTime()
	{
		return this.getAnimTime(this.currentMotionId_);
	}

	/// <summary>
	/// アニメーションの割合.
	/// </summary>
	public float getAnimTime(String motionId)
	{
		// Returns 0 when this component is inactive or disabled, or when another state is current.
		if (!this.isActiveAndEnabled)
		{
			return 0.0f;
		}

		AnimatorStateInfo info = animator_.GetCurrentAnimatorStateInfo(0);
		if (info.IsName(motionId))
		{
			float time = info.normalizedTime;
			// Past the end, a looping clip wraps and a non-looping one clamps. Example: 2.3 gives
			// 0.3 when looping and 1.0 otherwise, while exactly 2.0 wraps to 0.
			if (time > 1.0f)
			{
				if (info.loop)
				{
					return time % 1.0f;
				}
				else
				{
					return 1.0f;
				}
			}
			return time;
		}

		return 0.0f;
	}

	/// <summary>
	/// 現在のモーションID取得.
	/// </summary>
	public String getCurrentMotionId()
	{
		return this.currentMotionId_;
	}


	/// <summary>
	/// 現在の武器モードを取得.
	/// </summary>
	public WeaponMode getCurrentWeaponMode()
	{
		return this.weaponMode_;
	}

	/// <summary>
	/// 武器モード.
	/// </summary>
	public enum WeaponMode : int
	{
		None,
		Long,
		Short,
		SpCombo,
		SpAltShot,
	}
	/// <summary>
	/// Starts as None; it changes only through changeWeaponMode.
	/// </summary>
	private WeaponMode weaponMode_;

	/// <summary>
	/// ヒットストップの残り時間を取得.
	/// </summary>
	public float getHitStopSecond()
	{
		return this.hitStopSec_;
	}

	/// <summary>
	/// 現在アニメーションの割合.
	/// </summary>
	public float getAnimTimeCurrentState()
	{
		if (!this.isActiveAndEnabled) {
			return 0.0f;
		}

		// Wraps any value above 1 without checking for looping, so a finished non-looping clip at
		// 1.5 reports 0.5.
		AnimatorStateInfo info = animator_.GetCurrentAnimatorStateInfo(0);

		float time = info.normalizedTime;
		if (time > 1.0f) {
			return (time % 1.0f);
		}
		return time;
	}

	//------------------------------
	// アニメーション速度
	//------------------------------
	private float hitStopSec_;
	private float hitStopSpeed_;

	/// <summary>
	/// アニメーション速度を更新.
	/// </summary>
	private void updateAnimSpeed()
	{
		float timeScale = Common.AppTime.TimeScale;
		bool isHitStop = false;
		// A frame counts as hit stop whenever hitStopSec_ is positive at its start, and the time
		// can end slightly below zero. Example: 0.1 seconds at a delta of 0.033 gives hit-stop
		// frames starting at 0.1, 0.067, 0.034 and 0.001, then -0.032 ends it.
		if( 0 < hitStopSec_ ){
			// 時間消化
			if( hitStopSec_ <= 0.0f ){
				hitStopSec_ = 0.0f;
				this.hitStopSpeed_ = 1.0f;
			}else{
				isHitStop = true;
			}
			hitStopSec_ -= Common.AppTime.DeltaTime;
		}
		bool isChange = false;
		// A time scale change forces speed to be re-sent even when the target is unchanged,
		// because the applied speed includes the time scale.
		if( this.prevTimeScale_ != timeScale ){
			isChange = true;
		}

		float targetSpeed = this.requestAnimSpeed_;
		if( isHitStop ){
			targetSpeed = hitStopSpeed_;
		}
		// アニメーション速度変化
		if( currentAnimSpeed_ != targetSpeed ){
			setAnimSpeed( targetSpeed, timeScale );
		}else if( isChange ){
			setAnimSpeed( currentAnimSpeed_, timeScale );
		}
		prevTimeScale_ = timeScale;
	}

	/// <summary>
	/// ヒットストップの中断
	/// </summary>
	private void abortHitStop()
	{
		// Clears the hit stop immediately; the next updateAnimSpeed returns to requestAnimSpeed_.
		this.hitStopSec_ = 0.0f;
		this.hitStopSpeed_ = 1.0f;
	}

	private float prevTimeScale_ = 1.0f;

	private float requestAnimSpeed_ = 1.0f;
	private float currentAnimSpeed_ = 1.0f;
	/// <summary>
	/// アニメーション速度を設定.
	/// </summary>
	public void requestAnimSpeed(float speed)
	{
		// Takes effect on the next updateAnimSpeed and stays in effect underneath any hit stop.
		this.requestAnimSpeed_ = speed;
	}

	/// <summary>
	/// アニメーション速度を設定.
	/// </summary>
	public void resetAnimSpeed()
	{
		this.requestAnimSpeed_ = 1.0f;
		this.hitStopSec_ = 0.0f;
		this.hitStopSpeed_ = 1.0f;
	}

	/// <summary>
	/// アニメーション速度を設定.
	/// </summary>
	private void setAnimSpeed( float speed, float timeScale = 1.0f )
	{
		// The same product goes to the body, SP skill, short weapon and long weapon animators.
		// Example: speed 0.1, attack scale 1 and time scale 0.5 give 0.05.
		currentAnimSpeed_ = speed;
		provider_.setAnimSpeed(speed * this.attackAnimScale_ * timeScale );
		provider_.setSpSkillAnimSpeed(speed * this.attackAnimScale_ * timeScale);
		provider_.setShortWeaponAnimSpeed(speed * this.attackAnimScale_ * timeScale);
		provider_.setLongWeaponAnimSpeed(speed * this.attackAnimScale_ * timeScale);
	}

	/// <summary>
	/// 攻撃モーションの再生速度スケールを取得.
	/// </summary>
	private float getAttackAnimScale()
	{
		// Returns 2 for the motions "d01" to "d05" and 1 for every other current motion.
		switch(currentMotionId_)
		{
		case "d01":
		case "d02":
		case "d03":
		case "d04":
		case "d05":
			// 2倍速
			return 2.0f;
		default:
			return 1.0f;
		}
	}

	private float attackAnimScale_ = 1.0f;
	/// <summary>
	/// ヒットストップ
	/// </summary>
	public void requestHitStop( float sec, float speed )
	{
		// Replaces any running hit stop; the speed is used as the target until the time runs out.
		hitStopSec_ = sec;
		hitStopSpeed_ = speed;
	}

	/// <summary>
	/// 武器モード切り替え
	/// </summary>
	public void changeWeaponMode( WeaponMode weaponMode, bool initialize = false )
	{
		// アクティブかどうかの管理をWeaponMode単位にすればキャンセルの必要は無かったりして
		if( weaponMode != weaponMode_ && !initialize ){
			// The sound plays only on an actual change, and never when initializing.
			parentUnit_.playSE( "se_weapon_change_01", true );
		}
		this.weaponMode_ = weaponMode;
		// Exactly one weapon group is shown for each mode. SpCombo and SpAltShot share the SP
		// combo weapon, and None hides all three.
		switch( weaponMode ) {
		case WeaponMode.None:
			this.setActiveLongWeapon( false );
			this.setActiveShortWeapon( false );
			this.setActiveSpComboWeapon( false );
			break;
		case WeaponMode.Long:
			this.setActiveLongWeapon( true );
			this.setActiveShortWeapon( false );
			this.setActiveSpComboWeapon(false);
			break;
		case WeaponMode.Short:
			this.setActiveLongWeapon( false );
			this.setActiveShortWeapon( true );
			this.setActiveSpComboWeapon(false);
			break;
		case WeaponMode.SpCombo:
		case WeaponMode.SpAltShot:
			this.setActiveLongWeapon( false );
			this.setActiveShortWeapon( false );
			this.setActiveSpComboWeapon(true);
			break;
		}
	}
	/// <summary>
	/// ショート武器有効化
	/// </summary>
	private void setActiveShortWeapon( bool active )
	{
		// Without a provider (before setup) nothing is toggled, but weaponMode_ has already been
		// updated by changeWeaponMode.
		if( null != this.provider_ ){
			var shortParts = this.provider_.getShortWeapon();
			foreach (var parts in shortParts)
			{
				parts.setActive(active);
			}
			parentUnit_.ActionCtrl.getWeaponVisibleCtrl().VisibleShortNode = active;
		}
	}
	/// <summary>
	/// ロング武器有効化
	/// </summary>
	private void setActiveLongWeapon( bool active )
	{
		if( null != this.provider_ ){
			var longParts = provider_.getLongWeapon();
			foreach( var parts in longParts ){
				parts.setActive( active );
			}
			parentUnit_.ActionCtrl.getWeaponVisibleCtrl().VisibleLongNode = active;
		}
	}
	/// <summary>
	/// SPコンボ全部表示
	/// </summary>
	public void setActiveSpComboAll( bool active )
	{
		// Uses setActiveAll on every SP combo object and updates the SP node visibility flag.
		if( null != this.provider_ ){
			var spParts = this.provider_.getAllSPCombo();
			foreach( var parts in spParts ){
				parts.setActiveAll( active );
			}
			parentUnit_.ActionCtrl.getWeaponVisibleCtrl().VisibleSpNode = active;
		}
	}
	/// <summary>
	/// SPコンボ武器有効化
	/// </summary>
	private void setActiveSpComboWeapon( bool active )
	{
		if( null != this.provider_ ){
			var spParts = this.provider_.getAllSPCombo();
			foreach (var parts in spParts)
			{
				// Differs from setActiveSpComboParts only in passing true as the second argument
				// and in updating VisibleSpNode.
				parts.setActive( Common.Avatar.SPComboObject.TargetMode.Melee | Common.Avatar.SPComboObject.TargetMode.Shot | Common.Avatar.SPComboObject.TargetMode.Other, true, active );
			}
			parentUnit_.ActionCtrl.getWeaponVisibleCtrl().VisibleSpNode = active;
		}
	}
	/// <summary>
	/// SPコンボ（※エフェクトを除く）表示
	/// </summary>
	public void setActiveSpComboParts( bool active ) 
	{
		if( null != this.provider_ ){
			var spParts = this.provider_.getAllSPCombo();
			foreach (var parts in spParts)
			{
				parts.setActive( Common.Avatar.SPComboObject.TargetMode.Melee | Common.Avatar.SPComboObject.TargetMode.Shot | Common.Avatar.SPComboObject.TargetMode.Other, false, active );
			}
		}
	}


	//---------------------------------------------
	// フィニッシュモーション
	//---------------------------------------------
	private bool execFinishSpCombo_;
	private float finishSpComboFreezeTime_;
	private bool execFinishSpMode_;
	private float finishSpModeFreezeTime_;
	private float finishSpComboInvTime_ = 0.2f;
	private float defaultFinishSpComboFreezeTime_ = 0.2f;

	public void requestFinishSpComboAnim( bool isAbort )
	{
		// Starts the freeze only when not aborting and the freeze time from defines is positive.
		// It forces "x99", disables the body collider for the invincibility time and cancels
		// movement. The alter animation is reverted even on abort.
		if( !isAbort && 0.0f < this.defaultFinishSpComboFreezeTime_ ){
			this.execFinishSpCombo_ = true;
			this.finishSpComboFreezeTime_ = this.defaultFinishSpComboFreezeTime_;
			requestAnim( "x99", true, false, 0.2f, false );
			this.parentUnit_.MainCtrl?.setDisableBodyCollider( this.finishSpComboInvTime_ );
			// 移動入力をキャンセル
			this.parentUnit_.MoveCtrl?.finishMove();
		}
		// SPコンボ探索モーションに戻す
		provider_.revertAlterAnimation();
	}

	/// <summary>
	/// SPコンボのフィニッシュモーション関連の更新
	/// </summary>
	private void updateFinishSpComboAnim()
	{
		// Example: the default 0.2 seconds at a 1/60 second delta ends the freeze after about 12
		// counted frames.
		if( 0f < this.finishSpComboFreezeTime_ ){
			this.finishSpComboFreezeTime_ -= Common.AppTime.DeltaTime;
		}
		if( this.finishSpComboFreezeTime_ <= 0f && this.execFinishSpCombo_ ){
			this.execFinishSpCombo_ = false;
		}
	}

	/// <summary>
	/// SPコンボのフィニッシュ系モーションを中断.
	/// </summary>
	public void abortFinishSpComboAnim()
	{
		this.execFinishSpCombo_ = false;
		this.finishSpComboFreezeTime_ = 0f;
	}

	private void updateOptionParts()
	{
		// A reset requested from outside is applied before the checkers read the state numbers, so
		// they see 0 in the same frame.
		if (this.IsResetOptionPartsNextUpdate) {
			this.IsResetOptionPartsNextUpdate = false;
			this.resetOptionPartsState();
		}

		this.armOptionPartsStateChecker_.update(this.ArmOptionPartsStateNumber);
		this.legOptionPartsStateChecker_.update(this.LegOptionPartsStateNumber);
	}

	/// <summary>
	/// キャラ変更時にオプションパーツを元に戻す
	/// </summary>
	public void resetOptionPartsState()
	{
		// Sets both numbers to 0 directly, bypassing the same-value check in the change methods.
		// It needs the provider.
		this.provider_.changeArmOptionParts(0, false);
		this.provider_.changeLegOptionParts(0, false);
		this.ArmOptionPartsStateNumber = 0;
		this.LegOptionPartsStateNumber = 0;
	}

	/// <summary>
	/// オプションパーツ切り替え.
	/// </summary>
	public void changeArmOptionParts(int state, bool isAnim = true) {
		// 同じだった
		if (ArmOptionPartsStateNumber == state) {
			return;
		}

		// The provider receives the inverse of isAnim, so an animated change passes false.
		provider_.changeArmOptionParts(state, !isAnim);

		ArmOptionPartsStateNumber = state;
	}

	public void requestArmOption(int state, bool isAnim = true) {
		// 同じだった
		if (requestArmOptionParts_ == state) {
			return;
		}
		this.requestArmOptionParts_ = state;
		this.requestArmOptionPartsAnim_ = isAnim;
	}

	public void changeLegOptionParts(int state, bool isAnim = true) {
		// 同じだった
		if (LegOptionPartsStateNumber == state) {
			return;
		}

		provider_.changeLegOptionParts(state, !isAnim);

		LegOptionPartsStateNumber = state;
	}

	public void requestLegOption(int state, bool isAnim = true) {
		// 同じだった
		if (requestLegOptionParts_ == state) {
			return;
		}
		this.requestLegOptionParts_ = state;
		this.requestLegOptionPartsAnim_ = isAnim;
	}

	public void battleOptionChange() {

		// A pending value of 0 is skipped here, so going back to no option part needs
		// changeArmOptionParts(0) or resetOptionPartsState.
		if (this.requestArmOptionParts_ != 0) 
		{
			changeArmOptionParts(this.requestArmOptionParts_, this.requestArmOptionPartsAnim_);
		}

		if (this.requestLegOptionParts_ != 0) 
		{
			changeLegOptionParts(this.requestLegOptionParts_, this.requestLegOptionPartsAnim_);
		}
	}

	/// <summary>
	/// 必殺技のフィニッシュ系モーションをリクエスト.
	/// </summary>
	public void requestFinishSpModeAnim( string animId, float freezeTime, float invincibleTime )
	{
		// A freeze time of zero or less skips the forced animation, the collider disable and the
		// move cancel. The alter animation is still reverted.
		if( 0f < freezeTime ){
			execFinishSpMode_ = true;
			finishSpModeFreezeTime_ = freezeTime;
			requestAnim( animId, true, false, 0.2f, false );
			this.parentUnit_.MainCtrl?.setDisableBodyCollider( invincibleTime );
			// 移動入力をキャンセル
			this.parentUnit_.MoveCtrl?.finishMove();
		}
		// 探索モーションに戻す
		provider_.revertAlterAnimation();
	}
	private void updateFinishSpModeAnim()
	{
		// Unlike the SP combo version, the timer only counts down while the finish is running.
		if( this.execFinishSpMode_ ){
			if( 0f < this.finishSpModeFreezeTime_ ){
				this.finishSpModeFreezeTime_ -= Common.AppTime.DeltaTime;
			}
			if( this.finishSpModeFreezeTime_ <= 0f && this.execFinishSpMode_ ){
				this.execFinishSpMode_ = false;
			}
		}
	}

	/// <summary>
	/// 必殺技のフィニッシュ系モーションを中断.
	/// </summary>
	public void abortFinishModeAnim()
	{
		this.execFinishSpMode_ = false;
		this.finishSpModeFreezeTime_ = 0f;
	}

	private bool weaponOpen_ = false;
	/// <summary>
	/// ロング武器表示リクエスト
	/// </summary>
	public void weaponOpenRequest()
	{
		// "g02" goes to playShortWeaponAnim only on a change from closed to open. Any pending
		// close is cancelled.
		if( !weaponOpen_ ){
			this.playShortWeaponAnim( "g02" );
		}
		weaponOpen_ = true;
		weaponCloseRequest_ = false;
	}

	private bool weaponCloseRequest_ = false;
	private const float WeaponCloseDelayTime = 0.5f;
	private float weaponCloseDelay_;
	/// <summary>
	/// ロング武器非表示リクエスト
	/// </summary>
	public void weaponCloseRequest()
	{
		// Each call restarts the 0.5 second delay.
		this.weaponCloseRequest_ = true;
		this.weaponCloseDelay_ = WeaponCloseDelayTime;
	}

	/// <summary>
	/// ロング武器アニメーション.
	/// </summary>
	private void updateWeaponAnim()
	{
		// The delay counts down only while open and only in updates with a positive time scale. A
		// close request made while closed waits until the next open, which cancels it.
		if( weaponOpen_ && weaponCloseRequest_ ){
			weaponCloseDelay_ -= Common.AppTime.DeltaTime;
			if( weaponCloseDelay_ <= 0f ){
				this.playShortWeaponAnim( "g04" );
				this.weaponOpen_ = false;
				this.weaponCloseRequest_ = false;
			}
		}
	}

	/// <summary>
	/// 短武器アニメーション.
	/// </summary>
	private void playShortWeaponAnim( string state )
	{
	}

	//---------------------------------------------
	// アバター部分振動
	//---------------------------------------------
	[SerializeField]
	private float shakeTimeMax_ = 0.125f;	//!< 振動時間
	[SerializeField]
	private float shakeScale_ = 0.025f;		//!< 振動スケール
	private float shakeTime_ = 0.0f;		//!< 振動時間

	/// <summary>
	/// Base local Y of the avatar root, which updateOffset writes every frame; the default -1
	/// lowers it by one unit.
	/// </summary>
	[SerializeField]
	public float offsetHeight = -1.0f;	//!< アバターの中心をどのくらいずらしておくか
	/// <summary>
	/// 振動
	/// </summary>
	public void activeShake()
	{
		shakeTime_ = shakeTimeMax_;
	}

	public void resetShake()
	{
		shakeTime_ = 0f;
	}

	/// <summary>
	/// オフセットを更新する.
	/// </summary>
	private void updateOffset()
	{
		// While shaking, each frame adds a random offset of length shakeScale_ to the base
		// position. Example: 0.125 seconds at a 1/60 second delta is about 8 frames of 0.025 unit
		// jitter.
		if( 0.0f < shakeTime_ ) {
			shakeTime_ -= Common.AppTime.DeltaTime;
			Vector3 offset = MathUtil.RandomVector().normalized * shakeScale_;
			avatarObj_.transform.localPosition = new Vector3(0.0f, offsetHeight) + offset;
			if( shakeTime_ < 0.0f ) {
				shakeTime_ = 0.0f;
			}
		} else {
			avatarObj_.transform.localPosition = new Vector3(0.0f, offsetHeight);
		}
	}

	//---------------------------------------------
	// SPスキル
	//---------------------------------------------
	/// <summary>
	/// SPスキルの発動判定を有効化.
	/// </summary>
	public void activateSpSkill(bool active)
	{
		// Toggles every SP attack attachment from the provider.
		List<Common.Avatar.AvatarAssetsCache.AttachmentParts> parts = provider_.getAllSpAttack();
		foreach (Common.Avatar.AvatarAssetsCache.AttachmentParts parts_ in parts)
		{
			parts_.setActive(active);
		}
	}

	/// <summary>
	/// SPスキル関連のコールバック設定
	/// </summary>
	public void setupSpSkillCallback(SpAttackEvent.SpAttackEventCallback eventCallback, SpAttackEvent.SpAttackSoundEventCallback soundCallback, SpAttackEvent.SpAttackEffectCallBack effectCallBack = null )
	{
		// The event and sound callbacks both go to setSpAttackCallBack, chosen by their delegate
		// types. The effect callback may be null.
		provider_.setSpAttackCallBack( eventCallback, false );
		provider_.setSpAttackCallBack( soundCallback, false );
		provider_.setSpEffectCallBack( effectCallBack, false );
	}

	/// <summary>
	/// アレターモーション.
	/// </summary>
	public void enableAltShotMode(bool enable)
	{
		// Disabling reverts to the normal animations, the same revert that both finish requests
		// perform.
		if (enable)
		{
			provider_.applyAlterAnimation(AvatarAnimation.AlterType.SpComboShot);
		}
		else
		{
			provider_.revertAlterAnimation();
		}
	}

	//-----------------------------------
	// Vernier Node Check
	//-----------------------------------

	/// <summary>
	/// ベルニアノード保存用の辞書
	/// </summary>
	/// このクラスでは必要になったらトレイルの種類だらけになるかもしれないが、
	/// マスターデータ化するのはやめておく
	/// signal: "@ver_"を抜かした文字列を規定とする。
	private Dictionary<VernierTrailType, List<GameObject>> vernierNodeList_ 
		= new Dictionary<VernierTrailType, List<GameObject>>();
	private const string VernierNodePrefix = "@ver";
	private const int VernierIndexBegin = 1;
	private const int VernierIndexMax = 6;

	/// <summary>
	/// ベルニアノード収集
	/// </summary>
	private void findVernierNode(Transform trs)
	{
		// Lists are appended to and never cleared here, so a second call would add the same nodes
		// again.
		foreach (VernierTrailType type in Enum.GetValues(typeof(VernierTrailType)))
		{
			if (!vernierNodeList_.ContainsKey(type))
				// キー追加
				vernierNodeList_.Add(type, new List<GameObject> ());

			int intType = (int)type;
			// add 1..6
			for (int i = VernierIndexBegin; i < (VernierIndexMax + 1); i++)
			{
				string nodeName = VernierNodePrefix + "_" + intType + i;

				// Missing indices are skipped, so a list can hold anywhere from none to six nodes.
				Transform child = Util.FindChildTrans(trs, nodeName);
				if( null != child ){
					vernierNodeList_[type].Add( child.gameObject );
				}
			}
		}
	}

	/// <summary>
	/// ベルニア演出ON
	/// </summary>
	public void setEnableVernierTrail( CutDemoManager.CutType cutType, bool enable )
	{
		// Enabling depends on the cut type; disabling always turns off both trail types.
		if( enable ){
			enableVernierTrail( cutType );
		} else {
			this.disableVernierTrail();
		}
	}

	/// <summary>
	/// ベルニア演出ON
	/// </summary>
	private void setEnableVernierTrail( List<VernierTrailType> targetTypeList, bool enable)
	{
		// ベルニア演出を有効化
		foreach( KeyValuePair<VernierTrailType, List<GameObject>> pair in vernierNodeList_ ){
			// Only the "Trail_eff" child under each vernier node is toggled; nodes without one are
			// skipped.
			if( targetTypeList.Contains(pair.Key) ){
				//pair.Key に当てはまるノードを処理する。
				foreach( GameObject go in pair.Value )
				{
					Transform child = Util.FindChildTrans( go.transform, "Trail_eff" );
					if( null != child ){
						child.gameObject.SetActive( enable );
					}
				}
			}
		}
	}

	private void enableVernierTrail(CutDemoManager.CutType cutType)
	{
		// 演出に対応する種類を決めて、まとめて決める。
		List<VernierTrailType> targetTypeList = new List<VernierTrailType>();
		// The stage end cut enables only Normal trails and leaves ExcludeStageResult trails
		// unchanged. Every other cut type enables both.
		if (cutType == CutDemoManager.CutType.StageEnd) {
			targetTypeList.Add(VernierTrailType.Normal);
		} else{
			targetTypeList.Add(VernierTrailType.Normal);
			targetTypeList.Add(VernierTrailType.ExcludeStageResult);
		}
		setEnableVernierTrail(targetTypeList, true);
	}

	/// <summary>
	/// ベルニア演出Off
	/// </summary>
	private void disableVernierTrail()
	{
		// 演出に対応する種類を決めて、まとめて決める。
		List<VernierTrailType> targetTypeList = new List<VernierTrailType>();

		targetTypeList.Add(VernierTrailType.Normal);
		targetTypeList.Add(VernierTrailType.ExcludeStageResult);

		setEnableVernierTrail(targetTypeList, false);
	}

	/// <summary>
	/// ベルニア演出のリセット
	/// </summary>
	public void resetVernierTrail()
	{
		// Clears the points of the first TrailRenderer found under each vernier node, so the next
		// trail starts from the current position.
		foreach( KeyValuePair<VernierTrailType, List<GameObject>> pair in vernierNodeList_ ){
			foreach( GameObject go in pair.Value ){
				TrailRenderer trailRenderer = go.GetComponentInChildren<TrailRenderer>(); 
				if( null != trailRenderer ){
					trailRenderer.Clear();
				}
			}
		}
	}

	//---------------------------------------------
	// パラメータ変数
	//---------------------------------------------
	/// <summary>
	/// ジャストカウント用ステートチェック変数
	/// </summary>
	private UnitCtrl.Skill.JustCounts armOptionPartsStateChecker_ = new UnitCtrl.Skill.JustCounts();
	/// <summary>
	/// Arm and leg checkers, each fed its own option part state number every frame.
	/// </summary>
	private UnitCtrl.Skill.JustCounts legOptionPartsStateChecker_ = new UnitCtrl.Skill.JustCounts();

	//---------------------------------------------
	// 移動系モーション
	//---------------------------------------------
	PMath.SmoothLinedSamplerVector2 blendVectorSample = new PMath.SmoothLinedSamplerVector2( 3 );
	/// <summary>
	/// calcBlendVector averages the direction from the sampler built with 3 and the force from the
	/// one built with 5.
	/// </summary>
	PMath.SmoothLinedSamplerFloat blendScaleSample = new PMath.SmoothLinedSamplerFloat( 5 );

	/// <summary>
	/// ステートブリンク　上半身.
	/// ※テクスチ書き換え
	/// </summary>
	public UnitGearBlinkCtrl BodyBlinkCtrl { get; private set; }

	/// <summary>
	/// ステートブリンク　腕.
	/// ※テクスチ書き換え
	/// </summary>
	public UnitGearBlinkCtrl ArmBlinkCtrl { get; private set; }

	/// <summary>
	/// ステートブリンク　脚.
	/// ※テクスチ書き換え
	/// </summary>
	public UnitGearBlinkCtrl LegBlinkCtrl { get; private set; }

	//---------------------------------------------
	// シャイニング
	//---------------------------------------------
	private UnitShiningCtrl unitShiningCtrl_;
	/// <summary>
	/// All three are created in the load callback and disposed in OnDestroy. The playShining
	/// methods therefore need setup to have completed.
	/// </summary>
	private UnitShiningCtrl spModelShiningCtrl_;
	private UnitTransAmCtrl spComboShiningCtrl_;

	/// <summary>
	/// シャイニング
	/// </summary>
	public UniRx.IObservable<UniRx.Unit> playShining( Color color, CancellationToken cancellationToken )
	{
		return unitShiningCtrl_.play( color, cancellationToken );
	}

	/// <summary>
	/// シャイニング
	/// </summary>
	public UniRx.IObservable<UniRx.Unit> playShining( Color color, float interval )
	{
		return unitShiningCtrl_.play( color, interval );
	}

	/// <summary>
	/// シャイニング
	/// </summary>
	public UniRx.IObservable<UniRx.Unit> playShiningSpModel( Color color, CancellationToken cancellationToken )
	{
		return spModelShiningCtrl_.play( color, cancellationToken );
	}

	/// <summary>
	/// シャイニング
	/// </summary>
	public UniRx.IObservable<UniRx.Unit> playShiningSpModel( Color color, float interval )
	{
		return spModelShiningCtrl_.play( color, interval );
	}

	/// <summary>
	/// シャイニング
	/// </summary>
	public UniRx.IObservable<UniRx.Unit> playShiningSpCombo( Color color, CancellationToken cancellationToken )
	{
		return spComboShiningCtrl_.play( color, cancellationToken );
	}

	/// <summary>
	/// OutLIneの本来のカラーを取りたい場合にどうぞ。
	/// </summary>
	public Color DefaultOutLineColor{
		// Returns the gray that setup sets and hands to the provider, not any color set on the
		// provider later.
		get { return this.outlineColor_; }
	}

}
