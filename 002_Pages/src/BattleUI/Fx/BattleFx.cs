/*
 * Runs the battle's staged effects, such as stage start, pause and game over. BattleFxCtrl.create
 * loads the optional area-result and pause prefabs and then the controller prefab. setup puts
 * every effect prefab under the controller and indexes the instances by their inspector FxType.
 * startFx plays one effect if it is idle. When an effect ends, BattleFxBase.end hides it, can fade
 * out the shared fader, and runs the caller's callbacks. The static Instance and the BattleUICtrl
 * fader are shared state, and create must finish before anything looks up effects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UI;
using Common;

namespace BattleUI.Fx
{
	/// <summary>
	/// Carries optional text arguments into play; it keeps a reference to the given array rather
	/// than a copy.
	/// </summary>
	public class FxParam
	{
		public FxParam( params string[] texts ) {
			this.texts = texts;
		}
		public string[] texts;
	}
	public abstract class BattleFxBase
		: MonoBehaviourEx
	{
		//inspector上から設定するエフェクトのタイプ
		[SerializeField]
		BattleFxCtrl.FxType type_;

		/// <summary>
		/// Runs when the effect ends, before finishCallback_ in both branches of end.
		/// </summary>
		Action callback_;
		/// <summary>
		/// When end stops the fader, this runs inside the fader's stop callback after its 0.2 s
		/// fade; otherwise it runs right after callback_.
		/// </summary>
		Action finishCallback_;

		/// <summary>
		/// True from a successful play until end. startFx, getActives and isFinishFx read it.
		/// </summary>
		bool isActive_;

		//演出が終了した時にフェンダーへ後処理を任せるフラグ
		bool isCallFaderStopOnEnd_ = true;

		//演出を非表示にするフラグ
		protected bool isAutoHide_ = true;

		protected BattleFxCtrl ctrl_;

		public BattleFxCtrl.FxType Type { get { return type_; } }
		public bool IsActive { get { return isActive_; } }

		public virtual void setup( BattleFxCtrl ctrl ) {
			ctrl_ = ctrl;
		}

		/// <summary>
		/// 白ブラーを使う演出の時は"isCallFaderStopOnEnd"をfalseにする。
		/// この関数が呼ばれた時点で何かしらの演出が再生中の場合には失敗する
		/// 終了処理で確実にFaderが消えるようisAutoHideフラグを追加 
		/// このフラグがfalseの場合、自前でDisable処理が必要
		/// </summary>
		public void playFx( FxParam param, bool isCallFaderStopOnEnd, bool isAutoHide, Action callback, Action finishCallback )
		{
			// Must come after the call below, because a successful play resets isAutoHide_ to
			// true. This line also sets the flag when play returns false.
			playFx( param, isCallFaderStopOnEnd, callback, finishCallback );
			isAutoHide_ = isAutoHide;
		}

		public void playFx( FxParam param, bool isCallFaderStopOnEnd, Action callback, Action finishCallback )
		{
			// Callbacks and flags are stored only when the derived play accepts the parameter; on
			// false the previous state and IsActive stay unchanged.
			if ( play( param ) ) {
				callback_ = callback;
				finishCallback_ = finishCallback;
				isActive_ = true;

				//isCallFaderStopOnEndフラグはendでFader.stopを呼び出すか否か
				isCallFaderStopOnEnd_ = isCallFaderStopOnEnd;
				isAutoHide_ = true;
			}
		}

		/// <summary>
		/// 何かき処理がある場合は派生させてbase.forceEndを呼び出してください。
		/// </summary>
		public virtual void forceEnd() {
			end();
		}

		/// <summary>
		/// 白ブラーを使う演出などで途中で演出を強制終了させたい場合はこの関数を継承させて記述
		/// </summary>
		protected virtual void end() {
			// With auto-hide off the object stays visible, and the subclass must deactivate it
			// itself.
			if( isAutoHide_ ) {
				gameObject.SetActive( false );
			}
			isActive_ = false;
			if ( isCallFaderStopOnEnd_ ) {
				// The fader fade runs asynchronously, so onEndFx and callback_ run immediately and
				// finishCallback_ runs once the fade completes.
				ctrl_.Fader.stop( 0.2f, () => {
					if( finishCallback_ != null ) {
						finishCallback_.Invoke() ;
					}
				} );
				ctrl_.onEndFx();
				if ( callback_ != null ) {
					callback_.Invoke();
				}
			} else {
				ctrl_.onEndFx();
				if ( callback_ != null ) {
					callback_.Invoke();
				}
				if( finishCallback_ != null ) {
					finishCallback_.Invoke();
				}
			}
		}

		/// <summary>
		/// Derived effects start their visuals here and return whether the effect actually began.
		/// </summary>
		protected abstract bool play( FxParam param );
	}

	public class BattleFxCtrl
		: MonoBehaviourEx
	{
		public enum FxType {
			AreaResult,//エリアごとのクリア結果表示
			StageStart,//ステージ開始
			StartOperations1,//作戦行動開始(達成条件選択省略)
			StartOperations2,//作戦行動開始
			StartOperations3,//作戦行動開始
			NextStage,//次のエリアへ進行演出
			MissionComplete,//時限ミッションクリア
			FormidableEnemy,//強敵出現
			FormidableEnemyDefaeted,//強敵撃破
			EmergencyAlert,//緊急警報

			TargetDestruction,//目標破壊

			Failed,//失敗演出
			Pause,//PauseWindow表示演出
			ChangePlayer,//プレイヤー交代演出
			DeadChange,//ユニット死亡時交代演出
			SupporterDead,//補助ユニット死亡演出
			AllDead,//全滅演出
			TimeOver,//時限ミッション失敗演出
			GameOver,//ゲームオーバー演出(行動不能記念)
			Retire,//演出入り
			Retry,//リトライ
			FailedTimeOver,
			FailedAllKill,
			FailedAllKillSync,
		}

		[SerializeField]
		Animator animator_;

		[SerializeField]
		BattleFxBase[] prefabs_;

		BattleFxBase[] list_;

		/// <summary>
		/// Set only by create once the controller prefab is instantiated and set up; cleared in
		/// OnDestroy.
		/// </summary>
		static BattleFxCtrl _instance;
		public static BattleFxCtrl Instance { get { return _instance; } }
		public Animator Animator { get { return animator_; } }
		/// <summary>
		/// Resolved on each access through BattleUICtrl.Instance, so that instance must exist
		/// whenever an effect ends with a fader stop.
		/// </summary>
		public BattleFxFader Fader { get { return BattleUICtrl.Instance.Fader; } }

		/// <summary>
		/// Each load is awaited by polling isLoading once per frame, so the loads run one after
		/// another. Area results load only when lastAreaNum exceeds 1, and pause loads only
		/// offline. A skipped prefab stays null and setup ignores it.
		/// </summary>
		public static IEnumerator create() {
			bool isLoading = true;

			GameObject pausePrefab = null;
			GameObject areaResultPrefab = null;

			//緊急ミッションを除いた最後のエリアでない場合はエリアクリア画面を表示する
			if ( Battle.Instance.ProgressMan.AreaInfo.lastAreaNum > 1 ) {
				isLoading = true;
				SceneResources.loadAsync<GameObject>( "BattleAreaResult", ( p ) => {
					areaResultPrefab = p;
					isLoading = false;
				} );
				while ( isLoading ) {
					yield return null;
				}
			}

			// Onlineには無い画面
			if ( !Battle.Instance.IsOnlineMode ) {
				isLoading = true;
				SceneResources.loadAsync<GameObject>( "BattlePause", ( p ) => {
					pausePrefab = p;
					isLoading = false;
				} );
				while ( isLoading ) {
					yield return null;
				}
			}

			isLoading = true;
			SceneResources.loadAsync<GameObject>( "BattleTitleProduction", ( p ) => {
				// setup runs before isLoading clears, so the effect index is complete by the time
				// the coroutine finishes.
				_instance = ( Instantiate( p ) as GameObject ).GetComponent<BattleFxCtrl>();
				_instance.setup( areaResultPrefab, pausePrefab );
				isLoading = false;
			} );
			while ( isLoading ) {
				yield return null;
			}
		}

		/// <summary>
		/// 演出を開始する
		/// </summary>
		public void startFx( FxType type, FxParam param = null, Action callback = null, bool isCallFaderStopOnEnd = true, bool isAutoHide = true, Action finishCallback = null ) {
			// If a type has no effect, or its effect is already active, the request is dropped and
			// neither callback ever runs.
			BattleFxBase fx = getFxBase( type );

			if ( fx != null && !fx.IsActive ) {
				fx.playFx( param, isCallFaderStopOnEnd, isAutoHide, callback, finishCallback );
			}
		}

		/// <summary>
		/// Empty body; BattleFxBase.end calls it on every end.
		/// </summary>
		public void onEndFx() {
		}

		/// <summary>
		/// 作戦失敗時に再生中の全演出を強制ストップ
		/// </summary>
		public void InActiveAllFx() {
			// forceEnd goes through end, so each stopped effect still runs its callbacks and fader
			// handling.
			for( int i = 0; i < list_.Length; i++ ) {
				BattleFxBase fx = list_[ i ];

				if( fx != null && fx.IsActive ) {
					fx.forceEnd();
				}
			}
		}

		/// <summary>
		/// FxType -> Fx
		/// </summary>
		public BattleFxBase getFxBase( FxType type ) {
			// The enum value is the index. list_ has one slot per FxType, so any defined type is
			// in range, but it exists only after setup.
			return list_[ (int)type ];
		}

		/// <summary>
		/// 再生中のFxBaseを返す
		/// </summary>
		public BattleFxBase[] getActives() {
			return Array.FindAll( list_, ( i ) => i != null && i.IsActive );
		}

		/// <summary>
		/// 演出が全て終了しているか
		/// Battle.Phase_Relayに使用
		/// </summary>
		public bool isFinishFx() {
			for( int i = 0; i < list_.Length; i++ ) {
				BattleFxBase fx = list_[ i ];

				if( fx != null && list_[ i ].IsActive ) {
					return false;
				}
			}
			return true;
		}

		void OnDestroy() {
			if( null != _instance ) {
				_instance = null;
			}
		}


		/// <summary>
		/// フェード用の画像と、UIのリソースが読み込まれた後の処理
		/// </summary>
		void setup( GameObject areaResultPrefab, GameObject pausePrefab ) {
			//エリアリザルト
			if( areaResultPrefab != null ) {
				// The area-result and pause instances are added before the inspector prefabs. All
				// of them are collected later by the child scan, not stored here.
				addFxBase(  areaResultPrefab.GetComponent<BattleFxBase>() );
			}

			//ポーズ
			if( pausePrefab != null ) {
				addFxBase(  pausePrefab.GetComponent<BattleFxBase>() );
			}

			//それ以外
			for( int i = 0; i < prefabs_.Length; i++ ) {

				//演出なし
				if( prefabs_[ i ] == null ) {
					continue;
				}

				addFxBase(  prefabs_[ i ] );
			}

			//演出数は決まっているので,取れるようにArray化
			int fxCou = Enum.GetValues( typeof( FxType ) ).Length;
			// There are 24 FxType values with default numbering, so the array has indices 0 to 23.
			list_ = new BattleFxBase[ fxCou ];

			//追加されたのを取ってくる
			BattleFxBase[] bases = gameObject.GetComponentsInChildren<BattleFxBase>( true );

			foreach( BattleFxBase b in bases ) {
				//setup中はActiveじゃないので
				b.gameObject.SetActive( true );
				b.setup( this );
				b.gameObject.SetActive( false );
				list_[ (int)( b.Type ) ] = b;
			}
		}

		void addFxBase( BattleFxBase prefab ) {
			//prefab取ってくる
			BattleFxBase b = ( Instantiate( prefab.gameObject, this.transform, false ) as GameObject ).GetComponent<BattleFxBase>();

			if( b == null ) {
				return ;
			}

			b.transform.localPosition = Vector3.zero;
			b.transform.localScale = Vector3.one;
			b.transform.localRotation = Quaternion.identity;
		}
	}
}
