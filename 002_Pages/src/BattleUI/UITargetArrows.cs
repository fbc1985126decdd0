/*
 * Drives the left, right and back target arrows of the battle HUD. On each unpaused frame,
 * updateTarget clears the arrows, then gives the left or right arrow the nearest lockable primary
 * enemy on that side of the camera, measured from the player. updateArrows then shows each arrow
 * that has a target and times out danger flashes. playDenger flashes the arrow facing an
 * off-screen world point. Pressing the left or right button locks the camera owner onto that
 * arrow's target. The back arrow receives no target from updateTarget and only shows danger
 * flashes.
 */
using UnityEngine;
using System.Collections.Generic;


namespace BattleUI
{
	public class UITargetArrows : MonoBehaviourEx
	{
		public enum Zone
		{
			Left,
			Right,
			Back,
		}

		[System.Serializable]
		private class Arrow
		{
			[SerializeField]
			private GameObject	obj_;

			[SerializeField]
			private GameObject	denger_;

			public UI.UIButtonEx	button;
			[HideInInspector]
			public float			magnitude;
			[HideInInspector]
			public TargetBase		target;

			/// <summary>
			/// Seconds since the danger flash was last raised. update hides the flash when it
			/// reaches 1, then stops counting until setDengerActive(true) resets it.
			/// </summary>
			private float		time_;
					
			public void setup()
			{
				this.setDengerActive( false );
				if( this.obj_ != null ){
					this.obj_.SetActive( false );
				}
			}

			public void preUpdate()
			{
				// Infinity lets the first enemy checked in updateTarget always win; nearer ones
				// then replace it.
				this.magnitude = float.PositiveInfinity;
				this.target = null;
			}

			public void update()
			{
				if( this.time_ < 1 ){
					this.time_ += Common.AppTime.DeltaTime;
					if( 1 <= this.time_ ){
						this.setDengerActive( false );
					}
				}
				// Visibility follows whether a target is held, written only on change.
				if( this.obj_ != null ){
					bool	f = this.target != null;
					if( f != this.obj_.activeSelf ){
						this.obj_.SetActive( f );
					}
				}
			}

			public void setDengerActive( bool isActive )
			{
				if( isActive == true ){
					this.time_ = 0;
				}
				this.denger_.SetActive( isActive );
			}

			public bool isActive()
			{
				return this.target != null;
			}

			public void reset()
			{
				this.target = null;
			}
		}

		[SerializeField]
		private Arrow	left_;

		[SerializeField]
		private Arrow	right_;

		[SerializeField]
		private Arrow	back_;

		[SerializeField]
		[Range(-1,0)]
		private float	backDot_ = -0.7f;


		/// <summary>
		/// Points in front of the camera and inside the viewport need no hint. Otherwise a cos
		/// below backDot_ picks back, and among the rest the sign of sin picks right or left, so a
		/// more negative backDot_ narrows the back zone.
		/// </summary>
		public void playDenger( Vector3 pos )
		{
			Camera	camera = BattleCameraCtrl.Instance.getCameraComponent();
			Vector3	p = camera.WorldToViewportPoint( pos );
			if( 0 < p.z && 0 < p.x && p.x < 1 && 0 < p.y && p.y < 1 ){
				return;
			}
			float	sin;
			float	cos;
			Util.getSinCos( camera, pos, out sin, out cos );
			if( cos < this.backDot_ ){
				this.back_.setDengerActive( true );
			}else
			if( 0 < sin ){
				this.right_.setDengerActive( true );
			}else{
				this.left_.setDengerActive( true );
			}
		}

		public bool isActive()
		{
			// Leaves out the back arrow, which never holds a target.
			return this.left_.isActive() || this.right_.isActive();
		}


		public void onRemove()
		{
			if( this.left_  != null ){ this.left_.reset();  }
			if( this.right_ != null ){ this.right_.reset(); }
			if( this.back_  != null ){ this.back_.reset();  }
		}

		/// <summary>
		/// Side is judged from the camera position and the camera forward flattened to XZ, but
		/// distance is measured from the player.
		/// </summary>
		public void updateTarget()
		{
			this.left_.preUpdate();
			this.right_.preUpdate();
			this.back_.preUpdate();

			UnitBase	player = UnitManager.Instance.getCurrentPlayer();
			// offUpdate still runs updateArrows, so the arrows just cleared by preUpdate hide and
			// the danger timers keep running.
			if( player == null || player.isAlive == false ){
				offUpdate();
				return;
			}
			List<UnitBase>	enemyList = UnitManager.Instance.getEnemyList();
			if( enemyList == null || enemyList.Count <= 0 ){
                offUpdate();
                return;
            }

			Vector3	pPos = player.transform.position;

	        Vector3		fwd = BattleCameraCtrl.Instance.transform.forward;
	        Vector2		cfv = new Vector2( fwd.x, fwd.z );
	        cfv.Normalize();
			Vector3	cPos = BattleCameraCtrl.Instance.transform.position;
			for( int i = 0; i < enemyList.Count; ++i ){
				UnitBase	enemy = enemyList[i];
				if( enemy != null && enemy.isPrimary == true && enemy.EnableLock == true && enemy.HasInnerCameraTarget == false ){
					Arrow	arrow = this.getArrow(cfv, cPos, enemy.transform.position);
					if (enemy.HasInnerCameraTarget == false && arrow != null) {
						float magnitude = Vector3.Magnitude (pPos - enemy.transform.position);
						if (magnitude < arrow.magnitude) {
							// The arrow stores the enemy's first TargetBase; an enemy with none is
							// skipped even if it is nearer.
							if (enemy.getTargetBase () != null && enemy.getTargetBase ().Count > 0) {
								arrow.magnitude = magnitude;
								arrow.target = enemy.getTargetBase () [0];
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Locks through the UnitLockCtrl on the camera owner's transform. Returns false when any
		/// link is missing or the arrow has no target this frame.
		/// </summary>
		public bool onClick( Zone zone )
		{
			Transform	cTrans = BattleCameraCtrl.Instance.getOwnerTransform();
			if( null != cTrans ){
				UnitLockCtrl	lockCtrl = cTrans.GetComponent<UnitLockCtrl>();
				if( null != lockCtrl ){
					Arrow	arrow = this.getArrow( zone );
					if( arrow != null && arrow.target != null ){
						lockCtrl.setLockTarget( arrow.target, true );

						return true;
					}
				}
			}
			return false;
		}

		private void Awake()
		{
			// Buttons are bound in Awake; Start then registers them as action buttons and hides
			// all three arrows through setup.
			BattleButtonSetupUtility.setupButton( this.left_ != null ? this.left_.button : null, () => { this.onClick( Zone.Left); }, BattleInput.ButtonType.Lock_L );
			BattleButtonSetupUtility.setupButton( this.right_ != null ? this.right_.button : null, () => { this.onClick( Zone.Right); }, BattleInput.ButtonType.Lock_R );
		}


		private void Start()
		{
			UIButtonCtrl	buttonCtrl = BattleUICtrl.Instance.ButtonCtrl;
			buttonCtrl.addActionButton( this.left_.button );
			buttonCtrl.addActionButton( this.right_.button );
			this.left_.setup();
			this.right_.setup();
			this.back_.setup();
		}

		private void Update()
		{
			// While paused nothing updates, so targets, visibility and danger timers freeze.
			if( Common.AppTime.Instance.IsPause ){
				return;
			}

			this.updateTarget();
			this.updateArrows();
		}

		/// <summary>
		/// Only left or right can come out; a positive Util.sin of the enemy direction against the
		/// camera forward means right.
		/// </summary>
		private Arrow getArrow( Vector2 f, Vector3 cPos, Vector3 ePos )
		{
			Vector3		a = ePos - cPos;
			Vector2		to = new Vector2( a.x, a.z );
			to.Normalize();

			float	sin = Util.sin( to, f );
			if( 0 < sin ){
				return this.right_;
			}
			return this.left_;
		}

		private Arrow getArrow( Zone zone )
		{
			switch( zone ){
			case Zone.Left:  return this.left_;
			case Zone.Right: return this.right_;
			case Zone.Back:  return this.back_;
			}
			return null;
		}

		private void offUpdate()
		{
			this.updateArrows();
		}

		private void updateArrows()
		{
			this.left_.update();
			this.right_.update();
			this.back_.update();
		}
	}
}
