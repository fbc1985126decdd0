/*
 * Places a camera rig object each frame at a chosen viewpoint relative to a target, picking from a
 * list of angle transforms or a dedicated goal angle. `setup` must run before `update`,
 * `addRandomAngle` or `switchAngle`, since it creates the random pool and looks up the goal
 * Animator. `switchAngle` either steps through the list with wrap-around or draws a random index.
 * It avoids repeating the current index. When asked for the goal view, it also fires a trigger on
 * the goal angle's Animator.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Scenario.MiniGame.TapAction.DOA
{
	//--------------
	//	CameraCtrl
	//-------------//
	public class CameraCtrl : MonoBehaviourEx
	{
		//--------------
		//	変数型宣言
		//-------------//
		//----
		//	アタッチ情報
		//-------------//
		[SerializeField] private Camera camera_ = null;
		[SerializeField] private GameObject posture_ = null;
		/// <summary>
		/// Each entry's x and z position act as an offset from the target, while its y is used as
		/// an absolute height and its rotation is copied as is.
		/// </summary>
		[SerializeField] private Transform[] cameraAngleList_ = null;
		[SerializeField] private Transform goalAngle_ = null;
		//----
		//	変数
		//-------------//
		private GameObject target_ = null;
		private int angleIdx_ = 0;
		private bool isGoal_ = false;
		/// <summary>
		/// Indices eligible for random selection; when it is empty, every index of cameraAngleList_
		/// is eligible.
		/// </summary>
		private List<int> randomAngleList_ = null;
		private Animator goalAnim_ = null;

		/// <summary>
		/// Cached trigger hash shared by all instances; it is filled on the first goal switch.
		/// </summary>
		static int goalAnimH_g = 0;

		//--------------
		//	プロパティ
		//-------------//
		public Camera Camera { get { return camera_; } }
		public int CurrentIdx { get { return angleIdx_; } }
		public bool IsGoalCamera { get { return isGoal_; } }
		public int AngleIdx { get { return angleIdx_; } }

		//--------------
		//	初期化
		//-------------//
		public void setup( GameObject target )
		{
			//----
			target_ = target;
			// Recreated on each setup, so random angles added earlier are dropped.
			randomAngleList_ = new List<int>();
			// goalAngle_ must be assigned; a missing Animator leaves goalAnim_ null, and
			// switchAngle then skips the trigger.
			goalAnim_ = goalAngle_.GetComponent<Animator>();
			//----
			reset();
		}

		public void reset()
		{
			// Only the index is reset; isGoal_ and the random pool keep their values.
			angleIdx_ = 0;
		}

		//--------------
		//	更新
		//-------------//
		public void update( float dt )
		{
			// Example: target at (5,0,10) and angle at (1,3,-4) put the rig at (6,3,6) with the
			// angle's rotation.
			var trans = isGoal_ ? goalAngle_ : cameraAngleList_[ angleIdx_ ];
			var pos = target_.transform.position;

			var targetPos = pos + trans.position;
			posture_.transform.SetPositionAndRotation( new Vector3( targetPos.x, trans.position.y, targetPos.z ), trans.rotation );
		}

		//ランダムで選ぶ視点を追加する。
		public void addRandomAngle( int idx )
		{
			// Out-of-range indices are ignored.
			if ( idx < 0 || cameraAngleList_.Length <= idx ) return;

			// Duplicates are skipped so each pooled index is equally likely.
			if ( randomAngleList_.Contains( idx ) ) return;

			randomAngleList_.Add( idx );
		}

		public void switchAngle( bool moveNext, bool isGoal = false )
		{
			var idx = moveNext ? angleIdx_ + 1 : angleIdx_ - 1;

			// Wraps both ways: with 4 angles, stepping back from 0 gives 3, and stepping forward
			// from 3 gives 0.
			if ( idx < 0 ) idx = cameraAngleList_.Length - 1;
			if ( cameraAngleList_.Length <= idx ) idx = 0;

			switchAngle( idx, isGoal );
		}

		public void switchAngle( int idx = -1, bool isGoal = false )
		{
			// A negative or out-of-range index, including the default -1, requests a random pick.
			if ( idx < 0 || cameraAngleList_.Length <= idx )
			{
				var randIdx = 0;
				var maxLength = 0;
				if ( 0 < randomAngleList_.Count )
				{
					randIdx = randomAngleList_[ UnityEngine.Random.Range( 0, randomAngleList_.Count ) ];
					maxLength = randomAngleList_.Count;
				}
				else
				{
					randIdx = UnityEngine.Random.Range( 0, cameraAngleList_.Length );
					maxLength = cameraAngleList_.Length;
				}

				//前回のアングルと重複していたら+1した値にしてみる。
				if ( angleIdx_ == randIdx )
				{
					// A repeat of the current angle is bumped by one, wrapping against the size of
					// the set drawn from: with 4 angles and current 3, a draw of 3 becomes 0.
					randIdx++;
					if ( maxLength <= randIdx ) randIdx = 0;
				}

				angleIdx_ = randIdx;
			}
			else
			{
				angleIdx_ = idx;
			}

			// Set on both paths; while it is true, update uses goalAngle_ whatever angleIdx_
			// holds.
			isGoal_ = isGoal;

			if ( isGoal_ && null != goalAnim_ )
			{
				if ( goalAnimH_g == 0 ) goalAnimH_g = Animator.StringToHash( "goalAngle_01" );
				goalAnim_.SetTrigger( goalAnimH_g );
				
			}
		}
	}
}
