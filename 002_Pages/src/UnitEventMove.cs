/*
 * Drives short scripted movements of a unit and the follow-up command that fires when the movement
 * starts to slow down. A request loads an EventMoveParams row by table id and resets both movers.
 * It then starts either EventMoveMD, a fixed direction with a three-phase ease, or EventMoveTP, a
 * move toward a point near the locked target, and records the deceleration event type and values.
 * update must run each frame: it advances both movers, and on entering ease-out they invoke
 * decelTriggerCallback, which turns the recorded event plus the latest swipe or flick into a shot
 * abort, attack or counter. onDamage feeds hits into the counter case, and the camera lerp scale
 * under key evMove is set on request and cleared on finish or reset.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using Btl.UnitCtrl;

/// <summary>
/// ユニットのイベント処理用モーション.
/// </summary>
public sealed class UnitEventMove
{
	/// <summary>
	/// 減速イベント.
	/// </summary>
	public enum DecelEventType
	{
		None            = 0,        // [スキップ].
		ShotCommand     = 1,        // [ショットコマンド]: ポイント指定.
		AttackCommand   = 2,        // [攻撃コマンド]: ポイント指定.
		DirShotCommand  = 3,        // [方向ショットコマンド]: 方向指定.
		/// <summary>
		/// Unlike the other types, this one can also fire from onDamage; it uses value index 1 on a
		/// hit and index 0 otherwise.
		/// </summary>
		CounterCommand = 4,			// [反撃ショットコマンド]: 方向指定(被弾で発動).
	};

	/// <summary>
	/// 移動イベント.
	/// </summary>
	public enum EventMoveType
	{
		MoveDirection	= 0,	// 移動方向指定.
		TargetPosition	= 1,	// ターゲット位置指定.
		/// <summary>
		/// Handled like TargetPosition except that EventMoveTP.request receives adjustHeight true
		/// and uses the height-adjusted path.
		/// </summary>
		TargetPositionAH = 2,   // アッパー/ヘチマコンボ版.
	}
	
	/// <summary>
	/// 減速イベントコールバック.
	/// </summary>
	public delegate void DecelTriggerCallback(UnitBase parentUnit);
	
	/// <summary>
	/// 移動処理用のパラメータ.
	/// </summary>
	public sealed class EventMoveMD
	{
		/// <summary>
		/// True from request until the update that sees the Finish phase, or until reset.
		/// </summary>
		private bool			enableEventMove_		= false;
		private MathUtil.CustomEase	customEase_			= new MathUtil.CustomEase();
		private MathUtil.CustomEase.Phase	easingPhase_	= MathUtil.CustomEase.Phase.None;
		private Vector3			evMoveDirection_		= Vector3.zero;
		/// <summary>
		/// Per-update distance before easing: the requested force divided by 60.
		/// </summary>
		private float			evMoveForce_			= 0.0f;
		/// <summary>
		/// Keeps the callback to at most one run per request, even though both the Out and Finish
		/// phase changes raise isDecel.
		/// </summary>
		private bool			isCallbackAct_			= false;	// コールバック実行済みフラグ.
		
		
		public void request(UnitBase parentUnit, Vector3 direction, float force,
		                    MathUtil.EaseType easeInType, MathUtil.EaseType easeOutType,
		                    float easeInTime, float easeKeepTime, float easeOutTime)
		{
			customEase_.reset();
			easingPhase_		= MathUtil.CustomEase.Phase.None;
			// Example: force 120 gives 2 units per update at full ease ratio, before the
			// DeltaRatio scaling applied in update.
			evMoveForce_		= force / 60.0f;
			// A zero direction normalizes to zero, so the move only runs the easing timeline
			// without displacement; requestEventNoMove relies on this.
			evMoveDirection_	= direction.normalized;
			
			customEase_.setup(easeInType, easeOutType,
			                  easeInTime, easeKeepTime, easeOutTime);
			
			enableEventMove_	= true;
			isCallbackAct_ = false;
		}
		
		
		
		public bool update(UnitBase parentUnit, DecelTriggerCallback callback = null)
		{
			if (enableEventMove_)
			{
				MathUtil.CustomEase.Phase	phase = MathUtil.CustomEase.Phase.None;
				// CustomEase advances by the frame's delta time, returns the ratio that scales the
				// force, and reports the phase it is now in.
				float       easeRatio = customEase_.update(Common.AppTime.DeltaTime, out phase);
				float       scaleForce = (evMoveForce_ * easeRatio) * Common.AppTime.DeltaRatio;
				Vector3		velocity = evMoveDirection_ * scaleForce;
				
				// 移動量調整ます.
				Vector3      nextPos         = parentUnit.transform.position;
				bool	isNearX		= false;
				bool    isNearZ		= false;
				// nextPos is passed by value, so only the out flags saying whether the unit is
				// near the X or Z move limit are used here.
				UnitMoveCtrl.clampMoveLimitPosition(nextPos, out isNearX, out isNearZ);
				float moveRangeRate		= UnitMoveCtrl.calcFieldOverMoveRatio(
					nextPos, isNearX, isNearZ, parentUnit.MoveCtrl.getEvMoveLimitRangeRadius(), parentUnit.MoveCtrl.getEvMoveLimitRangeHeight());
				// Velocity is in the unit's local space: rotating by the current rotation makes
				// direction (0,0,1) mean the unit's forward. moveRangeRate damps the step near the
				// field limit.
				parentUnit.transform.position += parentUnit.transform.rotation * velocity * moveRangeRate;
				
				bool isDecel	= false;		// 減速開始フラグ.
				bool isFinish	= false;		// 終了フラグ.
				// Phase changes are found by comparing with the last seen phase, so each
				// transition is handled once even if a phase lasts many updates.
				if (phase != easingPhase_)
				{
					easingPhase_	= phase;
					
					switch (easingPhase_)
					{
					case MathUtil.CustomEase.Phase.Out:
						isDecel	= true;
						break;
						
					// Finish also counts as deceleration, so the callback still fires if the Out
					// phase was never seen as its own update.
					case MathUtil.CustomEase.Phase.Finish:
						isFinish	= true;
						isDecel 	= true;
						break;
					}
				}
				
				if (isDecel)
				{
				    // プレイヤーの減速開始時使用の挙動を行っているタイミング
				    // かつまだ未実行の場合に実行する.
					if (null != callback && (isCallbackAct_ == false) )
					{
					    isCallbackAct_ = true;
						callback(parentUnit);
					}
				}
				
				if (isFinish)
				{
					// Disables the move and clears the callback flag; the single true return lets
					// the owner reset the camera lerp once.
					reset();
					return true;
				}
			}
			
			return false;
		}
		
		
		
		public void reset()
		{
			enableEventMove_	= false;
			isCallbackAct_ = false;
		}
		
		/// <summary>
		/// イベント移動実行中かどうか.
		/// </summary>
		public bool isExecEventMove()
		{
			return enableEventMove_;
		}
	};
	
	/// <summary>
	/// 指定ポイントへの移動処理用のパラメータ.
	/// </summary>
	public sealed class EventMoveTP
	{
		private bool		enableEventMove_	= false;
		private float		moveForce_			= 0.0f;
		/// <summary>
		/// Squared arrival radius around movePosition_, compared against sqrMagnitude so no square
		/// root is needed.
		/// </summary>
		private float		moveOutRangeSqr_	= 0.0f;
		private float		easeInTime_			= 0.0f;
		private float		easeOutTime_		= 0.0f;
		private MathUtil.EaseType	easeInType_		= MathUtil.EaseType.EaseIn;
		private MathUtil.EaseType	easeOutType_	= MathUtil.EaseType.EaseOut;
		private Vector3		moveDirection_		= Vector3.zero;
		private Vector3		movePosition_		= Vector3.zero;
		/// <summary>
		/// Time allowed before deceleration is forced, in the units of Common.AppTime.DeltaTime;
		/// easeTime_ measures it until the ease-out phase restarts that clock.
		/// </summary>
		private float		moveTimeOut_		= 10.0f;
		private bool        adjustHeight_       = false;
		/// <summary>
		/// Distance actually travelled, summed from each update's step length.
		/// </summary>
		private float       moveDist_           = 0.0f;
		/// <summary>
		/// Travel budget; exceeding it forces deceleration.
		/// </summary>
		private float       limitDist_          = 0.0f;
		private bool		easeOutPhase_		= false;
		private float		easeTime_			= 0.0f;
		/// <summary>
		/// Angle in degrees, from 0 to 180, between the unit's forward and the move direction at
		/// request time.
		/// </summary>
		private float		eventMoveAngle_		= 0.0f;
		private MathUtil.CustomEase	customEase_			= new MathUtil.CustomEase();
		
		
        /// <summary>
        /// イベント移動リクエスト.
        /// </summary>
		public void request(UnitBase parentUnit, Vector3 offset, float range, float force,
		                    MathUtil.EaseType easeInType, MathUtil.EaseType easeOutType,
		                    float easeInTime, float easeOutTime, float timeOut, bool adjustHeight = false)
		{
		    // ターゲットがロックされていない場合はロック先を探す.
	        if (null != parentUnit.MoveCtrl && parentUnit.MoveCtrl.EvMoveSearchTarget)
	        {
    		    // Only when the controller asks for a search and nothing is locked: find a target,
    		    // store its position and radius as the last target, and switch to it, so
    		    // getLastTargetPosition below has a value.
    		    UnitLockCtrl lockCtrl = parentUnit.LockCtrl;
    		    if (null != lockCtrl && null == lockCtrl.getLockTarget())
    		    {
    		        lockCtrl.findPlayerTargetImmediate();
    		        
    		        TargetBase lastTarget = lockCtrl.getLockTarget();
    		        if (null != lastTarget)
    		        {
    		            lockCtrl.setLastTarget(lastTarget.transform.position, lastTarget.radius);
    		            lockCtrl.changePlayerTarget();
    		        }
    		    }
	        }
	        
	        // 高さ補正タイプ.
	        if (adjustHeight)
	        {
	            // 対象.
	            Vector3 lastTargetPos   = parentUnit.LockCtrl.getLastTargetPosition();
	            
	            // 自分のXZ座標＋対象のY.
	            Vector3 pos0            = new Vector3(parentUnit.transform.position.x, lastTargetPos.y, parentUnit.transform.position.z);
	            
	            // 方向(対象).
	            Vector3 vec0            = pos0 - lastTargetPos;             // (自分 - 対象).
	            
	            // 対象の位置から３次元的に最接近している座標
                Vector3 pos1            = (vec0 * range) / vec0.magnitude + lastTargetPos;
                
                // pos1とpos0の差分ベクトル.
                Vector3 vec1            = pos1 - pos0;
                
                // オフセット差分分
	            Vector3 pos2            = Quaternion.FromToRotation(Vector3.forward, vec1) * offset + pos1;
	            // Example: unit at (0,0,10), target at (0,2,0), range 3, zero offset: pos0
	            // (0,2,10), vec0 (0,0,10), pos1 (0,2,3), pos2 (0,2,3), vec2 (0,2,-7) with length
	            // about 7.28.
	            Vector3 vec2            = pos2 - parentUnit.transform.position;
	            
	            // movePosition用
	            float   dist0           = vec2.magnitude;
	            // Stretches vec2 so the aim point lies range beyond pos2 on the same line. In the
	            // example the factor 10.28/7.28 puts movePosition_ 3 units past pos2, while
	            // limitDist_ stays 7.28, so the distance budget rather than arrival starts
	            // deceleration.
	            float   dist1           = (dist0 + range) / dist0;
	            
	            // 設定値.
	            moveForce_ = force / 60.0f;
	            moveOutRangeSqr_ = range * range;
    		    movePosition_ = vec2 * dist1 + parentUnit.transform.position;
		        // The direction is fixed at request time; the unit does not steer if the target
		        // moves afterwards.
		        moveDirection_ = (movePosition_ - parentUnit.transform.position).normalized;
                adjustHeight_   = true;	            
	            
		        // 計測.
		        moveDist_       = 0.0f;
		        limitDist_      = (pos2 - parentUnit.transform.position).magnitude;
	        }
	        else
	        {
		        // 座標計算用
		        Vector3     playerPos   = parentUnit.transform.position;
		        Vector3     targetPos   = parentUnit.LockCtrl.getLastTargetPosition();
		        Quaternion  playerRot   = parentUnit.transform.rotation;
		        
                // 設定値.
                moveForce_ = force / 60.0f;
                moveOutRangeSqr_ = range * range;
    		    movePosition_ = targetPos + playerRot * offset;
		        moveDirection_ = (movePosition_ - playerPos).normalized;
		        adjustHeight_   = false;
		        
		        // 計測.
		        moveDist_       = 0.0f;
		        // Example: a point 10 units away with range 3 gives a budget of 7, the distance at
		        // which the unit would enter the arrival radius.
		        limitDist_      = (movePosition_ - playerPos).magnitude - range;
		    }
            
            // Ease settings and timers are shared by both paths and cleared here, so a new request
            // always restarts from ease-in.
            easeInType_ = easeInType;
            easeOutType_ = easeOutType;
            easeInTime_ = easeInTime;
            easeOutTime_ = easeOutTime;
            easeOutPhase_ = false;
            easeTime_ = 0.0f;
            moveTimeOut_ = timeOut;
            
            // Computed once from the direction chosen above.
            eventMoveAngle_ = Vector3.Angle(parentUnit.transform.forward, moveDirection_);

            enableEventMove_ = true;
		}
		
		
		
		/// <summary>
		/// The path is chosen by the mode stored at request; both paths return true only on the
		/// update that ends the move.
		/// </summary>
		public bool update(UnitBase parentUnit, DecelTriggerCallback callback = null)
		{
            if (adjustHeight_)
                return updateAdjust(parentUnit, callback);
            else
                return updateNormal(parentUnit, callback);
		}
		
		
		
		/// <summary>
		/// Each update checks the deceleration triggers, then advances easeTime_ and scales the
		/// force by the current phase, then steps the unit unless ease-out has run out.
		/// </summary>
		private bool updateNormal(UnitBase parentUnit, DecelTriggerCallback callback = null)
		{
			if (enableEventMove_)
			{
				float	easeRatio   = 0.0f;
				Vector3	velocity    = Vector3.zero;
				
				if (false == easeOutPhase_)
				{
					Vector3		pos		= parentUnit.transform.position;
					Vector3		diff	= pos - movePosition_;
					float		dist	= diff.sqrMagnitude;
					// Arrival: the unit is inside the range radius around movePosition_.
					if (dist <= moveOutRangeSqr_)
					{
						easeOutPhase_	= true;
						easeTime_		= 0.0f;
						
						if (null != callback)
							callback(parentUnit);
					}
					else if (limitDist_ < moveDist_) // 距離を超えていたら、減速したことにする.
					{
						// The distance budget has been exceeded, for example 7.1 travelled against
						// a limit of 7.
						easeOutPhase_	= true;
						easeTime_		= 0.0f;
						
						if (null != callback)
							callback(parentUnit);
					}
					else if (moveTimeOut_ < easeTime_)	// 制限時間を超えていたら、減速したことにする.
					{
						easeOutPhase_	= true;
						easeTime_		= 0.0f;
						
						if (null != callback)
							callback(parentUnit);
					}
				}
				
				bool	isFinish	= false;

				// Added after the trigger checks, so on the update that enters ease-out the out
				// clock already holds one DeltaTime.
				easeTime_ += Common.AppTime.DeltaTime;

				float	scaleForce	= moveForce_;
				if (false == easeOutPhase_)
				{
					// With easeInTime_ 0 this test is false and full force applies at once, so
					// there is no division by zero.
					if (easeTime_ < easeInTime_)
					{
						// Example: easeTime_ 0.1 with easeInTime_ 0.4 feeds 0.25 into the ease
						// curve.
						easeRatio	= MathUtil.easeRatio(easeInType_, easeTime_ / easeInTime_);
						scaleForce	*= easeRatio;
					}
				}
				else
				{
					// Once easeTime_ reaches easeOutTime_ the move ends without a final step;
					// easeOutTime_ 0 ends it on the first ease-out update.
					if (easeTime_ < easeOutTime_)
					{
						// The curve input falls from 1 to 0 across ease-out, for example 1 -
						// 0.3/0.6 = 0.5; the clamp keeps it within 0 to 1.
						easeRatio	= MathUtil.easeRatio(easeOutType_, Mathf.Clamp(1.0f - (easeTime_ / easeOutTime_), 0.0f, 1.0f));
						scaleForce	*= easeRatio;
					}
					else
					{
						isFinish	= true;
					}
				}
				
				if (false == isFinish)
				{
					// 移動量調整ます.
					Vector3      nextPos            = parentUnit.transform.position;
					bool	isNearX			= false;
					bool    isNearZ			= false;
					UnitMoveCtrl.clampMoveLimitPosition(nextPos, out isNearX, out isNearZ);
					// Away from both move limits the full step applies; near a limit
					// calcFieldOverMoveRatio scales it down.
					if (false == isNearX && false == isNearZ)
					{
						velocity = moveDirection_ * scaleForce * Common.AppTime.DeltaRatio;
					}
					else
					{
						float moveRangeRate		= UnitMoveCtrl.calcFieldOverMoveRatio(
						nextPos, isNearX, isNearZ, parentUnit.MoveCtrl.getEvMoveLimitRangeRadius(), parentUnit.MoveCtrl.getEvMoveLimitRangeHeight());
						velocity = moveDirection_ * scaleForce * Common.AppTime.DeltaRatio * moveRangeRate;
					}
					
					// 移動距離記録.
					moveDist_   += velocity.magnitude;
					
					// 座標移動.
					parentUnit.transform.position = nextPos + velocity;
				}
				
				if (isFinish)
				{
					reset();
					return true;
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Uses the same easing and stepping as updateNormal. Deceleration starts only when the
		/// distance budget is reached (not merely exceeded) or the timeout passes, with no
		/// arrival-radius check, because movePosition_ lies range beyond the intended stop.
		/// </summary>
		private bool updateAdjust(UnitBase parentUnit, DecelTriggerCallback callback = null)
		{
			if (enableEventMove_)
			{
				if (false == easeOutPhase_)
				{
				    if (limitDist_ <= moveDist_ || moveTimeOut_ < easeTime_)
				    {
						easeOutPhase_	    = true;
						easeTime_		    = 0.0f;
						
						if (null != callback)
							callback(parentUnit);
				    }
				}
				
				bool isFinish	= false;

				easeTime_ += Common.AppTime.DeltaTime;

				float	scaleForce	= moveForce_;
				if (false == easeOutPhase_)
				{
					if (easeTime_ < easeInTime_)
					{
						float   easeRatio	= MathUtil.easeRatio(easeInType_, easeTime_ / easeInTime_);
						scaleForce	*= easeRatio;
					}
				}
				else
				{
					if (easeTime_ < easeOutTime_)
					{
						float   easeRatio	= MathUtil.easeRatio(easeOutType_, Mathf.Clamp(1.0f - (easeTime_ / easeOutTime_), 0.0f, 1.0f));
						scaleForce	*= easeRatio;
					}
					else
					{
						isFinish	= true;
					}
				}
				
				if (false == isFinish)
				{
					// 移動量調整ます.
					Vector3      nextPos            = parentUnit.transform.position;
					bool	isNearX			= false;
					bool    isNearZ			= false;
					UnitMoveCtrl.clampMoveLimitPosition(nextPos, out isNearX, out isNearZ);
					Vector3	velocity	= Vector3.zero;
					if (false == isNearX && false == isNearZ)
					{
						velocity = moveDirection_ * scaleForce * Common.AppTime.DeltaRatio;
					}
					else
					{
						float moveRangeRate		= UnitMoveCtrl.calcFieldOverMoveRatio(
						nextPos, isNearX, isNearZ, parentUnit.MoveCtrl.getEvMoveLimitRangeRadius(), parentUnit.MoveCtrl.getEvMoveLimitRangeHeight());
						velocity = moveDirection_ * scaleForce * Common.AppTime.DeltaRatio * moveRangeRate;
					}
					
					// 移動距離記録.
					moveDist_   += velocity.magnitude;
					
					// 座標移動.
					parentUnit.transform.position = nextPos + velocity;
				}
				
				if (isFinish)
				{
					reset();
					return true;
				}
			}
			
			return false;
		}
		
		
		
		/// <summary>
		/// Only disables the move; timers and positions are overwritten by the next request.
		/// </summary>
		public void reset()
		{
			enableEventMove_	= false;
		}
		
		/// <summary>
		/// イベント移動実行中かどうか.
		/// </summary>
		public bool isExecEventMove()
		{
			return enableEventMove_;
		}
		
		/// <summary>
		/// 対象への角度を返す.
		/// </summary>
		/// <returns></returns>
		public float getEventMoveAngle()
		{
		    return this.eventMoveAngle_;
		}
	};
	
	/// <summary>
	/// イベントムーブのパラメータ.
	/// </summary>
	public class EventMoveParams
	{
		public string				id						= string.Empty;
		public EventMoveType		type					= EventMoveType.MoveDirection;
		public Vector3				direction				= Vector3.zero;
		public Vector3				offset					= Vector3.zero;
		public float				range					= 0.0f;
		public float				force					= 0.0f;
		public MathUtil.EaseType	easeInType				= MathUtil.EaseType.EaseIn;
		public MathUtil.EaseType	easeOutType				= MathUtil.EaseType.EaseIn;
		public float				easeInTime				= 0.0f;
		public float				easeKeepTime			= 0.0f;
		public float				easeOutTime				= 0.0f;
		public float				timeOut					= 0.0f;
		public DecelEventType		decEvType				= DecelEventType.None;
		/// <summary>
		/// Command values indexed by input direction or hit result; they are read through
		/// getDecelEvValue after requestDecelEvent copies them.
		/// </summary>
		public List<int>			decEvValues				= new List<int>();
		public bool					useCameraLerp			= false;
		/// <summary>
		/// Passed to BattleCameraCtrl under the evMove key when useCameraLerp is true.
		/// </summary>
		public Vector3				cameraLerpScale			= Vector3.zero;
		
		
		/// <summary>
		/// Returns null when the hashed key is absent. Otherwise it returns a new instance filled
		/// from the row, with array columns turned into Vector3 values and a new List.
		/// </summary>
		public static EventMoveParams loadEventMoveParams(string tableId)
		{
			PlayereventmoveTableAccessor	acc		= PlayereventmoveTableAccessor.Instance;
			uint							hash	= acc.getHashFromKey(tableId);
			if (false == acc.containsKeyHash(hash))
			{
				return null;
			}
			
			EventMoveParams			prm		= new EventMoveParams();

			prm.id                  = acc.getId(hash);
			// Enum casts take the stored integers as they are, with no range check.
			prm.type				= (EventMoveType)acc.getType(hash);
			prm.direction			= Util.arrayToVector3(acc.getDirection(hash).ToArray());
			prm.offset            	= Util.arrayToVector3(acc.getOffset(hash).ToArray());
			prm.range				= acc.getRange(hash);
			prm.force				= acc.getForce(hash);
			prm.easeInType			= (MathUtil.EaseType)acc.getEaseInType(hash);
			prm.easeOutType			= (MathUtil.EaseType)acc.getEaseOutType(hash);
			prm.easeInTime			= acc.getEaseInTime(hash);
			prm.easeKeepTime		= acc.getEaseKeepTime(hash);
			prm.easeOutTime			= acc.getEaseOutTime(hash);
			prm.timeOut				= acc.getTimeOut(hash);
			prm.decEvType			= (DecelEventType)acc.getDecEvType(hash);
			prm.decEvValues			= acc.getDecEvValues(hash).ToList();
			prm.useCameraLerp		= acc.getUseCameraLerp(hash);
			prm.cameraLerpScale		= Util.arrayToVector3(acc.getCameraLerpScale(hash).ToArray());
			
			return prm;
		}
	};
	
	/// <summary> 減速イベントの種別. </summary>
	private DecelEventType		decelEvType_	= DecelEventType.None;
	/// <summary> 減速イベント時の値. </summary>
	private int					decelEvValue_	= 0;
	/// <summary> 減速コマンドID.  </summary>
	private int 				decelEvCommand_ = 0;
	/// <summary> 移動イベント用(方向指定). </summary>
	private EventMoveMD			eventMoveMD_	= new EventMoveMD();
	/// <summary> 移動イベント用(ターゲット座標指定). </summary>
	private EventMoveTP			eventMoveTP_	= new EventMoveTP();
	/// <summary> 減速入力判定方向（AI規制中に使用).</summary>
	private Vector3				decelInputFlickDirection_ = Vector3.zero;
	/// <summary>
	/// Read only under AI regulation, where it is copied into decelInputFlickDirection_ on each
	/// update of an active move.
	/// </summary>
	public Vector3				aiDecelInputFlickDirection;	// ビヘイビアから直でアクセスする.
	/// <summary> 複数の値を設定できる減速イベント時の値. </summary>
	private List<int>			decelEvValues_	= new List<int>();
	/// <summary> 被弾したかどうか. </summary>
	private bool				onHit_			= false;
	/// <summary> 減速トリガーコールバック委譲. </summary>
	private DecelTriggerCallback	decelTriggerCallbackDlg_;

	/// <summary> 減速イベント種類設定アクセサ. </summary>
	public DecelEventType DecelEvType {get{return decelEvType_;}}
	
	/// <summary>
	/// イベントによる移動動作中かどうか.
	/// </summary>
	/// <returns></returns>
	public bool isExecEventMove()
	{
		if (eventMoveMD_.isExecEventMove() || eventMoveTP_.isExecEventMove())
		{
			return true;
		}
		
		return false;
	}
		
	/// <summary>
	/// イベント移動中のプレイヤーの向きとターゲットとの角度を返す.
	/// </summary>
	/// <returns></returns>
	public float getEventMoveAngle()
	{
	    // Only the target-point mover records an angle; direction moves report 0.
	    if (eventMoveTP_.isExecEventMove())
	    {
	        return eventMoveTP_.getEventMoveAngle();
	    }
	    
	    return 0.0f;
	}
	
	/// <summary>
	/// イベント移動のID決定.
	/// </summary>
	public static string convertEventMoveTableId(float[] farray)
	{
		// Example: {1, 23, 4, 5} becomes evm_001_023_04_05. Fractions are truncated by the int
		// cast, and an array of any length other than 4 yields an empty id.
		if (farray.Count() != 4)
		{
			return string.Empty;
		}
		
		string	c0	= ((int)farray[0]).ToString("D3");
		string	c1	= ((int)farray[1]).ToString("D3");
		string	c2	= ((int)farray[2]).ToString("D2");
		string	c3	= ((int)farray[3]).ToString("D2");
		string	id	= "evm_" + c0 + "_" + c1 + "_" + c2 + "_" + c3;
		
		return id;
	}
	
	/// <summary>
	/// Reads a row's deceleration command without starting a move. type is set for any row found,
	/// but true is returned only for the four command types: command holds the first value for shot
	/// and attack, or a copy of all values for the directional and counter types.
	/// </summary>
	public bool getRequestNextCommand(UnitBase parentUnit, int commandId, string tableId, out DecelEventType type, out int[] command)
	{
		type	= DecelEventType.None;
		command	= null;
		
		if (null == parentUnit.MoveCtrl)
		{
			return false;
		}
		
		EventMoveParams	prm 	= parentUnit.MoveCtrl.getEventMoveParams(tableId);
		if (null == prm)
		{
			return false;
		}

		type	= prm.decEvType;
		
		switch (type)
		{
		case DecelEventType.ShotCommand:
		case DecelEventType.AttackCommand:
			command		= new int[1];
			// Assumes the row has at least one value; indexing an empty list throws
			// ArgumentOutOfRangeException.
			command[0]	= prm.decEvValues[0];
			return true;
			
		case DecelEventType.DirShotCommand:
			command		= prm.decEvValues.ToArray();
			return true;
			
		case DecelEventType.CounterCommand:
			command		= prm.decEvValues.ToArray();
	        return true;
	        
		default:
			return false;
		}
	}
	
	/// <summary>
	/// イベントの移動処理を開始する（方向指定）.
	/// </summary>
	public void requestEventMove(UnitBase parentUnit, int commandId, string tableId)
	{
		if (null == parentUnit.MoveCtrl)
		{
			return;
		}

		EventMoveParams	prm 	= parentUnit.MoveCtrl.getEventMoveParams(tableId);
		if (null == prm)
		{
			return;
		}
		
		// Clears both movers, the recorded decel event, the flick direction, the hit flag and the
		// camera lerp before starting, so only one event move runs at a time.
		reset(parentUnit);

		switch (prm.type)
		{
		case EventMoveType.MoveDirection:
			eventMoveMD_.request(parentUnit, prm.direction, prm.force,
			                     prm.easeInType,prm.easeOutType,
			                     prm.easeInTime, prm.easeKeepTime, prm.easeOutTime);
			break;
			
		case EventMoveType.TargetPosition:
		case EventMoveType.TargetPositionAH:
			bool adjustHeight   = (EventMoveType.TargetPositionAH == prm.type);
			eventMoveTP_.request(parentUnit, prm.offset, prm.range, prm.force,
			                     prm.easeInType, prm.easeOutType,
			                     prm.easeInTime, prm.easeOutTime, prm.timeOut, adjustHeight);
			break;
		}
		
		// Shot and attack keep a single value in decelEvValue_, while the directional and counter
		// types keep the whole list for lookup by input. None leaves the state that reset cleared.
		switch (prm.decEvType)
		{
		case DecelEventType.ShotCommand:
		case DecelEventType.AttackCommand:
			requestDecelEvent((int)prm.decEvType, prm.decEvValues[0], commandId);
			break;
			
		case DecelEventType.DirShotCommand:
		case DecelEventType.CounterCommand:
			requestDecelEvent((int)prm.decEvType, prm.decEvValues, commandId);
			break;
		}
		
		// The scale is restored by resetCameraLerpScale when either mover finishes or on reset.
		if (true == prm.useCameraLerp)
		{
			setCameraLerpScale(prm.cameraLerpScale);
		}
	}
	
	/// <summary>
	/// イベント移動予約をする（方向指定）.
	/// </summary>
	public void requestEventNoMove(UnitBase parentUnit, int commandId, float keepTime, float outTime, List<int> dirCommands)
	{
		if (null == parentUnit.MoveCtrl)
		{
			return;
		}
		
		reset(parentUnit);
		
		// Zero force means no displacement. The zero ease-in, keepTime hold and outTime ease-out
		// only decide when the decel callback fires, which opens the window for a directional
		// command taken from dirCommands.
		eventMoveMD_.request(parentUnit, Vector3.zero, 0.0f, MathUtil.EaseType.EaseIn, MathUtil.EaseType.EaseOut, 0.0f, keepTime, outTime);

		requestDecelEvent((int)DecelEventType.DirShotCommand, dirCommands, commandId);
	}
	
	/// <summary>
	/// EventMoveMDの移動処理を開始する.
	/// </summary>
	public void requestMD(UnitBase parentUnit, Vector3 direction, float force,
	                      MathUtil.EaseType easeInType, MathUtil.EaseType easeOutType,
	                      float easeInTime, float easeKeepTime, float easeOutTime)
	{
		// reset stops the other mover and clears the decel state, so this move carries no decel
		// event unless requestDecelEvent is called afterwards.
		reset(parentUnit);

		eventMoveMD_.request(parentUnit, direction, force, easeInType, easeOutType, easeInTime, easeKeepTime, easeOutTime);
	}
	
	/// <summary>
	/// EventMoveTPの移動処理を開始する.
	/// </summary>
	public void requestTP(UnitBase parentUnit, Vector3 offset, float range, float force,
	                      MathUtil.EaseType easeInType, MathUtil.EaseType easeOutType,
	                      float easeInTime, float easeOutTime, float timeOut)
	{
		// Passes no adjustHeight, so the normal target-point path is always used.
		reset(parentUnit);

		eventMoveTP_.request(parentUnit, offset, range, force, easeInType, easeOutType, easeInTime, easeOutTime, timeOut);
	}
	
	
	/// <summary>
	/// 減速イベントのリクエスト.
	/// </summary>
	public void requestDecelEvent(int type, int value, int command)
	{
		// The int cast accepts any value; decelTriggerCallback ignores types that are not positive
		// and not named.
		decelEvType_	= (DecelEventType)type;
		decelEvValue_	= value;
		decelEvCommand_ = command;
	}

	/// <summary>
	/// 減速イベントのリクエスト.
	/// </summary>
	public void requestDecelEvent(int type, List<int> values, int command)
	{
		decelEvType_	= (DecelEventType)type;
		// The list is copied, so later changes to the caller's list do not alter the stored
		// values.
		decelEvValues_	= new List<int>(values);
		decelEvCommand_ = command;
	}
	
	/// <summary>
	/// Must run each frame. Input is sampled after the movers, so a flick ending in this update is
	/// not yet seen by a callback the movers fire in the same update.
	/// </summary>
	public void update(UnitBase parentUnit)
	{
		if (null == decelTriggerCallbackDlg_)
		{
			// Created once and reused; until the first update it is null, so onDamage fires no
			// callback before then.
			decelTriggerCallbackDlg_ = new DecelTriggerCallback(decelTriggerCallback);
		}
		
		// 移動情報更新.
		if (eventMoveMD_.update(parentUnit, decelTriggerCallbackDlg_))
		{
			resetCameraLerpScale();
		}
		if (eventMoveTP_.update(parentUnit, decelTriggerCallbackDlg_))
		{
			resetCameraLerpScale();
		}
		
		updateDecelEventInput(parentUnit);
	}
	
	/// <summary>
	/// 入力関連の更新.
	/// </summary>
	/// <param name="parentUnit"></param>
	private void updateDecelEventInput(UnitBase parentUnit)
	{
		if (true == parentUnit.Pause)
		{
			return;
		}
		
		if (false == eventMoveMD_.isExecEventMove() && false == eventMoveTP_.isExecEventMove())
		{
			return;
		}
		
		// Under AI regulation the behaviour-supplied direction replaces the stored one every
		// update, even when it is zero.
		if (parentUnit.MainCtrl.IsEnableAIRegulation)
		{
			this.decelInputFlickDirection_ = aiDecelInputFlickDirection;
		}
		else
		{
			MouseCtrl	mc	= parentUnit.getActiveMouseCtrl();
			if (null == mc)
			{
				return;
			}
			
			// Only a completed flick overwrites the stored direction; it persists until reset, so
			// a flick made earlier in the move still counts at deceleration.
			if (mc.Flick == MouseCtrl.State.End)
			{
				this.decelInputFlickDirection_ = mc.getSwipeVectorNonScale();
			}
		}
	}
	
	/// <summary>
	/// ダメージ発生.
	/// </summary>
	/// <param name="parentUnit"></param>
	private void onDamageEvent(UnitBase parentUnit)
	{
		if (true == parentUnit.Pause)
		{
			return;
		}
		
		if (false == eventMoveMD_.isExecEventMove() && false == eventMoveTP_.isExecEventMove())
		{
			return;
		}
		
		// Damage only matters for counter events during an active move.
		if (DecelEventType.CounterCommand != decelEvType_)
		{
			return;
		}
		
		// Set before the callback so decelTriggerCounter picks the success value at index 1.
		this.onHit_ = true;
		
		if (decelTriggerCallbackDlg_ != null)
		    decelTriggerCallbackDlg_(parentUnit);
	}
	
	public void reset(UnitBase parentUnit)
	{
		eventMoveMD_.reset();
		eventMoveTP_.reset();
				
		decelEvType_ = DecelEventType.None;
		decelEvValue_ = 0;
		decelEvValues_.Clear();
		decelInputFlickDirection_ = Vector3.zero;
		onHit_ = false;
		
		resetCameraLerpScale();
	}
	
	public void onDamage(UnitBase parentUnit)
	{
		onDamageEvent(parentUnit);
	}
	
	/// <summary>
	/// 減速イベントが呼ばれる時のコールバック.
	/// プレイヤーは一緒にショットキャンセルも行う.
	/// </summary>
	/// <param name="parentUnit"></param>
	private void decelTriggerCallback(UnitBase parentUnit)
	{
		// Types 0 or below do nothing.
		if (0 < (int)decelEvType_)
		{
			switch (decelEvType_)
			{
				case DecelEventType.ShotCommand:
				{
							PlayerActionCtrl    pACtrl = parentUnit.ActionCtrl;
							if (null == pACtrl) break;
							ShotCtrl sCtrl = pACtrl.getShotCtrl();
							if (null == sCtrl) break;
							// Uses the single value stored by the one-value requestDecelEvent.
							sCtrl.abortShotEvent(parentUnit, false, decelEvCommand_, decelEvValue_, true);
				}
				break;
				
				case DecelEventType.AttackCommand:
					parentUnit.ActionCtrl.attack(false);
				break;
				
				case DecelEventType.DirShotCommand:
				    decelTriggerDirectionCommand(parentUnit);
				break;
				
                case DecelEventType.CounterCommand:
                    decelTriggerCounter(parentUnit);
                break;
                
				default:
				break;
			}
		}
	}
	
	/// <summary>
	/// 方向指定のコマンド.
	/// </summary>
	private void decelTriggerDirectionCommand(UnitBase parentUnit)
	{
		// Index 0 holds the no-input value; a result of 0 means no command.
		int		decelValue      = getDecelEvValue(0, 0);	// 入力なし.
		bool	useInput		= false;
		Vector3	vec				= Vector3.zero;

		if (parentUnit.MainCtrl.IsEnableAIRegulation)
		{
			if (0f < this.decelInputFlickDirection_.sqrMagnitude)
			{
				vec			= this.decelInputFlickDirection_;
				useInput	= true;
			}
		}
		else
		{
			MouseCtrl   mc = parentUnit.getActiveMouseCtrl();
			
			// For players, a swipe still being held takes priority over the stored flick.
			if (null != mc && mc.Swipe == MouseCtrl.State.Keep)
			{
				vec			= mc.getSwipeVector();
				useInput	= true;
			}
			else if (0f < this.decelInputFlickDirection_.sqrMagnitude)
			{
				vec			= this.decelInputFlickDirection_;
				useInput	= true;
			}
		}
		
		if (useInput && float.MinValue < vec.sqrMagnitude)
		{
			// Horizontal wins only when it is strictly larger: (3,-3) ties and resolves to down at
			// index 4, while (4,-3) gives right at index 2.
			if (Mathf.Abs(vec.y) < Mathf.Abs(vec.x))
			{
				if (0 < vec.x)
				{
					decelValue	= getDecelEvValue(2, 0);	// 右.
				}
				else
				{
					decelValue	= getDecelEvValue(1, 0);	// 左.
				}
			}
			else if (0 < vec.y)
			{
				decelValue	= getDecelEvValue(3, 0);	// 上.
			}
			else
			{
				decelValue	= getDecelEvValue(4, 0);	// 下.
			}
		}
		
		// Zero, whether from no input or an unset index, skips the command.
		if (0 == decelValue)
		{
			return;
		}
		
		// 減速時ショットのキャンセル処理.
		if (parentUnit.isCurrentPlayer() || parentUnit.isSupportPlayer())
		{
			// Only current or support players abort their shot with the chosen value.
			PlayerActionCtrl  pACtrl = parentUnit.ActionCtrl;
			if (null != pACtrl)
			{
				ShotCtrl sCtrl = pACtrl.getShotCtrl();
				if (null != sCtrl)
				{
					sCtrl.abortShotEvent(parentUnit, false, decelEvCommand_, decelValue, true);
				}
			}
		}
		
		// オンラインならキャンセルわざを通知.
		if (Battle.Instance.IsOnlineMode && parentUnit.isCurrentPlayer())
		{
			// Online, only the current player sends the chosen value through the synchronized
			// object.
			SynchronizedObject2	so2	= parentUnit.ActionCtrl.getSynchronizedObject2();
			if (null != so2)
			{
				so2.requestActionCommand(0, decelValue, Vector3.zero, 0, 0);
			}
		}
	}
	
	/// <summary>
	/// 反撃用(当身).
	/// </summary>
	private void decelTriggerCounter(UnitBase parentUnit)
	{
	    // 初期値は反撃失敗.
	    int decelValue       = getDecelEvValue(0, 0);
	    
	    // 被弾しているのであれば、反撃成功.
	    if (onHit_)
	        decelValue       = getDecelEvValue(1, 0);
		
		// The default 0 means no command is configured for this outcome; for example, a list with
		// only one value gives 0 on a hit.
		if (0 == decelValue)
		{
			return;
		}
		
	    // Reset runs after decelValue is read because it clears decelEvValues_ and onHit_; it also
	    // stops the movement early and resets the camera lerp. decelEvCommand_ survives reset and
	    // is still used below.
	    if (onHit_)
	    {
	        // 強制回避.
			reset(parentUnit);
	    }
		
		// 減速時ショットのキャンセル処理.
		if (parentUnit.isCurrentPlayer() || parentUnit.isSupportPlayer())
		{
			PlayerActionCtrl  pACtrl = parentUnit.ActionCtrl;
			if (null != pACtrl)
			{
				ShotCtrl sCtrl = pACtrl.getShotCtrl();
				if (null != sCtrl)
				{
					sCtrl.abortShotEvent(parentUnit, false, decelEvCommand_, decelValue, true);
				}
			}
		}
		
		// オンラインならキャンセルわざを通知.
		if (Battle.Instance.IsOnlineMode && parentUnit.isCurrentPlayer())
		{
			SynchronizedObject2	so2	= parentUnit.ActionCtrl.getSynchronizedObject2();
			if (null != so2)
			{
				so2.requestActionCommand(0, decelValue, Vector3.zero, 0, 0);
			}
		}
	}
	
	public int getDecelEvValue(int index, int defaultValue)
	{
		// Example: values {0,7,8} give 8 for index 2 and defaultValue for index 3.
		return (index + 1) <= decelEvValues_.Count ? decelEvValues_[index] : defaultValue;
	}
	
	private void setCameraLerpScale(float lookAt, float rotate, float position)
	{
		// Packs the three scales into x, y and z for the Vector3 overload.
		setCameraLerpScale(new Vector3(lookAt, rotate, position));
	}
	
	private void setCameraLerpScale(Vector3 scale)
	{
		// The key evMove pairs this call with resetCameraLerpScale.
		BattleCameraCtrl.Instance.setTempLerpScale("evMove", scale);
	}

	private void resetCameraLerpScale()
	{
		BattleCameraCtrl.Instance.resetTempLerpScale("evMove");
	}
}
