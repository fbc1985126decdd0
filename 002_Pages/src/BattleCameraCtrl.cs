/*
 * Drives a Unity battle camera that follows an owner transform and frames its lock-on target each
 * frame. Awake registers the first instance as the shared Instance and starts a small state
 * machine. Update runs the current phase unless time is paused. Only the update-camera phase moves
 * the camera; request flags switch it to and from a demo phase. Each camera frame reads target
 * data from the owner's lock controller, eases a delayed look-at target across target switches,
 * and turns the target distance into a 0..1 middle-range ratio. It then builds a distance offset,
 * look-at point and rotation, each blended toward its goal rather than snapped. Start loads tuning
 * from a parameter table, and public methods let other code set the owner, trigger attack zoom,
 * shake, speed particles and temporary interpolation presets.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using Core.Fx;
using UnityEngine;

public sealed class BattleCameraCtrl:MonoBehaviourEx
{
	/// <summary>
	/// Shared by every instance. Update compares it with lastStatus_ and, only when it changes,
	/// sets the camera angle to 60 or 13.5 and toggles the Battle speed-particle bit. While it is
	/// true, getOptionCameraDist returns camDist_.
	/// </summary>
	public static bool isEnableDefense;
	private bool lastStatus_;

	private OffScreenRenderer offscreenRenderer_;
	private Transform ownerTransform_;
	private UnitBase ownerUnit_;
	
	public UnitBase OwnerUnit{
		get{
			return ownerUnit_;
		}
	}
	//---------------------------------------------
	//--- 基本パラメータ
	//---------------------------------------------
	//--- カメラ距離
	[SerializeField]
	private float cameraDist_ = 4.0f;
	public float CameraDist {
		get {
			return cameraDist_;
		}
	}
	
	//--- カメラ角度
	[SerializeField]
	private float cameraAngle_ = 13.5f;
	//--- 注視点高さ
	[SerializeField]
	private float lookHeight_ = 0.5f;
	//--- 前から見るか
	[SerializeField]
	private bool fromForward_;
	//--- 向き固定するか
	[SerializeField]
	private bool skipQuatUpdate_;
	//--- 加算ノードを使用するかどうか
	[SerializeField]
	private bool useLookAtAddCamera_;
	//--- 注視点補間
	[SerializeField]
	private float lookAtLerpScaleShoot_ = 0.25f;
	//--- 回転補間
	[SerializeField]
	private float rotateLerpScale_ = 0.1f;
	//--- 座標補間
	[SerializeField]
	private float positionLerpScale_ = 0.25f;
	//--- 向き制御を遅延するかどうか
	[SerializeField]
	private bool useDelayTowardsAngle_ = true;
	//--- ターゲットに向き最大角度
	[SerializeField]
	private float towardsAngle_ = 360.0f;
	//--- ターゲットに向く時間
	[SerializeField]
	private float towardsAngleDelaySec_ = 1.5f;
	/// <summary>
	/// Kept in 0..1 by updateTowardsAngleRatio and multiplied into the per-frame turn cap in
	/// rotateLerpTowards, so a freshly spawned lock target slows how fast the camera may turn
	/// toward it.
	/// </summary>
	private float towardsAngleRatio_ = 1.0f;
	
	//--- カメラ角度上限
	[SerializeField]
	private float upLimitAngle_ = 45.0f;
	//--- 注視点高さ加算
	[SerializeField]
	private float lookHeightAdd_= 2.5f;
	//--- 注視点高さ加算 付加最大距離
	[SerializeField]
	private float lookHeightDist_ = 25.0f;
	//--- 注視点高さ加算 付加開始距離
	[SerializeField]
	private float lookHeightNearMin_ = 1.0f;
	//--- 注視点高さ加算 付加最大距離
	[SerializeField]
	private float lookHeightNearMax_ = 4.0f;
	//--- 注視点高さ加算 付加値
	[SerializeField]
	private float lookHeightAddValue_ = 1.25f;
	//--- 注視点高さ リセット速度
	[SerializeField]
	private float lookHeightResetRatio_ = 0.75f;
	//--- カメラ距離の調整値
	private float offsetCameraDist_;
	//--- 中距離までのカメラ距離の影響を受けるかどうか
	[SerializeField]
	private bool useMiddleRangeRatio_ = true;
	//--- 注視点を上げる中距離下限
	[SerializeField]
	private float middleRangeLower_;
	//--- 注視点を上げる中距離上限
	[SerializeField]
	private float middleRangeHigher_ = 12.0f;
	//--- カメラが引く距離の調整を行うかどうか
	[SerializeField]
	private bool useOffsetDist_ = true;
	//--- カメラ距離の調整値 補間速度
	[SerializeField]
	private float offsetDistLerpScale_ = 0.05f;
	//--- インに何かいる場合のみ計算
	[SerializeField]
	private bool useInsideCheck_;
	//--- 中距離の場合にカメラを寄せる距離を使うかどうか
	[SerializeField]
	private bool useMiddleRangeCameraDist_ = true;
	//--- カメラを寄せる率
	[SerializeField]
	private float middleRangeCameraRatio_ = 0.5f;
	//--- 敵が密集している場合にカメラを引く距離の調整を使うかどうか
	[SerializeField]
	private bool useEnemyInRangeDist_ = true;
	//--- 敵が密集しているか判定する範囲
	[SerializeField]
	private float enemyInRangeCheckDist_ = 12.0f;
	//--- 密集している敵が何体以上の場合にカメラを引くか判定する
	[SerializeField]
	private float enemyInRangeCameraDist_ = 10.0f;
	//--- ターゲットに危険な敵が設定されている場合にカメラを引く調整を使うかどうか
	[SerializeField]
	private bool useTargetCameraDist_ = true;
	//--- 画面サイズ内に画面割合
	[SerializeField]
	private bool useFrameAdjustDist_ = true;
	//--- 画面外に出ている場合のカメラを引く調整値の影響割合スケール
	[SerializeField]
	private float frameOutScale_ = 0.1f;
	//--- 画面内に入っている場合のカメラを引く調整値の影響割合スケール
	[SerializeField]
	private float frameInScale_ = 0.025f;
	//--- 画面外と判定を行う画面割合
	[SerializeField]
	private float frameOutRatio_ = 0.8f;
	//--- 画面内と判定を行う画面割合
	[SerializeField]
	private float frameInRatio_ = 0.6f;
	//--- ロック無し時の回転補間調整開始時間
	[SerializeField]
	private float nolockRotateStart_ = 1.0f;
	//--- ロック無し時の回転補間調整完了時間
	[SerializeField]
	private float nolockRotateEnd_ = 5.0f;
	//--- 中距離の場合にカメラ注視点オフセット補間
	[SerializeField]
	private float middleRangeLookAtLerpScale_ = 0.05f;
	/// <summary>
	/// Eased toward middleRangeRatio_ in updateLookAt. At 1 the look point gets no offset toward
	/// the target; at 0 it gets the full half-distance offset.
	/// </summary>
	private float middleRangeLookAtRatio_;
	/// <summary>
	/// Owner-to-delayed-target vector, captured only while no switch is pending; during a delayed
	/// switch it stays frozen so the look point does not jump to the new target.
	/// </summary>
	private Vector3 middleRangeLookAt_ = Vector3.zero;

	//--- 注視点補間設定リスト
	private List<string> lerpMode_ = new List<string>();
	/// <summary>
	/// Maps preset names to (lookAt, rotate, position) lerp scales; lerpMode_ orders the names, and
	/// its first entry is the preset in force.
	/// </summary>
	private Dictionary<string, Vector3> lerpScale_ = new Dictionary<string, Vector3>();
	/// <summary>
	/// Rotation reused when skipQuatUpdate_ is set, so the camera keeps its earlier facing instead
	/// of following the target or the move direction.
	/// </summary>
	private Quaternion prevLastQuat_ = Quaternion.identity;

	//---------------------------------------------
	//--- 攻撃時の調整
	//---------------------------------------------
	//--- 攻撃時カメラ距離ミニマム
	[SerializeField]
	private float atkCamDistMin_ = 0.0f;
	//--- 攻撃時の距離調整幅
	[SerializeField]
	private float atkCamDistLevel_ = 2.0f;
	//--- 攻撃時カメラ距離補間速度
	[SerializeField]
	private float atkCamDistLerpScale_ = 0.5f;
	//--- 攻撃時カメラ座標補間速度
	[SerializeField]
	private float atkCamPosLerpScale_ = 0.75f;
	//--- 攻撃時カメラ座標補間速度
	[SerializeField]
	private float atkCamResetTime_ = 0.125f;

	//攻撃距離アクティブ状態
	private bool useAttackCamera_ = false;
	//攻撃カメラ更新時間
	private float atkCamActivateTime_ =  0.0f;
	//アクティブ状態のときの攻撃呼び出し回数
	private int atkCamActivateCallCount_ = 0;
	
	/// <summary>
	/// Extra look height while the camera is close to the owner: it rises at once inside
	/// lookHeightNearMax_ and decays toward zero outside it.
	/// </summary>
	private float nearDistHeight_;
	
	/// <summary>
	/// When set, overrideCamera may replace the computed pose with the avatar's add_camera node
	/// while the owner attacks.
	/// </summary>
	[SerializeField]
	private bool enableOverrideCamera_;

	/// <summary>
	/// Off follows the normal camera, ToOverride blends toward the node over overrideSecStartMax_,
	/// On pins the camera to the node, and ToDefault blends back over overrideSecEndMax_ while that
	/// state is set.
	/// </summary>
	private enum OverrideState{
		Off,
		ToOverride,
		On,
		ToDefault,
	}

	//デフォルトに戻る時間
	//オーバーライド時間
	[SerializeField]
	private float overrideSecStartMax_ = 0.5f;
	[SerializeField]
	private float overrideSecEndMax_ = 0.25f;
	/// <summary>
	/// Seconds spent in a ToOverride or ToDefault blend; divided by the matching maximum to give
	/// the 0..1 blend factor.
	/// </summary>
	private float overrideSec_;

	/// <summary>
	/// Also read by getFrameAdjustDist, which only grows the off-screen pull-back while this is
	/// Off.
	/// </summary>
	private OverrideState overrideState_ = OverrideState.Off;
	
	//--- 注視点
	private Vector3 targetPosition_ = Vector3.zero;
	//--- スイッチング時間
	[SerializeField]
	private float switchTargetDelay_ = 0.5f;
	/// <summary>
	/// Reset every frame by updateDelayedTarget to switchTargetDelay_, or to 0 when the lock
	/// controller asks for an immediate target, which makes switches complete at once.
	/// </summary>
	private float switchTargetCurrentDelay_;
	//--- スイッチング補間の有効
	private bool isDelayedTarget_;
	//--- スイッチングのトリガー
	private bool isDelayedTargetTrigger_;
	//--- スイッチング後のクリアが間に合わない場合に省略する
	[SerializeField]
	private bool useDelaySkip_ = true;
	//--- 再スイッチング時間補間
	[SerializeField]
	private float retargetTimeRatio_ = 0.25f;
	//--- 到達済み前回ターゲット
	private TargetBase delayedTarget_; //ターゲットの参照が外れるのを防ぐため、内部で参照保持
	//--- 試用済み次ターゲット
	private TargetBase requestedDelayedTarget_;
	/// <summary>
	/// Seconds left before the look-at target finishes moving to a newly locked target; it only
	/// counts down while the same new target stays requested.
	/// </summary>
	private float switchTargetTime_;

	/// <summary>
	/// Set by skipDelayTarget() or by a Receiver state; with useDelaySkip_ the next switch
	/// completes immediately and the flag is then cleared.
	/// </summary>
	private bool skipDelayTarget_;

	//--- 注視点補間
	[SerializeField]
	private float delayedLerpScale_ = 0.2f;
	//--- 注視点補間
	[SerializeField]
	private float targetPositionLerpScale_ = 0.2f;

	//--- スイッチング注視点
	private Vector3 delayedPosition_ = Vector3.zero;
	/// <summary>
	/// Target position reported by the lock controller this frame; delayedPosition_ copies it
	/// whenever the locked target is the one already tracked.
	/// </summary>
	private Vector3 lastTargetPosition_ = Vector3.zero;
	private Vector3 prevPosition = Vector3.zero;

	/// <summary>
	/// Smoothed point the camera looks at; it also stands in for the owner position when no owner
	/// transform is set.
	/// </summary>
	private Vector3 lookAtPosition_ = Vector3.zero;
	//--- 注視点補間の無効トリガーコマンド
	private bool enableUpdateOptionCameraDist_;
	
	/// <summary>
	/// Fixed camera distance returned by getOptionCameraDist while isEnableDefense is true.
	/// </summary>
	public float camDist_ = 30.0f;

	//--- スケール
	private float targetDist_;
	/// <summary>
	/// Distance from the owner to delayedPosition_, refreshed in updateDelayedTarget; it feeds the
	/// middle-range ratio and the target and middle-range pull-backs.
	/// </summary>
	private float delayedDist_;

	/// <summary>
	/// Signed pitch chosen in shootRangeCamera; convertDirection undoes it so input directions stay
	/// level.
	/// </summary>
	private float cameraRollAngle_;

	//--- キャラチェンジ演出中は取る場合は外部から指定
	private float middleRangeRatio_;
	
	/// <summary>
	/// Avatar node named "add_camera", found in resetOwner; used as a look-at offset and as the
	/// pose for the attack override.
	/// </summary>
	private Transform lookAtNode_;

	/// <summary>
	/// Both FlagType bits set: Battle is bit 0, SP is bit 1.
	/// </summary>
	private const uint AllFlag = 3u;
	/// <summary>
	/// Bit set of reasons that want the speed particle shown; the particle object is active while
	/// any bit is set.
	/// </summary>
	private uint speedParticleFlag_;
	public enum FlagType{
		Battle,
		SP,
	}
		
	//--- エフェクト
	[SerializeField]
	private GameObject speedEffect_;

	/// <summary>
	/// Exists only while the owner is the current player. enableSpeedParticle returns early while
	/// it is null, so flag changes made then are not stored.
	/// </summary>
	private ParticleSystem speedParticle_;

	//--- カメラシェイカー
	[SerializeField]
	private Fx.CameraShaker cameraShaker_;
	
	[SerializeField]
	private bool isRequestDemoCamera_;

	[SerializeField]
	private bool isRequestBattleCamera_;
	
	#region MyFSM
	
	/// <summary>
	/// Empty subclass of the shared state machine; each phase below is a method that receives INIT,
	/// UPDATE or TERM and returns 0.
	/// </summary>
	private class MyFSM : StateMachineBase.FSMBase
	{
	}
	
	private MyFSM state_;
	
	#endregion
	
	//--- インスタンス開示
	private static BattleCameraCtrl instance_g;
	
	/// <summary>
	/// Holds the first instance that ran Awake; OnDestroy sets it back to null.
	/// </summary>
	public static BattleCameraCtrl Instance {
		get {
			return instance_g;
		}
	}

	#region UnityObjectMessage
	
	/// <summary>
	/// Caches the Camera and forces a skybox clear. The state machine starts directly in
	/// phaseUpdateCamera, so the camera moves as soon as setOwner supplies a transform.
	/// </summary>
	void Awake()
	{
		if(null == instance_g) {
			instance_g = this;
		}
		
		camera_ = this.GetComponent<Camera>();
		camera_.clearFlags = CameraClearFlags.Skybox;
		//初期のシーンに戻った時に何度もまわらないように
		isRequestDemoCamera_=false;
		isRequestBattleCamera_=false;

		speedParticleFlag_=0;

		//--- 初期化
		state_	= new MyFSM();
		state_.transition(phaseUpdateCamera);
	}

	/// <summary>
	/// Adds an OffScreenRenderer to this object. Its setup callback parents the created transform
	/// under trans as the first child and copies trans's layer onto that transform's direct
	/// children. Does nothing before Awake has cached the Camera.
	/// </summary>
	public void setupOffScreenRenderer(Transform trans){
		if(null == camera_){
			return;
		}
		//--- 演出用オフスクリーン
		//brief 決められたレイヤーのみを独自にレンダリングするコンポーネント
		// RenderTexturize then move a render target of camera component there.
		offscreenRenderer_ = this.gameObject.AddComponent<OffScreenRenderer>();
		offscreenRenderer_.setup((r) => {
			//Set user setted layer.
			r.SetParent(trans, false);
			r.SetAsFirstSibling();
			//レイヤーコピー
			foreach(Transform t in r){
				t.gameObject.layer = trans.gameObject.layer;
			}
		});
	}

	/// <summary>
	/// Reads a few values from the battle defines when present, with any nonzero
	/// cameraUseAddCameraNode enabling the add-node offset, then loads the full parameter table.
	/// The switch delay is seeded so the first switch uses the configured delay.
	/// </summary>
	void Start()
	{
		BattleDefines defines	= Battle.Instance.Defines;
		if(null != defines) {
			towardsAngle_		= defines.getValue("cameraTowardsAngle");
			towardsAngleDelaySec_= defines.getValue("cameraTowardsAngleDelaySec");
			
			useLookAtAddCamera_ = !(0.0f == defines.getValue("cameraUseAddCameraNode"));
		}
		
		setupParameters();

		switchTargetCurrentDelay_ = switchTargetDelay_;
		//カメラスイッチャーにＯＮの通知
		BattleCameraSwitcher.Instance.battleCameraOn();
	}
	
	/// <summary>
	/// Clears the shared instance whenever any BattleCameraCtrl is destroyed, so Instance reads
	/// null afterwards.
	/// </summary>
	void OnDestroy()
	{
		if(null != instance_g) {
			instance_g = null;
		}
	}
	
	/// <summary>
	/// While Time.timeScale is zero everything is skipped, including the defense check, which then
	/// runs on the first unpaused frame.
	/// </summary>
	void Update()
	{
		//ポーズ中は何もしない
		if(Time.timeScale == 0.0f){
			return;
		}

		//敵と防衛対象違いを検知
		if(lastStatus_!=isEnableDefense){
			if(isEnableDefense){
				cameraAngle_=60;
				enableSpeedParticle(false,FlagType.Battle);
	
			}else{
				cameraAngle_=13.5f;
				enableSpeedParticle(true,FlagType.Battle);
				
			}
			lastStatus_=isEnableDefense;
		}
		state_.update();
	}
	
	#endregion

	/// <summary>
	/// Idle phase that moves nothing and waits for either request flag; it checks both flags in the
	/// same UPDATE.
	/// </summary>
	private int phaseNone(int state)
	{
		switch(state) {
		case StateMachineBase.FSMBase.eState.INIT:
			break;
		case StateMachineBase.FSMBase.eState.UPDATE:
			if(isRequestBattleCamera_){
				isRequestBattleCamera_ = false;
				state_.transition(phaseUpdateCamera);
			}
			//デモカメラを有効化された
			if(isRequestDemoCamera_){
				isRequestDemoCamera_ = false;
				state_.transition(phaseDemoCamera);
			}
			break;
		case StateMachineBase.FSMBase.eState.TERM:
			break;
		}
		return 0;
	}

	private float waitTimer_=0;
	/// <summary>
	/// Leaves the transform to other code; only a battle request returns the camera to
	/// phaseUpdateCamera.
	/// </summary>
	private int phaseDemoCamera(int state)
	{
		switch(state) {
		case StateMachineBase.FSMBase.eState.INIT:
			waitTimer_=5.0f;
			break;
		case StateMachineBase.FSMBase.eState.UPDATE:
			if(isRequestBattleCamera_){
				isRequestBattleCamera_ = false;
				state_.transition(phaseUpdateCamera);
			}
			break;
		case StateMachineBase.FSMBase.eState.TERM:
			break;
		}
		return 0;
	}

	/// <summary>
	/// The only phase that moves the camera, and only once an owner transform is set. A demo
	/// request is handled after this frame's update.
	/// </summary>
	private int phaseUpdateCamera(int state)
	{
		switch(state) {
		case StateMachineBase.FSMBase.eState.INIT:
			break;
		case StateMachineBase.FSMBase.eState.UPDATE:
			if(null != ownerTransform_) {
				updateUnitCamera();
			}
			if(isRequestDemoCamera_){
				isRequestDemoCamera_ = false;
				state_.transition(phaseDemoCamera);
			}
			break;
		case StateMachineBase.FSMBase.eState.TERM:
			break;
		}
		return 0;
	}

	/// <summary>
	/// The call order matters: updateDelayedTarget refreshes delayedDist_, updateMiddleRangeRatio
	/// turns that into middleRangeRatio_, and shootRangeCamera uses the ratio for offsets and turn
	/// speed. Assumes ownerUnit_ is set whenever the owner transform is.
	/// </summary>
	private void updateUnitCamera()
	{
		middleRangeRatio_ = 1.0f;

		UnitLockCtrl lockCtrl = ownerUnit_.LockCtrl;
		if(null != lockCtrl) {
			lastTargetPosition_ = lockCtrl.getLastTargetPositionAlias();
			
			targetDist_ = lockCtrl.getTargetDistAlias();
			
			//向き制御を遅延する
			updateTowardsAngleRatio(lockCtrl.getLockTargetAlias());
		} else {
			//--- 現在の自分からターゲットまでの距離
			targetDist_ = (targetPosition_ - getOwnerPosition()).magnitude;
		}

		UnitMainCtrl mainCtrl = ownerUnit_.MainCtrl;
		// A Receiver state makes the next target switch complete without delay.
		if(null != mainCtrl && mainCtrl.Receiver){
			skipDelayTarget_ = true;
		}
		
		updateDelayedTarget(lockCtrl);
		updateMiddleRangeRatio();

		//撃っている間はカメラ座標をプレイヤー位置に固定
		shootRangeCamera();
		
		updateSpeedParticle();
		updateOptionCameraDist();
	}

	//--- Global Param 変更可能にする
	public void setEnableOptionCameraDist(bool enable)
	{
		enableUpdateOptionCameraDist_ = enable;
	}

	/// <summary>
	/// Eases cameraDist_ by 5% of the gap per frame and snaps once within 0.01; for example, going
	/// from 4 toward 8 gives 4.2 on the first frame. Runs only after
	/// setEnableOptionCameraDist(true).
	/// </summary>
	private void updateOptionCameraDist()
	{
		if(enableUpdateOptionCameraDist_) {
			float optionDist = getOptionCameraDist();
			if(cameraDist_ != optionDist) {
				cameraDist_ = Mathf.Lerp(cameraDist_, optionDist, 0.05f);
				if(Mathf.Abs(cameraDist_ - optionDist) < 0.01f) {
					cameraDist_ = optionDist;
				}
			}
		}
	}

	/// <summary>
	/// Stops the option easing and snaps cameraDist_ back to the table's base distance.
	/// </summary>
	public void resetOptionCameraDist()
	{
		enableUpdateOptionCameraDist_ = false;
		
		BattlecameraparameterTableAccessor table = 
			BattlecameraparameterTableAccessor.Instance;
		
		cameraDist_ = table.getValue("cameraDist");
	}

	/// <summary>
	/// With a lock target, the ratio is the target's alive time over towardsAngleDelaySec_, capped
	/// at 1; 0.75 s alive with a 1.5 s delay gives 0.5. With no target, or a non-positive delay, it
	/// eases back to 1 by 10% per frame and snaps once above 0.999.
	/// </summary>
	private void updateTowardsAngleRatio(TargetBase target)
	{
		if(useDelayTowardsAngle_){
			if((null != target) && (0.0f < towardsAngleDelaySec_)){
				towardsAngleRatio_ = Mathf.Min(target.getUnitBase().AliveTime, towardsAngleDelaySec_) / towardsAngleDelaySec_;
			} else if(towardsAngleRatio_ < 1.0f){// ターゲットいない
				towardsAngleRatio_ = Mathf.Lerp(towardsAngleRatio_, 1.0f, 0.1f);
				if(0.999f < towardsAngleRatio_) {
					towardsAngleRatio_ = 1.0f;
				}
			}
		}
	}
	
	/// <summary>
	/// Yields 0 at or below middleRangeLower_ and 1 at or beyond middleRangeHigher_; with bounds 0
	/// and 12, a delayed distance of 6 gives 0.5. It stays 1 with no lock target or during a
	/// character change, which turns off the middle-range offsets.
	/// </summary>
	private void updateMiddleRangeRatio()
	{
		//--- 中距離用割合
		middleRangeRatio_ = 1.0f;
		if(!useMiddleRangeRatio_){
			return;
		}
		//--- 敵がいる場合
		if(null != ownerUnit_){
			UnitMainCtrl mainCtrl = ownerUnit_.MainCtrl;
			if(null != mainCtrl && mainCtrl.isExecuteCharaChange){
				return;
			}
			UnitLockCtrl lockCtrl = ownerUnit_.LockCtrl;
			if(null != lockCtrl && null != lockCtrl.getLockTarget()){
				middleRangeRatio_ = Mathf.InverseLerp(0.0f, (middleRangeHigher_ - middleRangeLower_), (delayedDist_ - middleRangeLower_));
			}
		}
	}
	
	//--- 注視点の高さ調整
	private float updateLookHeight(float lookHeight)
	{
		//--- カメラ退避時の計算
		if(0.0f < offsetCameraDist_) {
			// Raises the look point as the camera backs off: with lookHeightAdd_ 2.5 and
			// lookHeightDist_ 25, an offset of 5 adds 0.5. Lerp clamps, so larger offsets add the
			// full amount.
			lookHeight  += Mathf.Lerp(0.0f, lookHeightAdd_, offsetCameraDist_ / lookHeightDist_);
		}

		// Inside lookHeightNearMin_ the lift takes the full lookHeightAddValue_. Between the near
		// bounds it falls linearly: bounds 1 and 4, value 1.25 and distance 2.5 give 0.625. Near
		// the owner the value only rises; beyond lookHeightNearMax_ it decays by DeltaTime times
		// lookHeightResetRatio_.
		float distance = (getOwnerPosition() - this.transform.position).magnitude;
		if(distance < lookHeightNearMin_){
			if(nearDistHeight_ < lookHeightAddValue_){
				nearDistHeight_ = lookHeightAddValue_;
			}
		}else if(distance < lookHeightNearMax_){
			float v = Mathf.Lerp(lookHeightAddValue_, 0.0f, (distance - lookHeightNearMin_) / (lookHeightNearMax_ - lookHeightNearMin_));
			if(nearDistHeight_ < v){
				nearDistHeight_ = v;
			}
		}else{
			nearDistHeight_ = Mathf.Lerp(nearDistHeight_, 0.0f, AppTime.DeltaTime * lookHeightResetRatio_);
		}
		lookHeight += nearDistHeight_;

		return lookHeight;
	}

	//--- カメラ距離の調整
	private void updateOffsetDist()
	{
		float lerpScale = offsetDistLerpScale_;
		// Expires the attack zoom first, so a lapsed attack no longer shortens this frame's
		// offset.
		updateAttackCamera();

		float offsetDist = 0.0f;
		// Without a lock target the offset eases back to zero.
		if(useOffsetDist_ && null != ownerUnit_ && null != ownerUnit_.MainCtrl) {
			//--- ロック対象が画面に入ってる状態で、判定すると自然にみえる
			UnitLockCtrl lockCtrl = ownerUnit_.LockCtrl;
			if(null != lockCtrl && null != lockCtrl.getLockTarget()) {
				float adjustFrameDist = getFrameAdjustDist();
				// When the delayed target is on screen, or the check is off, the result is the
				// largest of the three pull-backs plus the framing value; middle 1.5, crowd 6,
				// target 1.5 and framing 0.2 give 6.2. Otherwise only the framing value applies.
				if(!useInsideCheck_ || (useInsideCheck_ && isInsideScreenPosition(delayedPosition_))) {
					float middleRangeCameraDist = getMiddleRangeCameraDist();
					float enemyInRangeDist		= getEnemyInRangeDist();
					float targetCameraDist		= getTargetCameraDist();

					offsetDist = Mathf.Max(middleRangeCameraDist, Mathf.Max(enemyInRangeDist, targetCameraDist) ) + adjustFrameDist;
				} else {
					offsetDist = adjustFrameDist;
				}
				//攻撃距離時の状態を取得
				if(checkActiveAttackCamera()){
					// Attack zoom shortens the offset and switches to its own lerp scale.
					offsetDist = calcAttackCameraDist(offsetDist);
					lerpScale = atkCamDistLerpScale_;

				}
			}
		}
		// Blends by a fixed fraction per frame, not scaled by frame time.
		offsetCameraDist_ = Mathf.Lerp(offsetCameraDist_, offsetDist, lerpScale);
	}

	//--- 攻撃時カメラの調整
	private void updateAttackCamera()
	{
		// The zoom only counts down while the owner is not in the Attack state, so it lasts
		// atkCamResetTime_ past the last attacking frame; when it expires, the hit count also
		// resets.
		if(useAttackCamera_){
			PlayerActionCtrl	actionCtrl		= ownerUnit_.ActionCtrl;
			if(null != actionCtrl){
				if(actionCtrl.getAttackState() != PlayerActionCtrl.AttackState.Attack){
					atkCamActivateTime_ -= AppTime.DeltaTime;
					if(atkCamActivateTime_ <= 0){
						useAttackCamera_ = false;
						atkCamActivateTime_ = 0.0f;
						atkCamActivateCallCount_ = 0;
					}
				}
			}
		}
	}

	//--- 攻撃時呼び出し回数分だけカメラを近寄らせる
	//--- 近過ぎもアレだけどｗ
	//--- 戻りの時間をアタック状態から少し伸ばしておく。
	private float calcAttackCameraDist(float defaultDist){
		// Each counted hit pulls in by atkCamDistLevel_, floored at atkCamDistMin_; an offset of
		// 5, two hits, level 2 and minimum 0 give 1.
		return Mathf.Max( (defaultDist - (atkCamActivateCallCount_ * atkCamDistLevel_)), atkCamDistMin_);
	}

	//--- 攻撃した場合に呼ばれる
	public void activateAttackCamera(UnitBase unit, UnitBase target){
		// Counts only attacks by the owner on its current lock target; each one restarts the timer
		// and adds one zoom step.
		if(unit == ownerUnit_){
			UnitLockCtrl lockCtrl = ownerUnit_.LockCtrl;
			if(null != lockCtrl){
				TargetBase lockTarget = lockCtrl.getLockTarget();
				//ターゲットと攻撃するキャラが同じかどうか
				if(null != lockTarget && target ==lockTarget.getUnitBase()){
					useAttackCamera_ = true;
					atkCamActivateTime_ = atkCamResetTime_;//アクティブ状態になる秒数
					atkCamActivateCallCount_++;//何度か攻撃することによってカメラを近づかせる
				}
			}
		}
	}

	private bool checkActiveAttackCamera(){
		return useAttackCamera_;
	}

	//--- 攻撃時はすばやくカメラを戻す
	private float getPositionLerpScale(){
		// Used for the distance blend in shootRangeCamera, not for rotation.
		if(checkActiveAttackCamera()){
			return atkCamPosLerpScale_;
		}
		return positionLerpScale_;
	}


	//--- 中間距離ならカメラを寄せる
	private float middleRangeCameraDist_;
	private float getMiddleRangeCameraDist()
	{
		middleRangeCameraDist_ = 0.0f;
		
		if(useMiddleRangeCameraDist_) {
			// Distance 6, ratio 0.5 and middleRangeRatio_ 0.5 give 6 * 0.5 * 0.5 = 1.5; the result
			// is 0 whenever middleRangeRatio_ is 1.
			middleRangeCameraDist_ = delayedDist_ * middleRangeCameraRatio_ * (1.0f - middleRangeRatio_);
		}

		return middleRangeCameraDist_;
	}

	//--- 近距離に敵がまとまっている場合には、カメラを少し寄せる
	private float enemyInRangeDist_;
	private float getEnemyInRangeDist()
	{
		enemyInRangeDist_ = 0.0f;

		//--- 中距離の場合は動かない
		//--- 誰もいない場合は動かない
		if(useEnemyInRangeDist_ && middleRangeRatio_ < 1.0f && !ownerUnit_.MainCtrl.isExecuteCharaChange) {
			UnitManager unitMgr = UnitManager.Instance;
			if(null != unitMgr){
				int enemyCount = unitMgr.countEnemyInRange(delayedPosition_, enemyInRangeCheckDist_);
				//--- 自分もカウントされるので２からスタート
				if(2 <= enemyCount) {
					// Pulls back by the gap between the crowd distance and the base distance, for
					// example 10 - 4 = 6; if cameraDist_ is larger, the result is negative and
					// cannot beat a zero from the other terms.
					enemyInRangeDist_ = enemyInRangeCameraDist_ - this.cameraDist_;
				}
			}
		}

		return enemyInRangeDist_;
	}

	//--- ターゲットに応じたカメラ位置調整
	private float targetCameraDist_;
	private float getTargetCameraDist()
	{
		targetCameraDist_ = 0.0f;
		
		// Uses the tracked delayed target rather than the live lock target, so this pull-back
		// follows the camera's switch timing.
		if(useTargetCameraDist_ && !ownerUnit_.MainCtrl.isExecuteCharaChange && null != delayedTarget_) {
			UnitBase owner = delayedTarget_.getUnitBase();
			if(null != owner && null != owner.EnemyBase) {
				EnemyParams param = owner.EnemyBase.enemyParams;

				float cameraDist	= param.cameraDist;
				float cameraStart	= param.cameraStart;
				float cameraFix		= param.cameraFix;

				// A zero cameraDist turns this off for that enemy. Inside cameraFix the full value
				// applies, and it fades linearly to 0 at cameraStart; distance 3, fix 5, start 10
				// and a target 7.5 away give 1.5.
				if(cameraDist != 0.0f) {
					if(delayedDist_ < cameraFix) {
						targetCameraDist_ = cameraDist;
					} else if(delayedDist_ < cameraStart) {
						targetCameraDist_ = Mathf.Lerp(cameraDist, 0.0f, (delayedDist_ - cameraFix) / (cameraStart - cameraFix));
					}
				}
			}
		}

		return targetCameraDist_;
	}

	//--- 画面外に出そうになっている場合にカメラを引く距離の調整をどの程度実行するか
	private float frameAdjustDist_;
	private float frameDistRatio_;
	private float getFrameAdjustDist()
	{
		//--- 画面サイズ補正を使うなら
		if(useFrameAdjustDist_) {
			// Only grows with no character change, no override and the target not in the middle
			// range.
			bool isTarget = false;

			//--- キャラチェンジ演出になっていない
			//--- 誰もいない場合は動かない
			if(!ownerUnit_.MainCtrl.isExecuteCharaChange && (overrideState_ == OverrideState.Off) && 1.0f <= middleRangeRatio_) {
				isTarget = true;
			}

			//--- フレーム内判定
			float frameRatio = getFrameDistRatio(getOwnerPosition());
			// Hysteresis: the pull-back grows while the owner is at or past frameOutRatio_
			// off-centre and shrinks once it is inside frameInRatio_, so between the two ratios it
			// holds. It has no upper bound, is clamped at 0, and persists until it shrinks,
			// resetCamera runs, or the feature is turned off.
			if(isTarget && frameOutRatio_ <= frameRatio) {
				//--- 画面外に出ているので、引き調整値を加算
				frameAdjustDist_ += (frameOutScale_ * AppTime.DeltaRatio);
			} else if(frameRatio < frameInRatio_ && 0.0f < frameAdjustDist_) {
				//--- 画面内に入ったので、調整値を減算
				frameAdjustDist_ -= (frameInScale_ * AppTime.DeltaRatio);
				if(frameAdjustDist_ < 0.0f) {
					frameAdjustDist_ = 0.0f;
				}
			}
			frameDistRatio_ = frameRatio;
		} else {
			frameAdjustDist_ = 0.0f;
		}

		return frameAdjustDist_;
	}


	//--- 水平に置いた場合、xが0なら正面
	private float getFrameDistRatio(Vector3 position)
	{
		// Camera-space x is the sideways offset and z the depth, so the ratio compares sideways
		// offset with depth; a point at zero depth divides by zero.
		Camera targetCamera = GetComponent<Camera>();
		Vector3 cameraPosition = targetCamera.worldToCameraMatrix.MultiplyPoint(position);
		// The horizontal offset in camera space is divided by the tangent of fieldOfView and then
		// by depth, giving how far off-centre the position sits. fieldOfView is converted from
		// degrees to radians before Tan.
		float centerRatio = Mathf.Abs(cameraPosition.x / Mathf.Tan(targetCamera.fieldOfView * Mathf.Deg2Rad));
		
		return Mathf.Abs(centerRatio / cameraPosition.z);
	}

	//カメラ注視点の調整
	private void updateLookAt(float lookHeight)
	{
		// During a delayed switch the frozen offset is scaled by remaining time over delay, so it
		// fades from full to nothing as the timer runs down.
		float middleRangeLookAtScaile = 1.0f;
		if(isDelayedTarget_) {
			if(switchTargetCurrentDelay_ > 0.0f){
				middleRangeLookAtScaile = switchTargetTime_ / switchTargetCurrentDelay_;
			}
		} else {
			if(isDelayedTargetTrigger_){
				// A completed switch restarts the ratio at 1, removing the offset so it eases back
				// in toward the new target.
				middleRangeLookAtRatio_ = 1.0f;
			}
			//--- 注視点オフセットは中距離だけ調整する
			middleRangeLookAt_ = delayedPosition_ - getOwnerPosition();
			middleRangeLookAtRatio_ = Mathf.Lerp(middleRangeLookAtRatio_, middleRangeRatio_, middleRangeLookAtLerpScale_);
		}
		// The look point leans toward the target by half the owner-to-target vector times (1 -
		// ratio); a target 8 units ahead with ratio 0.5 shifts it 2 units.
		Vector3 middleRangeLookAt = middleRangeLookAt_ * 0.5f * (1.0f - middleRangeLookAtRatio_) * middleRangeLookAtScaile;
		Vector3 toPosition = getOwnerPosition() + (Vector3.up * lookHeight) + middleRangeLookAt + this.correctLookAtPositionVector();
		// The blend factor is scaled by DeltaRatio; lookAtLerpScaleShoot_ can be replaced by a
		// preset through setTempLerpScale.
		this.lookAtPosition_ = Vector3.Lerp(this.lookAtPosition_, toPosition, this.lookAtLerpScaleShoot_ * AppTime.DeltaRatio);
	}
	
	//cameraに加算するオブジェクトの取得
	private Vector3 correctLookAtPositionVector(){
		// Returns the add_camera node's offset from the avatar root, so animation of that node
		// moves the look point; returns zero when the node, the flag, the avatar controller or the
		// avatar is missing.
		if(null == lookAtNode_ || !useLookAtAddCamera_){
			return Vector3.zero;
		}
		
		if(null == ownerUnit_ || null == ownerUnit_.AvatarCtrl){
			return Vector3.zero;
		}
		
		GameObject avatar = ownerUnit_.AvatarCtrl.getAvatarObj();
		if(null == avatar){
			return Vector3.zero;
		}
		
		Vector3 vector = Vector3.zero;
		vector = lookAtNode_.position - avatar.transform.position;
		
		return vector;
	}
	
	//--- 合わせ前に通らないか
	private bool checkNaN(Vector3 vector){
		// True if any component is NaN.
		if(float.IsNaN(vector.x) || float.IsNaN(vector.y) || float.IsNaN(vector.z)){
			return true;
		}
		return false;
	}
	
	//--- 無限
	private bool checkInfinity(Vector3 vector){
		// True if any component is positive or negative infinity.
		if(float.IsInfinity(vector.x) || float.IsInfinity(vector.y) || float.IsInfinity(vector.z)){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Builds the goal distance and look height and picks a pitch from the target's elevation. It
	/// takes the goal rotation from the move direction or the target direction, then places the
	/// camera behind the look point along that rotation.
	/// </summary>
	private void shootRangeCamera()
	{
		UnitLockCtrl lockCtrl	= ownerUnit_.LockCtrl;
		
		float cameraDist	= cameraDist_;
		float cameraAngle	= cameraAngle_;
		float lookHeight	= lookHeight_;

		//--- 中距離用カメラオフセットの調整
		updateOffsetDist();
		// cameraDist_ stays the base value; offsets go only into this local copy.
		cameraDist			+= offsetCameraDist_;

		//--- 注視点オフセット
		lookHeight			= updateLookHeight(lookHeight);

		//--- 通常時
		Vector3 targetVector	= targetPosition_ - getOwnerPosition();

		//ターゲットから見たアングルを取る。
		float defaultTargetDownAngle = 20;
		//ターゲットから見た角度。
		float targetDownAngle = Vector3.Angle(targetVector, Vector3.up);
		// The angle between the target vector and straight down: 90 means level, small values mean
		// the target is far below the owner.
		float targetForwardAngle = 180 - targetDownAngle;
		//ターゲットから見たアングルのほうが、カメラアングルより小さい場合
		if(targetForwardAngle < (defaultTargetDownAngle + cameraAngle)){
			if(targetForwardAngle < cameraAngle){
				cameraAngle *= -1;
			}else{
				//カメラアングルのなす角より負荷をかける。
				float overRadio = (targetForwardAngle - cameraAngle);
				cameraAngle	= (cameraAngle * 2 * (overRadio / defaultTargetDownAngle)) - cameraAngle;
			}
		}
		cameraRollAngle_ = cameraAngle;

		//--- 前から見る
		if(fromForward_) {
			targetVector	*= -1.0f;
		}

		//--- ターゲット注目
		updateLookAt(lookHeight);
		
		//--- 攻撃中はカメラ移動を制限
		//--- 敵がいる場合に地面を見ない
		Quaternion quat = this.transform.rotation;
		Quaternion cameraAngleQuaternion = Quaternion.AngleAxis(cameraAngle, Vector3.right);
		Quaternion lastQuaternion = Quaternion.identity;
		bool byPassCameraAngle = false;
		// Free-look branch: used only with no lock-on, while accelerating and while the main
		// controller allows free look; it turns toward the move direction, or toward the owner's
		// facing when standing.
		if(null != ownerUnit_ && null != lockCtrl && !lockCtrl.isLockOn() && ownerUnit_.MoveCtrl.isAccel && ownerUnit_.MainCtrl.isUpdateFreeLookAt()) {
			Vector3 direction = ownerUnit_.MoveCtrl.getMoveDirection();
			Quaternion base_look;
			if(direction.sqrMagnitude > 0.0f){
				base_look = Quaternion.LookRotation(direction, Vector3.up);
			}else{
				base_look = Quaternion.LookRotation(ownerUnit_.transform.forward,Vector3.up);
			}
	
			if(skipQuatUpdate_){
				base_look = prevLastQuat_;
			}else{
				prevLastQuat_ = base_look;
			}

			//--- ロック対象がいない場合、移動方向を注視点にも加味する
			//ターゲット方法を斜め下から見られる場合用角度
			float subDefaultTargetAngle = Mathf.Abs(Quaternion.Angle(quat, base_look) - 90);
			float rate = 1 - subDefaultTargetAngle / 90;
			float defaultRate = 0.25f;
			float resultRate = 0.25f;
			float ratio = Mathf.Max(0, rate - defaultRate) * resultRate;
			float scale = Mathf.Lerp(0.0f, rotateLerpScale_, middleRangeRatio_) * AppTime.DeltaRatio * ratio;
			// The no-lock timer ramps turning from 0 at nolockRotateStart_ to full at
			// nolockRotateEnd_, so the camera holds its heading just after a lock is lost.
			scale *= Mathf.InverseLerp(nolockRotateStart_, nolockRotateEnd_, lockCtrl.getNoLockTime());
			
			lastQuaternion = rotateLerpTowards(quat, (base_look * cameraAngleQuaternion), scale);
			byPassCameraAngle = true;
		}
		
		//　移動方向を向かない場合
		if(!byPassCameraAngle){
			Quaternion	look		= Quaternion.LookRotation(targetVector, Vector3.up);
			if(skipQuatUpdate_){
				look = this.prevLastQuat_;
			}else{
				this.prevLastQuat_ = look;
			}
			//--- 裏に回った場合はカメラ上げ
			if(90 < targetDownAngle) {
				targetDownAngle = 180 - targetDownAngle;
			}
			// Scales the turn cap: a target 20 degrees from vertical with a 45-degree limit gets
			// about 0.44 of it; at or past the limit the cap is unchanged.
			float upLimitRatio = Mathf.Min(targetDownAngle, upLimitAngle_) / upLimitAngle_;
			// A middleRangeRatio_ of 0 stops rotation, so a close lock target keeps the camera
			// steady.
			float scale = Mathf.Lerp(0.0f, rotateLerpScale_, middleRangeRatio_) * AppTime.DeltaRatio;
			if(null != lockCtrl && !lockCtrl.isLockOn()) {
				scale *= Mathf.InverseLerp(nolockRotateStart_, nolockRotateEnd_, lockCtrl.getNoLockTime());
			}

			lastQuaternion = rotateLerpTowards(quat, (look * cameraAngleQuaternion), scale, upLimitRatio);
		}

		Vector3 angle_vector3 = Vector3.Cross(Vector3.up, targetVector);
		
		Vector3 cameraVector = lookAtPosition_ - this.transform.position;
		float beforePositionDistance = cameraVector.magnitude;
		// Only the distance is eased; the direction comes straight from lastQuaternion.
		float afterPositionDistance = Mathf.Lerp(beforePositionDistance, cameraDist, this.getPositionLerpScale() * AppTime.DeltaRatio);
		this.transform.position = lookAtPosition_ + (lastQuaternion * Vector3.back * afterPositionDistance);
		
		this.transform.up = Vector3.Cross(targetVector, angle_vector3).normalized;
		
		this.transform.LookAt(lookAtPosition_);
		
		// Runs last so an active attack override replaces the pose set above.
		overrideCamera();
	}

	/// <summary>
	/// Lerps by scale, then caps the step at towardsAngle_ * towardsAngleRatio_ * DeltaTime
	/// degrees, multiplied by towardsRatio only when the cap applies; 360 * 0.5 at 1/60 s allows 3
	/// degrees per frame.
	/// </summary>
	private Quaternion rotateLerpTowards(Quaternion current, Quaternion last, float scale, float towardsRatio = 1.0f){
		Quaternion target = Quaternion.Lerp(current, last, scale);
		
		float interval = Quaternion.Angle(current, target);
		float angle = this.towardsAngle_ * this.towardsAngleRatio_ * AppTime.DeltaTime;
		if(angle < interval) {
			return Quaternion.RotateTowards(current, target, angle * towardsRatio);
		}
		return target;
	}
	
	//--- 撃てない場合はカメラ座標を固定
	private void shootRangeCameraLast()
	{
		// Snaps with no blending: the camera sits cameraDist_ from the look point, opposite the
		// target direction and pitched by cameraAngle_. lookAtPosition_ is reset so later blends
		// start from here.
		Vector3 targetVector = targetPosition_ - getOwnerPosition();
		//--- 前から見る
		if(fromForward_) {
			targetVector *= -1.0f;
		}
		Vector3 angle_vector3 = Vector3.Cross(Vector3.up, targetVector);
		Quaternion cameraAngleQuaternion = Quaternion.AngleAxis(cameraAngle_, angle_vector3);
		
		float cameraDist	= cameraDist_;
		//--- カメラ座標
		Vector3 lookPos		= (getOwnerPosition() + (Vector3.up * lookHeight_));
		transform.position	= lookPos + (cameraAngleQuaternion * targetVector.normalized * -1 * cameraDist);
		transform.LookAt(lookPos);
		
		lookAtPosition_ = lookPos;
	}

	//アクション時のカメラがキャラの位置と角度を固定する
	private bool overrideCamera(){
		//オーバーライドカメラが無効なら終了
		if(!enableOverrideCamera_){
			return false;
		}

		// Returns true while the override owns the pose. An Attack enters ToOverride, which
		// re-blends from the current pose each frame and reaches the node exactly at per = 1. On
		// pins the camera to the node.
		if(null != lookAtNode_){
			//デフォカメから通常の位置に戻る速度調整
			if(overrideState_ == OverrideState.Off){
				PlayerActionCtrl pActCtrl = ownerUnit_.ActionCtrl;
				if(pActCtrl.getAttackState() == PlayerActionCtrl.AttackState.Attack){
					overrideState_ = OverrideState.ToOverride;
					overrideSec_ = 0;
				}
			}else if(overrideState_ == OverrideState.ToOverride){
				overrideSec_ += AppTime.DeltaTime;
				if(overrideSec_ >= overrideSecStartMax_){
					overrideState_ = OverrideState.On;
					overrideSec_ = overrideSecStartMax_;
				}
				float per = overrideSec_ / overrideSecStartMax_;
				Quaternion q = Quaternion.Lerp(this.transform.rotation, this.lookAtNode_.transform.rotation, per);
				Vector3 v = Vector3.Lerp(this.transform.position, this.lookAtNode_.transform.position, per);
				this.transform.SetPositionAndRotation(v, q);
				return true;
			}else if(overrideState_ == OverrideState.On){
				PlayerActionCtrl pActCtrl = ownerUnit_.ActionCtrl;
				// When the attack ends the state returns to Off, but this frame still pins the
				// camera to the node.
				if(pActCtrl.getAttackState() != PlayerActionCtrl.AttackState.Attack){
					overrideState_ = OverrideState.Off;
					overrideSec_ = overrideSecEndMax_;
				}

				this.transform.SetPositionAndRotation(this.lookAtNode_.transform.position, this.lookAtNode_.transform.rotation);
				return true;
			}else if(overrideState_ == OverrideState.ToDefault){
				overrideSec_ += AppTime.DeltaTime;
				if(overrideSec_ >= overrideSecEndMax_){
					overrideState_ = OverrideState.Off;
					overrideSec_ = overrideSecEndMax_;
				}
				float per = overrideSec_ / overrideSecEndMax_;

				Quaternion q = Quaternion.Lerp(this.lookAtNode_.transform.rotation, this.transform.rotation, per);
				Vector3 v = Vector3.Lerp(this.lookAtNode_.transform.position, this.transform.position, per);
				this.transform.SetPositionAndRotation(v, q);
				return true;
			}
		}
		return false;
	}

	//--- 次のターゲットまでのスキップコマンド
	public void skipDelayTarget()
	{
		skipDelayTarget_ = true;
	}
	
	//--- 次のターゲットまでの残り時間 //注視点を変更する
	private void updateDelayedTarget(UnitLockCtrl lockCtrl)
	{
		// A new lock target is adopted at once when nothing is tracked, when the timer has run
		// out, or when a skip is pending. Otherwise delayedPosition_ holds while switchTargetTime_
		// counts down.
		TargetBase lockTarget = null != lockCtrl ? lockCtrl.getLockTargetAlias() : null;
		float fixTargetPositionLerpScale = targetPositionLerpScale_;
		switchTargetCurrentDelay_ = switchTargetDelay_;
		// An immediate target zeroes the delay and lets targetPosition_ reach delayedPosition_
		// within one frame.
		if(null != lockCtrl && lockCtrl.IsImmediateTarget){
			//スキップフラグがたったら、直接ターゲットまで完了
			switchTargetCurrentDelay_ = 0.0f;
			
			//回してる最中は
			fixTargetPositionLerpScale = 1.0f;
		}

		isDelayedTarget_			= false;
		isDelayedTargetTrigger_		= false;

		//--- オンライン対戦
		if(Battle.Instance.IsOnlineMode && null != ownerUnit_ && !ownerUnit_.isAlive) {
			targetPosition_ = lastTargetPosition_;
			return;
		}

		if(null != lockTarget) {
			//トランジション中ならスキップ
			if(lockTarget == delayedTarget_) {
				delayedPosition_	= this.lastTargetPosition_;
				delayedDist_		= (delayedPosition_ - getOwnerPosition()).magnitude;
			} else {
				//--- 遅延ターゲット無し場合は、現在のターゲットにすぐに遷移する
				if(null == delayedTarget_) {
					switchTargetTime_			= switchTargetCurrentDelay_;
					delayedTarget_				= lockTarget;
					skipDelayTarget_			= false;

					isDelayedTargetTrigger_ = true;

					delayedPosition_			= this.lastTargetPosition_;
					delayedDist_				= (delayedPosition_ - getOwnerPosition()).magnitude;
				}
			
				//遅延ターゲットあり
				if(null != delayedTarget_) {
					if(switchTargetTime_ <= 0.0f || (useDelaySkip_ && skipDelayTarget_ )) {
						//--- すぐに合わせる
						switchTargetTime_			= switchTargetCurrentDelay_;
						delayedTarget_				= lockTarget;
						skipDelayTarget_			= false;
						
						isDelayedTargetTrigger_ = true;
						
						delayedPosition_			= this.lastTargetPosition_;
						delayedDist_				= (delayedPosition_ - getOwnerPosition()).magnitude;

					} else {
						// Same pending target as last frame: count down, and flag the delay so
						// updateLookAt fades its offset.
						if(lockTarget == requestedDelayedTarget_) {
							switchTargetTime_ -= AppTime.DeltaTime;
							if(switchTargetTime_ < 0.0f) {
								switchTargetTime_ = 0.0f;
							}
							isDelayedTarget_	= true;
						} else {
							// A different pending target extends the timer: delay 0.5, ratio 0.25
							// and a timer at 0.2 give 0.325, capped at 0.5.
							requestedDelayedTarget_		= lockTarget;
							switchTargetTime_			+= switchTargetCurrentDelay_ * retargetTimeRatio_;
							if(switchTargetCurrentDelay_ < switchTargetTime_) {
								switchTargetTime_		= switchTargetCurrentDelay_;
							}
						}
						//--- 更新
						delayedDist_		= (delayedPosition_ - getOwnerPosition()).magnitude;
					}
				}
			}
		} else {
			// No lock and nothing tracked: the look point drifts toward a spot middleRangeHigher_
			// ahead of the owner.
			if(null == delayedTarget_) {
				switchTargetTime_ -= AppTime.DeltaTime;
				if(switchTargetTime_ < 0.0f) {
					switchTargetTime_ = 0.0f;
				}

				//--- ターゲットがいない場合は前方ｘメートル位置を注視点とする
				Vector3 buff		= this.ownerTransform_.forward * middleRangeHigher_ + getOwnerPosition();
				delayedPosition_	= Vector3.Lerp(delayedPosition_, buff, delayedLerpScale_);
				delayedDist_		= (delayedPosition_ - getOwnerPosition()).magnitude;
			} else {
				//ターゲットがいない場合のみ　見たい構図が違うかもしれないけどとりあえず設置。
				delayedTarget_ = null;
				isDelayedTargetTrigger_ = true;
				switchTargetTime_			= switchTargetCurrentDelay_;
			}

		}
		
		this.prevPosition = this.getOwnerPosition();
		
		// The blend factor is clamped to 1, so a large DeltaRatio cannot overshoot.
		targetPosition_ = Vector3.Lerp(targetPosition_, delayedPosition_, Mathf.Min(1.0f, fixTargetPositionLerpScale * AppTime.DeltaRatio));
	}
	
	/// <summary>
	/// Battle and SP bits are independent, so both must be cleared to hide the particle.
	/// </summary>
	public void enableSpeedParticle(bool enable, FlagType ty = FlagType.Battle){
		if(null == speedParticle_) {
			return;
		}
		
		if(enable){
			speedParticleFlag_ |= 1u << (int)ty;
		}else{
			speedParticleFlag_ &= ~(1u << (int)ty);
		}
		//--- エフェクト無効
		this.speedParticle_.gameObject.SetActive(0u != speedParticleFlag_);
	}
	
	/// <summary>
	/// Clears every bit, then applies flag to ty alone.
	/// </summary>
	public void initSpeedParticle(bool flag, FlagType ty = FlagType.Battle){
		this.speedParticleFlag_=0u;
		this.enableSpeedParticle(flag,ty);
	}

	/// <summary>
	/// Creates the particle under this transform when the owner is the current player, and destroys
	/// it otherwise.
	/// </summary>
	private void updateSpeedParticle()
	{
		UnitManager manager	= UnitManager.Instance;
		if(manager.isCurrentPlayer(ownerUnit_)) {
			if(null == speedParticle_) {
				this.speedParticle_ = Util.createParticle(speedEffect_, transform, Vector3.zero, Quaternion.identity);
			}
		} else {
			if(null != speedParticle_) {
				Destroy(this.speedParticle_);
				speedParticle_ = null;
			}
		}
	}

	public void resetCamera(Vector3 position)
	{
		// Without an owner, forward defaults to (0, 0, -1).
		Vector3 forward = (null == this.ownerTransform_) ? new Vector3(0.0f, 0.0f, -1.0f) : this.ownerTransform_.forward;
		// Puts the look target 100 units ahead and clears accumulated pull-backs, so the following
		// frames start from the base distance.
		this.targetPosition_ = this.delayedPosition_ = forward * 100.0f + getOwnerPosition();
		this.enemyInRangeDist_ = 0.0f;
		this.targetCameraDist_ = 0.0f;
		this.frameAdjustDist_ = 0.0f;
		this.offsetCameraDist_ = 0.0f;

		//--- 最後のカメラに戻す
		shootRangeCameraLast();
	}

	/// <summary>
	/// A new owner rebuilds the cached unit, the add_camera node and the attack zoom parameters.
	/// </summary>
	public void setOwner(Transform owner)
	{
		this.ownerTransform_ = owner;
		resetOwner();
	}

	private void resetOwner()
	{
		this.ownerUnit_ = null;
		this.lookAtNode_ = null;
		
		//--- 加算オブジェクト取得
		if(null != this.ownerTransform_) {
			this.ownerUnit_ = this.ownerTransform_.GetComponent<UnitBase>();
			if(null != this.ownerUnit_) {
				//--- カメラ加算用オブジェクトコンポーネント取得
				if(null != this.ownerUnit_.AvatarCtrl) {
					this.lookAtNode_ = this.ownerUnit_.AvatarCtrl.getCollectNode("add_camera");
				}

				//--- 攻撃時カメラパラメータ取得
				if(null != this.ownerUnit_.ActionCtrl) {
					System.Collections.Generic.List<float> param = this.ownerUnit_.ActionCtrl.getAttackCameraParams();
					if(null != param)
					{
						// A nonzero second entry means the list carries its own zoom settings and
						// must hold at least five values; otherwise the defaults are restored. A
						// null list keeps the previous values.
						if(param[1] != 0.0f) {
							this.atkCamDistMin_ = param[0];//ミニマムカメラ距離
							this.atkCamDistLevel_ = param[1];//呼び出し毎のカメラ距離調整幅
							this.atkCamDistLerpScale_ = param[2];//攻撃時カメラ距離補間速度
							this.atkCamPosLerpScale_ = param[3];//攻撃時カメラ座標補間速度
							this.atkCamResetTime_ = param[4];//
						} else {
							//--- デフォルト値
							this.atkCamDistMin_ = 0.0f;//ミニマムカメラ距離
							this.atkCamDistLevel_ = 2.0f;//呼び出し毎のカメラ距離調整幅
							this.atkCamDistLerpScale_ = 0.5f;//攻撃時カメラ距離補間速度
							this.atkCamPosLerpScale_ = 0.75f;//攻撃時カメラ座標補間速度
							this.atkCamResetTime_ = 0.125f;//
						}
					}
				}
			}
		}
	}

	public Transform getOwnerTransform()
	{
		return ownerTransform_;
	}

	private Vector3 getOwnerPosition()
	{
		//--- トランスフォームがない＝演出カメラとして扱っている
		if(null != this.ownerTransform_) {
			// With no owner the look point stands in for it, so offsets measured from the owner
			// shrink toward zero.
			return this.ownerTransform_.position;
		}

		//--- デモカメラとして扱っている場合、注視点と同じ位置でカメラ距離を保って扱う
		return lookAtPosition_;
	}

	public Vector3 getLookAtPosition()
	{
		return lookAtPosition_;
	}

	private Camera camera_;
	public Camera getCameraComponent()
	{
		return camera_;
	}
	
	//--- アンチエイリアスを切る
	public void setCameraEnable(bool flag)
	{
		if(null == this.gameObject) {
			return;
		}
		// Disabling the camera restores the configured anti-aliasing; enabling it sets the global
		// QualitySettings.antiAliasing to 0.
		if(null != this.camera_) {
			this.camera_.enabled = flag;
			QualitySettings.antiAliasing = (!flag) ? Singleton<Config.GraphicsSettingRegister>.Instance.CurrentAntiAliasing : 0;
		}
	}

	//操作を画面用に回転させる
	public Vector3 convertDirection(Vector3 swipeVector, Vector3 unitUp){
		// Maps a 2D swipe into the XZ plane, removes the pitch chosen in shootRangeCamera, then
		// rotates by the camera, so input follows the view on the ground plane.
		return  (transform.rotation * Quaternion.AngleAxis(cameraRollAngle_ * -1, Vector3.right) * MathUtil.XYtoXZ(swipeVector.normalized)).normalized;
	}

	//--- 画面内判定
	public bool isInsideScreenPosition(Vector3 position)
	{
		// Viewport x and y within 0..1 inclusive count as on screen.
		Vector3 viewPosition = camera_.WorldToViewportPoint(position);
		
		if(0.0f <= viewPosition.x && viewPosition.x <= 1.0f && 0.0f <= viewPosition.y && viewPosition.y <= 1.0f) {
			return true;
		}
		return false;
	}
	
	#region パラメータセットアップ

	/// <summary>
	/// Overwrites serialized defaults with table values and registers them as the "default" lerp
	/// preset; registration happens once, so a later call updates the fields but not the stored
	/// preset.
	/// </summary>
	private void setupParameters()
	{
		//--- カメラ関係
		BattlecameraparameterTableAccessor table = BattlecameraparameterTableAccessor.Instance;
		cameraDist_						= table.getValue("cameraDist");
		cameraAngle_					= table.getValue("cameraAngle");
		lookHeight_						= table.getValue("lookHeight");
		fromForward_					= table.getFlag ("fromForward");
		skipQuatUpdate_					= table.getFlag ("skipQuatUpdate");
		lookAtLerpScaleShoot_			= table.getValue("lookAtLerpScaleShoot");
		rotateLerpScale_				= table.getValue("rotateLerpScale");
		positionLerpScale_				= table.getValue("positionLerpScale");
		useDelayTowardsAngle_			= table.getFlag ("useDelayTowardsAngle");
		towardsAngle_					= table.getValue("towardsAngle");
		towardsAngleDelaySec_			= table.getValue("towardsAngleDelaySec");
		upLimitAngle_					= table.getValue("upLimitAngle");

		lookHeightAdd_					= table.getValue("lookHeightAdd");
		lookHeightDist_					= table.getValue("lookHeightDist");
		lookHeightNearMin_				= table.getValue("lookHeightNearMin");
		lookHeightNearMax_				= table.getValue("lookHeightNearMax");
		lookHeightAddValue_				= table.getValue("lookHeightAddValue");
		lookHeightResetRatio_			= table.getValue("lookHeightResetRatio");

		//--- 中距離を使うか
		useMiddleRangeRatio_			= table.getFlag ("useMiddleRangeRatio");
		middleRangeLower_				= table.getValue("middleRangeLower");
		middleRangeHigher_				= table.getValue("middleRangeHigher");
		
		//--- 移動時カメラ退避を使うか
		useOffsetDist_					= table.getFlag ("useOffsetDist");
		offsetDistLerpScale_			= table.getValue("offsetDistLerpScale");
		
		//--- インを使った距離判定
		useInsideCheck_					= table.getFlag ("useInsideCheck");
		
		//--- 中距離の影響割合で距離調整
		useMiddleRangeCameraDist_		= table.getFlag ("useMiddleRangeCameraDist");
		middleRangeCameraRatio_			= table.getValue("middleRangeCameraRatio");
		
		//--- 足元付近に敵がいる場合スイッチング時間で距離を調整
		useEnemyInRangeDist_			= table.getFlag ("useEnemyInRangeDist");
		enemyInRangeCheckDist_			= table.getValue("enemyInRangeCheckDist");
		enemyInRangeCameraDist_			= table.getValue("enemyInRangeCameraDist");

		//--- ターゲットカメラ制御
		useTargetCameraDist_			= table.getFlag ("useTargetCameraDist");

		//--- キャラチェンジとかで画面外に出ている場合、引きの調整
		useFrameAdjustDist_				= table.getFlag ("useFrameAdjustDist");
		frameOutScale_					= table.getValue("frameOutScale");
		frameInScale_					= table.getValue("frameInScale");
		frameOutRatio_					= table.getValue("frameOutRatio");
		frameInRatio_					= table.getValue("frameInRatio");

		//--- ターゲットあり
		//--- ロック無し
		nolockRotateStart_				= table.getValue("nolockRotateStart");
		nolockRotateEnd_				= table.getValue("nolockRotateEnd");

		//--- 中距離用カメラオフセットの調整
		middleRangeLookAtLerpScale_		= table.getValue("middleRangeLookAtLerpScale");
		
		setupDefaultLerpScale(lookAtLerpScaleShoot_, rotateLerpScale_, positionLerpScale_);
	}

	//--- Global Param 用代入
	private float getOptionCameraDist()
	{
		//--- 防衛中は常に固定で
		if(isEnableDefense){
			return camDist_ ;
		}

		BattlecameraparameterTableAccessor table = 
			BattlecameraparameterTableAccessor.Instance;

		Config.OptionParameters params_g = Config.OptionParameters.Instance;

		float dist = 0.0f;;
		// Near and any unlisted setting share the base cameraDist entry.
		switch(params_g.BattleCameraSetting.Value) { //Param条件
		case Config.OptionParameters.BattleCameraEnum.Near:
		default:
			dist = table.getValue("cameraDist");
						 break;
		case Config.OptionParameters.BattleCameraEnum.Middle:
			dist = table.getValue("cameraDistMiddle");
			break;
		case Config.OptionParameters.BattleCameraEnum.Far:
			dist = table.getValue("cameraDistFar");
			break;
		}
		
		return dist;
	}

	private void setupDefaultLerpScale(float lookAt, float rotate, float position)
	{
		Vector3 v3 = new Vector3(lookAt, rotate, position);
		string lerpSetName = "default";

		if(!lerpScale_.ContainsKey(lerpSetName)) {
			lerpScale_.Add(lerpSetName, v3);
		}

		if(!lerpMode_.Contains(lerpSetName)) {
			lerpMode_.Add(lerpSetName);
		}
	}
	
	/// <summary>
	/// Inserts the preset at the front so it takes effect immediately; a name already present keeps
	/// its first stored scale and its position.
	/// </summary>
	public void setTempLerpScale(string root, Vector3 scale)
	{
		if(!lerpScale_.ContainsKey(root)) {
			lerpScale_.Add(root, scale);
		}
		
		if(!lerpMode_.Contains(root)) {
			lerpMode_.Insert(0, root);
		}
		
		appryFirstLerpScale();
	}

	/// <summary>
	/// Applies whichever name is now first, falling back to "default" once all temporary presets
	/// are gone.
	/// </summary>
	public void resetTempLerpScale(string root)
	{
		if(lerpScale_.ContainsKey(root)) {
			lerpScale_.Remove(root);
		}

		if(lerpMode_.Remove(root)) {
			lerpMode_.Remove(root);
		}

		appryFirstLerpScale();
	}

	private void appryFirstLerpScale()
	{
		// Enumerable.First throws on an empty list, so the "default" entry must stay; a name
		// without stored scales leaves the current values.
		string first = System.Linq.Enumerable.First(lerpMode_);
		if(lerpScale_.ContainsKey(first)) {
			lookAtLerpScaleShoot_		= lerpScale_[first].x;
			rotateLerpScale_			= lerpScale_[first].y;
			positionLerpScale_			= lerpScale_[first].z;
		}
	}

	#endregion
	
	#region カメラ演出
	
	/// <summary>
	/// カメラの暴れ
	/// </summary>
	public void addShakeForce(Vector2 force, float waitTime, float fadeTime)
	{
		if(null == this.cameraShaker_) {
			return;
		}
		
		this.cameraShaker_.addForce(force, waitTime, fadeTime);
	}

	//--- バトルカメラをリクエスト
	public void requestBattleCamera()
	{
		// Picked up on the next UPDATE of the idle or demo phase.
		this.isRequestBattleCamera_ = true;
	}

	//--- デモカメラ(主にバイタル演出など)をリクエスト
	public void requestDemoCamera()
	{
		// Honoured from the idle or update phase; the update phase still moves the camera that
		// frame before switching.
		this.isRequestDemoCamera_ = true;
	}

	#endregion

	public FlareLayer Flare {
		get {
			return this.flare_;
		}
	}
	[SerializeField]
	private FlareLayer flare_;
}
