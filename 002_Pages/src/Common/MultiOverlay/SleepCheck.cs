/*
 * Shows a sleep overlay to the game host after a stretch with no input in the battle room, and
 * wakes on a drag. While the synchronized sleep status is 0, LateUpdate adds up idle time. On the
 * first frame that reaches the limit, it requests status 1 and withdraws room matching permission.
 * While the status is nonzero, it shows the overlay, and a first drag requests status 0 and
 * restores permission.
 */
using UnityEngine;

namespace Common.MultiOverlay
{
	public class SleepCheck:MonoBehaviourEx
	{
		//=====================================
		//プロパティー
		//=====================================
		[SerializeField] private global::UI.UIGraphicPointerInsideChecker	gpic_;
		[SerializeField] private GameObject	root_;
		private	float	timer_		= 0;	//無操作の経過時間
		private float	timeLimit_	= 0;	//表示までの時間
		private	bool	lastVis_	= false;//前回のスリープ中か

		//指の入力処理
		private InputSystem.FingerInput	fingerInput_ = new InputSystem.FingerInput(false);

		//=====================================
		private Pages.Frame.BattleRoom.BattleRoomController	BRCtrl{get{return Pages.Frame.BattleRoom.BattleRoomController.Instance;}}
		protected	Synchronizer2	Syncr{get{return Synchronizer2.Instance;}}
		//=====================================

		//=====================================
		//Functions
		//=====================================
		//-------------------------------------
		//初期化
		//-------------------------------------
		void	Awake()
		{
		}
		//-------------------------------------
		void	Start()
		{
			// This is read once at Start. A limit of 0 or less shows the overlay on the first
			// checked frame even with input, since a timer reset to 0 still satisfies 0 <= 0.
			timeLimit_ = DefinesTableAccessor.Instance.multiHostSleepTime;
		}
		//-------------------------------------
		//表示更新
		//-------------------------------------
		void	LateUpdate()
		{	//時間切れに伴う起動
			var vis = false;
			if( Syncr.IsInRoom && Syncr.IsGameHost && !BRCtrl.IsEnded && !Syncr.isPlayingBattleHost )
			{
				if( Syncr.NowSendSleepStatus == 0 )
				{
					vis = false;
					//残りの時間を減らしていく
					if(BRCtrl.IsReadyCheck||0<Input.touchCount || Input.GetMouseButton(0) || InputSystem.PadInput.getButton(InputSystem.PadInput.Behavior.Submit) )
					{
						timer_ = 0f;
					}
					else
					{
						// Scaled time is used, so idle time stops accumulating while the time
						// scale is 0.
						timer_ +=  Time.deltaTime ;
					}
					if( timeLimit_ <= timer_) 
					{
						vis = true;
						// lastVis_ limits the request to the first frame over the limit; later
						// frames where the status still reads 0 do not send it again.
						if(!lastVis_ )
						{
							Syncr.requestSyncSleepStatus(1);
							BRCtrl.setRoomMattingPermit(false,false);
						}
					}
				}
				else
				{
					timer_ = 0;
					vis = true;
					// The pointer-inside flag from gpic_ feeds fingerInput_ on each sleeping
					// frame; only a drag whose LastDraggedParam.isFirst is set wakes the room.
					fingerInput_.update(gpic_.IsPointerInside);
					//復帰処理
					if( fingerInput_.IsLastDragged )
					{
						if( fingerInput_.LastDraggedParam.isFirst )
						{
							Syncr.requestSyncSleepStatus(0);
							BRCtrl.setRoomMattingPermit(true,false);
						}
					}
				}
			}
			else
			{
				timer_ = 0;
			}
			//最後に現在値を保存する
			lastVis_  = vis;
			root_.SetActive( vis );
		}
	}
}
