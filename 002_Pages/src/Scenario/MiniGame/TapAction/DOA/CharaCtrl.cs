/*
 * Moves a player avatar across the stage's footholds through a state machine of idle, stand, jump,
 * move, land or fall-landing, goal jump, goal move and goal effect states. The calls must come in
 * order: `setup` stores the stage and callbacks and enters idle, `avatarSetting` must precede
 * `createAvatar`, and that coroutine switches to stand once the avatar has loaded. After
 * `playReset`, each `playMoveNext` request is picked up by the stand state and becomes a hop from
 * the current foothold to the next. Each state's entry plays an animation whose parameters decide
 * how long that state lasts and how long the hop takes. At landing, the balance callback chooses
 * between a normal landing and a fall.
 */
using UnityEngine;
using StateMachineBase;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Scenario.MiniGame.TapAction.DOA
{
	//--------------
	//	CharaCtrl
	//-------------//
	public class CharaCtrl : MonoBehaviourEx
	{
		//--------------
		//	変数型宣言
		//-------------//
		//----
		//	アタッチ情報
		//-------------//
		[SerializeField] private Transform ctrlObj_ = null;

		//----
		//	変数
		//-------------//
		protected CharaFSM	state_ = new CharaFSM();
		private AvatarSetting avatarSetting_ = null;
		/// <summary>
		/// Chance from 0 to 1 that a jump voice is played when a hop begins.
		/// </summary>
		private float playVoiceRatio_ = 0f;
		/// <summary>
		/// Jump voices keyed by grade; instances compare by reference, so several entries may share
		/// a grade, and the first match in enumeration order is used.
		/// </summary>
		HashSet<Voice> voiceJump_ = null;
		Voice voiceGoal_ = null;
		/// <summary>
		/// Thresholds l and s that the balance value is compared against at landing to pick a
		/// balance animation.
		/// </summary>
		private BalanceGauge.Border balanceBorder_ = null;
		private Scenario.Character.Avatar avatar_ = null;
		private Stage stage_ = null;
		/// <summary>
		/// Balance source; a value of 1 or more at the end of a hop leads to the fall landing, and
		/// a missing callback counts as 0.
		/// </summary>
		private Func<float> getBalance_ = null;
		private Action onStanding_ = null;
		private Action onJumping_ = null;
		private Action onMoving_ = null;
		private Action onLanding_ = null;
		private Action onFalling_ = null;
		private Action onGoal_ = null;

		//----
		//	フィールド
		//-------------//
		private int currentFootHoldIdx_ = 0;
		/// <summary>
		/// Target of the hop in progress; it wraps to 0 past the last foothold.
		/// </summary>
		private int nextFootHoldIdx_ = 0;
		/// <summary>
		/// Set by playMoveNext and blocks further input; it is cleared on stand entry and on
		/// leaving the fall and goal-effect states.
		/// </summary>
		private bool isMove_ = false;
		/// <summary>
		/// Grade of the last accepted hop, used to choose the jump voice.
		/// </summary>
		private uint moveGrade_ = 0;

		//--------------
		//	プロパティ
		//-------------//
		public Transform CtrlObj { get { return ctrlObj_; } }

		//アバター情報
		public Scenario.Character.Avatar Avatar { get { return avatar_; } }

		/// <summary>
		/// Returns 0 when the next index lies beyond the foothold list.
		/// </summary>
		public int NextHootHoldLevel
		{
			get
			{
				var idx = nextFootHoldIdx_;
				if ( idx < stage_.FootHoldList.Count ) return stage_.FootHoldList[ nextFootHoldIdx_ ].Level;
				return 0;
			}
		}

		public int CurrentFootHoldIdx { get { return currentFootHoldIdx_; } }

		/// <summary>
		/// No bounds check: the stage must hold an entry at currentFootHoldIdx_.
		/// </summary>
		public int CurrentHootHoldLevel { get { return stage_.FootHoldList[ currentFootHoldIdx_ ].Level; } }

		//--------------
		//	ゴールしたかどうか
		//-------------//
		public bool IsGoal
			=>
				stage_.FootHoldList[ currentFootHoldIdx_ ].Type == FootHold.FootHoldType.LastFloat ||
				stage_.FootHoldList[ currentFootHoldIdx_ ].Type == FootHold.FootHoldType.GoalFloat ||
				stage_.FootHoldList[ currentFootHoldIdx_ ].Type == FootHold.FootHoldType.GoalShore;

		//--------------
		//	アクション中かどうか
		//-------------//
		public bool IsActing { get { return isMove_; } }

		//--------------
		//	設定表情クラス
		//-------------//
		public class AvatarSetting
		{
			//--------------
			//	表情パラメーター
			//-------------//
			public class Param
			{
				public string id;
				public float transitionDuration;
				public float normalizedTime;
				/// <summary>
				/// transSec is how long the state that played this animation waits before moving
				/// on; moveSec is the duration of the hop interpolation.
				/// </summary>
				public float transSec;
				public float moveSec;

				public Param( string id, float transitionDuration, float normalizedTime, float transSec, float moveSec )
				{
					this.id = id;
					this.transitionDuration = transitionDuration;
					this.normalizedTime = normalizedTime;
					this.transSec = transSec;
					this.moveSec = moveSec;
				}
			}

			public List<Param>	animStart;
			public List<Param>	animStand;
			public List<Param>	animMove;
			public List<Param>	animBalanceS;
			public List<Param>	animBalanceL;
			public List<Param>	animFall;
			public List<Param>	animGoalMove;
			public List<Param>	animGoalAct;

			public AvatarSetting()
			{
				animStart = new List<Param>();
				animStand = new List<Param>();
				animMove = new List<Param>();
				animBalanceS = new List<Param>();
				animBalanceL = new List<Param>();
				animFall = new List<Param>();
				animGoalMove = new List<Param>();
				animGoalAct = new List<Param>();
			}

			//全アニメーションリストを返す。
			public List<Param> AllAnims
			{
				// Builds a new list on each call, in a fixed order; createAvatar uses it to
				// register every animation state on the avatar.
				get
				{
					var list = new List<Param>();
					list.AddRange( animStart );
					list.AddRange( animStand );
					list.AddRange( animMove );
					list.AddRange( animBalanceS );
					list.AddRange( animBalanceL );
					list.AddRange( animFall );
					list.AddRange( animGoalMove );
					list.AddRange( animGoalAct );

					return list;
				}
			}
		}

		//--------------
		//	キャラクターFSM
		//-------------//
		protected class CharaFSM : FSMBase
		{
			public float dt = 0f;
			public float stateTime = 0f;
			public float transSec = 0f;
			public float moveSec = 0f;
			/// <summary>
			/// Carries the goal-move animation index into the goal effect so both play the same
			/// pairing.
			/// </summary>
			public int motionIdx = 0;


			/// <summary>
			/// Clears only the state timer and keeps the transSec and moveSec values just set by
			/// playAvatarAnim.
			/// </summary>
			public void resetStateParam()
			{
				stateTime = 0f;
			}

			/// <summary>
			/// Used just before a transition; the next state's entry sets the timings again through
			/// playAvatarAnim. If no animation is played there, transSec stays 0 and that timed
			/// state ends on its first update.
			/// </summary>
			public void resetTransParam()
			{
				stateTime = 0f;
				transSec = 0f;
				moveSec = 0f;
			}
		}

		//--------------
		//	ボイス
		//-------------//
		private class Voice
		{
			/// <summary>
			/// Matched against moveGrade_ when a hop starts.
			/// </summary>
			public uint grade;
			public string voiceId;

			public Voice( uint grade, string voiceId )
			{
				this.grade = grade;
				this.voiceId = voiceId;
			}
		}

		//--------------
		//	初期化
		//-------------//
		public void setup( Stage stage, Func<float> getBalance, Action onStanding, Action onJumping, Action onMoving, Action onLanding, Action onFalling, Action onGoal )
		{
			//----
			stage_ = stage;
			// Any callback may be null; each call site checks before invoking.
			getBalance_ = getBalance;
			onStanding_ = onStanding;
			onJumping_ = onJumping;
			onMoving_ = onMoving;
			onLanding_ = onLanding;
			onFalling_ = onFalling;
			onGoal_ = onGoal;
			//----
			voiceJump_ = new HashSet<Voice>();
			// Voices are cleared here, so setVoice must be called after setup.
			voiceGoal_ = null;
			//----
			state_.transition( new FSMBase.State( stateIdle ) );

			// Both indices stay 0 until playReset sets up the first hop.
			currentFootHoldIdx_ = 0;
			nextFootHoldIdx_ = 0;
		}

		//--------------
		//	終了
		//-------------//
		public void delete()
		{
			//アバター廃棄
			if ( avatar_ == null ) return;
			avatar_.destroy();
		}

		//--------------
		//	アバターセッティング
		//-------------//
		public void avatarSetting( AvatarSetting setting )
		{
			avatarSetting_ = setting;
		}

		//--------------
		//	バランスゲージボーダー設定
		//-------------//
		public void balanceBorderSetting( BalanceGauge.Border balanceBorder )
		{
			balanceBorder_ = balanceBorder;
		}

		//--------------
		//	アバター生成
		//-------------//
		public IEnumerator createAvatar( uint cbaseId, uint cosId )
		{
			// A previous avatar is destroyed before a new one is built.
			if ( avatar_ != null )
			{
				avatar_.destroy();
				avatar_ = null;
			}

			avatar_ = new Scenario.Character.Avatar();

			//モーションを追加
			var animList = avatarSetting_.AllAnims;
			// An empty motion set is reported as an error, and no animation states are then
			// registered.
			if ( animList.Count <= 0 )
			{
				Diagnostics.Error.stop( "モーションが設定されていません。" );
			}
			foreach ( var anim in animList )
			{
				avatar_.addAnimState( anim.id );
			}

			//ボイスのロード
			stage_.Player.loadVoiceAsync( cbaseId );

			// Cleared by the Disposable.Create action, which runs when the composite is disposed;
			// completion of the create stream disposes dispoise and with it the composite, ending
			// the wait below.
			var loading = true;
			var dispoise = new UniRx.SingleAssignmentDisposable();
			avatar_.release();
			avatar_.dispose = dispoise;
			dispoise.Disposable = new UniRx.CompositeDisposable( new IDisposable[] { UniRx.ObservableExtensions.Subscribe( avatar_.create( cbaseId, cosId, 0, ctrlObj_.gameObject, true, 1f, Common.Avatar.AliceAvatar.ModelMode.Home, true ), a => { }, a => { Diagnostics.Error.stop( "アバターの生成に失敗\n" + a.Message ); }, ( ) => { dispoise.Dispose(); } )
				, dispoise
				, UniRx.Disposable.Create( () =>
				{
					avatar_.dispose = null;
					loading = false;
					// Runs once loading finishes, after the avatar exists, so the shadow can be
					// switched off here.
					avatar_.AvatarBuilder.AvatarProvider.setAvatarShadowEnable( false );
				}
			) } );

			while ( loading ) yield return null;

			// The stand state is entered only after loading, so its entry animation has a built
			// avatar to play on.
			state_.transition( new FSMBase.State( stateStand ) );
		}

		//--------------
		//	アバター表示
		//-------------//
		public void setAvatarActive( bool active )
		{
			if ( avatar_ == null )
			{
				return;
			}

			avatar_.AvatarBuilder.setVisible( active );

			if( active == true )
			{
				// The avatar root is snapped back onto ctrlObj_ whenever it is shown.
				avatar_.AvatarBuilder.AvatarRoot.transform.localPosition = Vector3.zero;
			}
		}

		//--------------
		//	ボイス演出を行う確率を設定
		//-------------//
		public void setPlayVoiceRatio( float ratio )
		{
			playVoiceRatio_ = ratio;
		}

		//--------------
		//	ボイスセッティング
		//-------------//
		public void setVoice( string situation, uint grade, string voiceId )
		{
			// Situations are matched case-insensitively, and unknown ones are ignored. Jump voices
			// accumulate, while the goal voice is replaced.
			situation = situation.ToLower();

			switch ( situation )
			{
				//--------------
				//	ジャンプ
				//-------------//
				case "jump":
					voiceJump_.Add( new Voice( grade, voiceId ) );
					break;

				//--------------
				//	ゴールジャンプ
				//-------------//
				case "goaljump":
					voiceGoal_ = new Voice( grade, voiceId );
					break;
			}
		}

		//--------------
		//	更新
		//-------------//
		public void update( float dt )
		{
			// dt is stored before the update so the state functions can read it for their timers.
			state_.dt = dt;
			state_.update();
		}

		//--------------
		//	プレイリセット
		//-------------//
		public void playReset()
		{
			currentFootHoldIdx_ = 0;
			// The first hop goes from foothold 0 to foothold 1.
			nextFootHoldIdx_ = currentFootHoldIdx_ + 1;
			isMove_ = false;
		}

		//プレイ中は常時発生
		public void playMoveNext( uint moveGrade )
		{
			//アクション中だった場合はボタンを押しても反応しない。
			if ( isMove_ ) return;

			// The request is only recorded here; the stand state turns it into a jump on its next
			// update.
			isMove_ = true;
			moveGrade_ = moveGrade;
		}

		//前回使用したHoldカウントをアインデックスに変更する。
		void idxMoveNext()
		{
			// Example: with 5 footholds, current 3 and next 4 become current 4 and next 5, which
			// wraps to 0.
			currentFootHoldIdx_ = nextFootHoldIdx_;
			//----
			nextFootHoldIdx_++;
			if ( stage_.FootHoldList.Count <= nextFootHoldIdx_ ) nextFootHoldIdx_ = 0;
		}

		//--------------
		//	アバター表情アニメーション再生
		//-------------//
		int playAvatarAnim( List<AvatarSetting.Param> list, int idx = -1 )
		{
			// Without an avatar, 0 is returned and transSec and moveSec keep their current values.
			if ( avatar_ == null ) return 0;

			if ( idx < 0 || list.Count <= idx )
			{
				// An index of -1, the default, or an out-of-range index picks a random entry.
				idx = UnityEngine.Random.Range( 0, list.Count );
			}

			var param = list[ idx ];
			avatar_.AvatarBuilder.AvatarProvider.playAnimationCrossFade( param.id, param.transitionDuration, null, param.normalizedTime );

			// These values time the state that called this method and any hop that follows.
			state_.transSec = param.transSec;
			state_.moveSec = param.moveSec;

			return idx;
		}

		//--------------
		//	着地して足場の位置に合わせる
		//-------------//
		void landFootHold( bool addForce = false )
		{
			// Negative or past-end indices leave the position untouched.
			if ( currentFootHoldIdx_ < 0 ) return;

			//何らかのエラー
			if ( stage_.FootHoldList.Count <= currentFootHoldIdx_ ) return;

			// The sinking force is applied only on landings, not on every frame.
			if ( addForce == true ) stage_.FootHoldList[ currentFootHoldIdx_ ].addForce();

			ctrlObj_.position = stage_.FootHoldList[ currentFootHoldIdx_ ].SurfacePos;
		}

		//--------------
		//	ボイスを再生
		//-------------//
		void playVoice( string voiceId, float ratio )
		{
			// A ratio of 1 always plays the voice, because the draw never exceeds 1.
			if ( UnityEngine.Random.Range( 0f, 1f ) <= ratio )
			{
				stage_.Player.playVoice( avatar_.CharaBaseId, voiceId );
				avatar_.AvatarBuilder.AvatarProvider.playLipSync( "aaaaa" );
			}
		}

		//--------------
		//	アイドル
		//-------------//
		int stateIdle( int state )
		{
			switch ( state )
			{
				//初期化
				case StateMachineBase.FSMBase.STATE_ENTER:
					break;

				//更新
				case StateMachineBase.FSMBase.STATE_UPDATE:
					// Keeps the character pinned to the bobbing foothold; this state has no exit
					// of its own and is left only through setup or createAvatar.
					landFootHold();
					break;

				//破棄
				case StateMachineBase.FSMBase.STATE_RELEASE:
					break;
			}

			return ( 0 );
		}

		//--------------
		//	スタンド
		//-------------//
		int stateStand( int state )
		{
			switch ( state )
			{
				//初期化
				case StateMachineBase.FSMBase.STATE_ENTER:
					// Clearing isMove_ on entry lets the next tap be accepted. Foothold 0 uses the
					// start animation, and every other foothold uses the standing one.
					state_.resetStateParam();
					isMove_ = false;
					if( onStanding_ != null ) onStanding_();
					//スタート演出じゃなかったら通常使う経立ち演出
					if ( currentFootHoldIdx_ == 0 ) playAvatarAnim( avatarSetting_.animStart );
					else playAvatarAnim( avatarSetting_.animStand );
					break;

				//更新
				case StateMachineBase.FSMBase.STATE_UPDATE:
					if ( isMove_ == true )
					{
						state_.resetTransParam();
						// resetTransParam runs first, so the jump entry's animation sets fresh
						// timings.
						state_.transition( new FSMBase.State( stateJump ) );
						return ( 0 );
					}
					//---
					landFootHold();
					break;

				//破棄
				case StateMachineBase.FSMBase.STATE_RELEASE:
					break;
			}

			return ( 0 );
		}

		//--------------
		//	ジャンプ
		//-------------//
		int stateJump( int state )
		{
			switch ( state )
			{
				//初期化
				case StateMachineBase.FSMBase.STATE_ENTER:
					state_.resetStateParam();
					if( onJumping_ != null ) onJumping_();
					//----
					playAvatarAnim( avatarSetting_.animMove );
					break;

				//更新
				case StateMachineBase.FSMBase.STATE_UPDATE:
					// The jump waits out the transSec of the animMove entry before the hop begins.
					state_.stateTime += state_.dt;
					if ( state_.transSec <= state_.stateTime )
					{
						state_.transition( new FSMBase.State( stateMove ) );
						return (0);
					}

					landFootHold();
					break;

				//破棄
				case StateMachineBase.FSMBase.STATE_RELEASE:
					break;
			}

			return ( 0 );
		}

		//--------------
		//	移動
		//-------------//
		int stateMove( int state )
		{
			switch ( state )
			{
				//初期化
				case StateMachineBase.FSMBase.STATE_ENTER:
					state_.resetStateParam();
					if( onMoving_ != null ) onMoving_();
					//----
					playVoice( voiceJump_.FirstOrDefault( a => a.grade == moveGrade_ )?.voiceId, playVoiceRatio_ );
					break;

				//更新
				case StateMachineBase.FSMBase.STATE_UPDATE:
					state_.stateTime += state_.dt;
					// Progress of the hop clamped to 0 to 1; example: moveSec 0.5 and stateTime
					// 0.25 give 0.5, which places the character halfway between the footholds.
					float moveRatio = Mathf.Clamp01( PMath.Statics.divSafe( state_.stateTime, state_.moveSec, 1f ) );

					ctrlObj_.position = stage_.FootHoldList[ currentFootHoldIdx_ ].SurfacePos * ( 1f - moveRatio ) + stage_.FootHoldList[ nextFootHoldIdx_ ].SurfacePos * moveRatio;
					ctrlObj_.LookAt( stage_.FootHoldList[ nextFootHoldIdx_ ].SurfacePos );
					//---
					if ( 0.99999f < moveRatio )
					{
						// On arrival, the indices advance before landing so landFootHold targets
						// the foothold just reached.
						idxMoveNext();

						//着地時のみ波に何かしらのフォースをかける事によって位置を動かす。
						landFootHold( true );

						//次の値セットを入れる。
						state_.resetTransParam();
						// Balance below 1, or no balance callback, gives a normal landing; 1 or
						// more leads to the fall.
						if ( ( getBalance_?.Invoke() ?? 0f ) < 1f ) state_.transition( new FSMBase.State( stateLand ) );
						else state_.transition( new FSMBase.State( stateLandToFall ) );
					}
					break;

				//破棄
				case StateMachineBase.FSMBase.STATE_RELEASE:
					break;
			}

			return ( 0 );
		}

		//--------------
		//	着地
		//-------------//
		int stateLand( int state )
		{
			switch ( state )
			{
				//初期化
				case StateMachineBase.FSMBase.STATE_ENTER:
					state_.resetStateParam();
					Sound.Player.playSE( "doaxvv_se009" );
					//----
					//バランスに応じたアニメーションを再生する。
					if ( getBalance_ != null && getBalance_() >= balanceBorder_.l )
					{
						// The larger border is checked first. Below s no animation plays, so
						// transSec stays 0 and the state moves on at the next update.
						playAvatarAnim( avatarSetting_.animBalanceL );
					}
					else if ( getBalance_ != null && getBalance_() >= balanceBorder_.s )
					{
						playAvatarAnim( avatarSetting_.animBalanceS );
					}
					if( onLanding_ != null ) onLanding_();
					break;

				//更新
				case StateMachineBase.FSMBase.STATE_UPDATE:
					state_.stateTime += state_.dt;
					if ( state_.transSec <= state_.stateTime )
					{
						state_.resetTransParam();
						// A goal foothold type leads to the goal sequence; any other type returns
						// to stand for the next hop.
						if ( IsGoal ) state_.transition( new FSMBase.State( stateGoalJump ) );
						else state_.transition( new FSMBase.State( stateStand ) );
						return ( 0 );
					}
					landFootHold();
					break;

				//破棄
				case StateMachineBase.FSMBase.STATE_RELEASE:
					break;
			}

			return ( 0 );
		}

		//--------------
		//	転倒着地
		//-------------//
		int stateLandToFall( int state )
		{
			switch ( state )
			{
				//初期化
				case StateMachineBase.FSMBase.STATE_ENTER:
					state_.resetStateParam();
					Sound.Player.playSE( "doaxvv_se009" );
					//----
					playAvatarAnim( avatarSetting_.animFall );
					if( onFalling_ != null ) onFalling_();
					break;

				//更新
				case StateMachineBase.FSMBase.STATE_UPDATE:
					state_.stateTime += state_.dt;
					if ( state_.transSec <= state_.stateTime )
					{
						state_.resetTransParam();
						// After a fall the character stays idle. Leaving this state clears
						// isMove_.
						state_.transition( new FSMBase.State( stateIdle ) );
						return ( 0 );
					}
					landFootHold();
					break;

				//破棄
				case StateMachineBase.FSMBase.STATE_RELEASE:
					isMove_ = false;
					break;
			}
			return ( 0 );
		}

		//--------------
		//	ゴールジャンプ
		//-------------//
		int stateGoalJump( int state )
		{
			switch ( state )
			{
				//初期化
				case StateMachineBase.FSMBase.STATE_ENTER:
					state_.resetStateParam();
					if( onGoal_ != null ) onGoal_();
					//----
					state_.motionIdx = playAvatarAnim( avatarSetting_.animGoalMove );
					// Input stays blocked for the whole goal sequence.
					isMove_ = true;
					break;

				//更新
				case StateMachineBase.FSMBase.STATE_UPDATE:
					state_.stateTime += state_.dt;
					if ( state_.transSec <= state_.stateTime )
					{
						state_.transition( new FSMBase.State( stateGoalMove ) );
						return ( 0 );
					}

					landFootHold();
					break;

				//破棄
				case StateMachineBase.FSMBase.STATE_RELEASE:
					break;
			}

			return ( 0 );
		}

		//--------------
		//	ゴール移動
		//-------------//
		int stateGoalMove( int state )
		{
			switch ( state )
			{
				//初期化
				case StateMachineBase.FSMBase.STATE_ENTER:
					state_.resetStateParam();
					//----
					playVoice( voiceGoal_.voiceId, 1f );
					break;

				//更新
				case StateMachineBase.FSMBase.STATE_UPDATE:
					state_.stateTime += state_.dt;
					float moveRatio = Mathf.Clamp01( PMath.Statics.divSafe( state_.stateTime, state_.moveSec, 1f ) );

					ctrlObj_.position = stage_.FootHoldList[ currentFootHoldIdx_ ].SurfacePos * ( 1f - moveRatio ) + stage_.FootHoldList[ nextFootHoldIdx_ ].SurfacePos * moveRatio;
					ctrlObj_.LookAt( stage_.FootHoldList[ nextFootHoldIdx_ ].SurfacePos );
					//---
					if ( 0.99999f < moveRatio )
					{
						// Same arrival handling as stateMove, but it always continues to the goal
						// effect without a balance check.
						idxMoveNext();
						//着地時のみ波に何かしらのフォースをかける事によって位置を動かす。
						landFootHold( true );

						state_.resetTransParam();
						state_.transition( new FSMBase.State( stateGoalEffect ) );
					}
					break;

				//破棄
				case StateMachineBase.FSMBase.STATE_RELEASE:
					break;
			}

			return ( 0 );
		}

		//--------------
		//	ゴール演出
		//-------------//
		int stateGoalEffect( int state )
		{
			switch ( state )
			{
				//初期化
				case StateMachineBase.FSMBase.STATE_ENTER:
					state_.resetStateParam();
					Sound.Player.playSE( "doaxvv_se009" );
					//----
					playAvatarAnim( avatarSetting_.animGoalAct, state_.motionIdx );
					state_.motionIdx = 0;
					break;

				//更新
				case StateMachineBase.FSMBase.STATE_UPDATE:
					state_.stateTime += state_.dt;
					if ( state_.transSec <= state_.stateTime )
					{
						state_.resetTransParam();
						state_.transition( new FSMBase.State( stateIdle ) );
						return ( 0 );
					}
					landFootHold();
					break;

				//破棄
				case StateMachineBase.FSMBase.STATE_RELEASE:
					// isMove_ is cleared only when this state is left for idle.
					isMove_ = false;
					break;
			}

			return ( 0 );
		}
	}
}
