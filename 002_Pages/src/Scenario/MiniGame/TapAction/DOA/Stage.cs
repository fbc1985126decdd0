/*
 * Owns the play field of the tap-action game. setup ties the character's events to the camera and
 * to Body's progress UI. buildFootHold rebuilds the footholds from a parameter list. Each frame,
 * update advances the footholds, the character, the camera and the background characters, in that
 * order. Footholds are registered as nodes both here and on the scenario player, and delete
 * releases the character, the background characters and the footholds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Scenario.MiniGame.TapAction.DOA
{
	/// <summary>
	/// ゲームステージ: the footholds on the water, the character that jumps along them, the cameras
	/// and the background characters. Body drives it with update each frame.
	/// </summary>
	public class Stage : PageCommon.NodeManager
	{
		[SerializeField] private CharaCtrl charaCtrl_ = null;
		[SerializeField] private CameraCtrl cameraCtrl_ = null;
		[SerializeField] private Animator anim_ = null;                 // カメラ演出アニメーター
		[SerializeField] private FootHold[] footHoldPrefabs_ = null;    // 足場の種類ごとのプレハブ
		[SerializeField] private float waveRate_ = 0.1f;                // 波の高さ

		public class FootHoldPrm
		{
			public readonly Vector3 pos;
			public readonly FootHold.FootHoldType type;
			public readonly int level;

			public FootHoldPrm( Vector3 pos, FootHold.FootHoldType type, int level )
			{
				this.pos = pos;
				this.type = type;
				this.level = level;
			}
		}

		private Body body_;
		private List<FootHold> footHoldList_ = new List<FootHold>();
		private BgCharaManager bgCharaMgr_ = new BgCharaManager();

		/// <summary>
		/// This reads body_, so it throws NullReferenceException before setup has run;
		/// buildFootHold goes through it as well.
		/// </summary>
		public ScenarioPlayer Player { get { return body_.Player; } }
		public CharaCtrl CharaCtrl { get { return charaCtrl_; } }
		public CameraCtrl CameraCtrl { get { return cameraCtrl_; } }
		public BgCharaManager BgCharaMgr { get { return bgCharaMgr_; } }
		public List<FootHold> FootHoldList { get { return footHoldList_; } }

		public void setup( Body body )
		{
			body_ = body;
			setupCore();
			bgCharaMgr_.setup( body );
			// The lambdas read body_ and charaCtrl_ only when they fire, so they see the state at
			// that moment rather than at setup.
			charaCtrl_.setup( this, () => body_.BalanceUI.LastValue, null,
				// 跳ぶたびにオートカメラは視点を替える
				() => { if( body_.IsAutoCamera ) { cameraCtrl_.switchAngle(); body_.updateCameraLbl(); } },
				null,
				// 進み具合は着地した足場の数
				() => body_.updateProgUI( charaCtrl_.CurrentFootHoldIdx ),
				null,
				() => cameraCtrl_.switchAngle( -1, true ) );
			cameraCtrl_.setup( charaCtrl_.CtrlObj.gameObject );
		}

		public void delete()
		{
			charaCtrl_.delete();
			bgCharaMgr_.delete();
			clearFootHold();
		}

		public void update( float dt )
		{
			foreach( var v in footHoldList_ ) { v.update( dt, waveRate_ ); }
			charaCtrl_.update( dt );
			cameraCtrl_.update( dt );
			bgCharaMgr_.update( dt );
		}

		/// <summary>
		/// Each foothold is made from the prefab of its type and named as it, so a script can find it as a node.
		/// </summary>
		public void buildFootHold( List<FootHoldPrm> list )
		{
			// The old footholds are cleared first, so building again replaces them instead of
			// adding to them.
			clearFootHold();
			foreach( var prm in list )
			{
				// The enum value is the array index, so footHoldPrefabs_ must list the prefabs in
				// FootHoldType order; for example, type 2 takes the third prefab.
				var prefab = footHoldPrefabs_[ (int)prm.type ];
				var footHold = Instantiate( prefab, transform );
				footHold.name = prefab.name;
				footHold.setup( prm.pos, prm.type, prm.level );
				footHoldList_.Add( footHold );
				addNode( footHold.gameObject );
				Player?.addNode( footHold.gameObject );
			}
		}

		public string getFootHoldName( FootHold.FootHoldType type )
		{
			return footHoldPrefabs_[ (int)type ].name;
		}

		public void setCameraActive( bool active )
		{
			cameraCtrl_.Camera.gameObject.SetActive( active );
		}

		public void ctrlAnim( string key, int value )
		{
			anim_.SetInteger( key, value );
		}

		/// <summary>
		/// This empty override replaces the base Start, which is not called here.
		/// </summary>
		protected override void Start()
		{
		}

		private void clearFootHold()
		{
			foreach( var v in footHoldList_ )
			{
				remNode( v.gameObject );
				if( null != v ) { Destroy( v.gameObject ); }
			}
			footHoldList_.Clear();
		}
	}
}
