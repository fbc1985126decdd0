/*
 * Runs the multiplayer ready-check countdown overlay once per frame. LateUpdate reads the room
 * state from Synchronizer2 and BattleRoomController and decides whether the countdown shows and
 * how many seconds remain. It plays the start, cancel and tick sounds by comparing against the
 * previous frame, then passes the result to updateAnim. updateAnim runs the edge-flash and
 * afterglow timers and sets the Animator flags. lastVis_ and lastTime_ hold the previous frame's
 * values and are overwritten only at the end of LateUpdate, so every edge test in both methods
 * compares against the last frame.
 */
using UnityEngine;
using System;

namespace Common.MultiOverlay
{
	public class ReadyCheck:MonoBehaviourEx
	{
		/// <summary>
		/// Tuning for one role, chosen by whether this client is the game host; the host set's obj_
		/// objects are enabled only for the host and the guest set's only for guests.
		/// </summary>
		[Serializable]
		private class Param
		{
			public bool	useCountDownFx_;			//カウントダウン強調を使用
			public float countDownTime_;			//カウントダウン強調アニメ開始時間
			public bool	useBgColorFx_;				//背景色強調を使用
			public float afterglowTime_;			//背景色強調アニメ開始時間
			public bool	useEdigeFx_;				//画面端点滅強調を使用
			public float edigeFxTime_;				//画面端点滅強調アニメ開始時間
			public GameObject[] obj_;
		}

		//=====================================
		//プロパティー
		//=====================================
		[SerializeField] private Animator	anim_;
		[SerializeField] private global::UI.NumericText.Root	timer_;
		[SerializeField] private GameObject	root_;
		[SerializeField] private Param hostPrm_;
		[SerializeField] private Param guestPrm_;
		[SerializeField] private GameObject	edigeFx_;
		private	bool	lastVis_	= false;		//前回の表示フラグ
		/// <summary>
		/// Holds the ceiling of the previous frame's time and is -1 while hidden; for example, a
		/// shown 2.4 is stored as 3.
		/// </summary>
		private int		lastTime_	= 0;		//前回のタイマー時間
		private float	edigeExTime_= 0;			//画面端点滅強調を開始する時間
		private float	afterglowTime_= 0;			//背景色点滅強調を開始する時間
		//=====================================
		private Pages.Frame.BattleRoom.BattleRoomController	BRCtrl
		{get{return Pages.Frame.BattleRoom.BattleRoomController.Instance;}}
		private	Synchronizer2	Syncr
		{ get{return Synchronizer2.Instance;}}
		//-------------------------------------
		//static
		//-------------------------------------
		private static	bool	isInit_g	= false;//初期化済みフラグ
		//アニメLayer
		private static int	hVisible_g			= 0;//Visibleフラグ
		private static int	hCountdownFx_g		= 0;//カウント強調フラグ
		private static int	hBgColor_g			= 0;//背景色強調フラグ
		private static int	hScreenEdgeFx_g		= 0;//画面端強調フラグ
		private static int	hScreenEdgeNone_g	= 0;//画面端無し
		//=====================================

		//=====================================
		//Functions
		//=====================================
		//-------------------------------------
		//表示チェック
		//-------------------------------------
		static ReadyCheck()
		{
		}
		//-------------------------------------
		private	static	void	checkInit()
		{
			// The hashes are static and shared by every instance, so only the first Awake computes
			// them.
			if( isInit_g ){return;}
			isInit_g = true;
			//静的ハッシュ値の取得
			hVisible_g =	Animator.StringToHash("Visible");
			hCountdownFx_g =Animator.StringToHash("CountdownFx");
			hBgColor_g =	Animator.StringToHash("BgColor");
			hScreenEdgeFx_g= Animator.StringToHash("ScreenEdgeFx");
			hScreenEdgeNone_g= Animator.StringToHash("ScreenEdgeNone");
		}
		//-------------------------------------
		//初期化
		//-------------------------------------
		void	Awake()
		{
			checkInit();
		}
		//-------------------------------------
		//表示更新
		//-------------------------------------
		void	LateUpdate()
		{	//残り時間の見た目を決定する
			var		vis = false;	//見た目フラグ
			// -1 marks "no countdown"; the later tests time<0 and -1<time rely on this value.
			var		time = -1.0f;
			//対戦中なら
			if( Syncr.IsInRoom && 1<Syncr.MemberList.Count )
			{	//終わってない 又は 観戦者リスト未送信
				if( !BRCtrl.IsEnded || Syncr.NowSendMainStatus == 90)
				{	//残り時間表示
					if( 0 <= Syncr.DisplayTime )
					{
						time =	Syncr.DisplayTime;
						vis = true;
					}
				}
			}
			//残り時間表示を更新
			timer_.setValue(time<0 ? 0 : time);
			//開始時音再生
			if( !lastVis_ )
			{
				if( vis ){Sound.Player.playSE("multi_standby_start");}
			}
			//終了時音再生
			if( !BRCtrl.IsEnded )
			{	//状態更新
				// The cancel sound plays only when the countdown vanishes while the battle is
				// still running, so a battle ending hides it silently.
				if( lastVis_ && !vis )
				{
					Sound.Player.playSE("multi_standby_cancel");
				}
			}
			//カウント音再生
			var	ctime = Mathf.CeilToInt( time );
			// A tick plays when the ceiling drops; for example, 3.01 to 2.99 moves ctime from 4 to
			// 3. A hidden frame stores -1, so the first shown frame never ticks.
			if( (-1 < time) && (ctime < lastTime_) )
			{
				Sound.Player.playSE("multi_standby_count");
			}
			//アニメーション更新
			if( Syncr.IsInRoom )
			{
				foreach( var o in hostPrm_.obj_ )
				{
					if( null  == o ){continue;}
					o.SetActive( Syncr.IsGameHost		);
				}
				foreach( var o in guestPrm_.obj_ )
				{
					if( null  == o ){continue;}
					o.SetActive(!Syncr.IsGameHost		);
				}
				updateAnim( vis, time, Syncr.IsGameHost ? hostPrm_ : guestPrm_ );
			}
			else
			{
				hideAnim();
			}
			//最後に現在値を保存する
			lastVis_  = vis;
			// This is saved last because updateAnim above reads lastVis_ and lastTime_ as the
			// previous frame's values; saving earlier would make every edge test see the current
			// frame.
			lastTime_ = ctime;
		}
		//-------------------------------------
		//アニメ更新
		//-------------------------------------
		private	void	updateAnim( bool vis, float time, Param param )
		{
			// Unscaled time keeps the emphasis timers running when Time.timeScale changes.
			var	deltaTime = Time.unscaledDeltaTime;
			//開始時
			if( !lastVis_ )
			{
				if( vis ){edigeExTime_= param.edigeFxTime_;}
			}
			//画面端点滅強調時間減算
			edigeExTime_ -= deltaTime;
			if( edigeExTime_ <= 0 ){edigeExTime_ = 0;}
			//終了時
			if( time < 0 )
			{
				// The afterglow is armed only on the frame a countdown whose ceiling had reached 1
				// or 0 disappears; for example, 0.4 left, then hidden. On later hidden frames
				// lastTime_ is -1, so it is not rearmed.
				if( lastTime_==0 || lastTime_==1 )
				{
					afterglowTime_ = param.afterglowTime_;
				}
			}
			//余韻減算
			afterglowTime_ -= deltaTime;
			if( afterglowTime_ <= 0 ){afterglowTime_ = 0;}
			//バトル終了時
			// A countdown cancelled above 1 stops the emphasis; one that ran out keeps its afterglow.
			if( BRCtrl.IsEnded || (!BRCtrl.IsEnded && lastVis_ && !vis && 1<lastTime_ ))
			{
				edigeExTime_ = 0;
				afterglowTime_ = 0;
			}
			//各種Animator更新
			anim_.SetBool( hVisible_g			,( vis || (0 < afterglowTime_ )));
			anim_.SetBool( hCountdownFx_g		,( vis && time<=param.countDownTime_ && param.useCountDownFx_ ));
			// The background emphasis is also on whenever the countdown is hidden, if the role
			// enables it.
			anim_.SetBool( hBgColor_g			,((!vis || (0<edigeExTime_) || (0<afterglowTime_)) && param.useBgColorFx_ ));
			edigeFx_.SetActive(				((0<edigeExTime_ ) || (0<afterglowTime_)) && param.useEdigeFx_ );
		}
		//-------------------------------------
		//表示非表示
		//-------------------------------------
		private	void	hideAnim()
		{	
			// The timers are zeroed so no leftover emphasis carries into the next time the client
			// is in a room.
			edigeExTime_ = 0;
			afterglowTime_ = 0;
			anim_.SetBool( hVisible_g			, false );
			anim_.SetBool( hCountdownFx_g		, false );
			anim_.SetBool( hBgColor_g			, false );
			edigeFx_.SetActive(  false );
		}
}
}
