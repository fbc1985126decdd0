/*
 * Exposes the Rambler mini game to scenario scripts. bind registers each handler under the
 * "rambler_" prefix. The handlers either forward to a Stage created in setup, or drive the
 * serialized letter-box bars and animators. Background, loop-animation and stage calls do nothing
 * when no stage prefab was set. setupAvatar lowers an avatar's head weight and saves the earlier
 * value in avatarHeadWeght_, which resetAvatar and delete use to put it back. delete also runs
 * from OnDestroy; it cancels letter-box tweens, restores avatars, and removes and destroys the
 * stage.
 */
using System.Linq;
using Common.UI;
using PMath;
using UniRx;
using UnityEngine.UI;

namespace Scenario.MiniGame.Rambler
{
	/// <summary>
	/// scenarioから呼ぶメソッド
	/// スクリプト名には必ず アンダーバー（ _ ）をつけてください。
	/// </summary>
	public class Body : Scenario.MiniGame.Base
	{
		////////////////////////////////

		[UnityEngine.SerializeField] private Stage			stagePrefab_;
		/// <summary>
		/// Bars moved together by playLetterBox; each one tweens a single axis of its RectTransform
		/// size.
		/// </summary>
		[UnityEngine.SerializeField] private LetterBox[]		letterBox_;
		[UnityEngine.SerializeField] private Anim[]			animList_;

		////////////////////////////////

		[System.Serializable]
		private class LetterBox
		{
			public enum Direction
			{
				X,
				Y,
			}

			public UnityEngine.RectTransform	rt;
			public float			min;
			public float			max;
			public Direction		direction;

			private UniRx.SerialDisposable disp_ = new UniRx.SerialDisposable();

			/// <summary>
			/// Tweens from the current size on the chosen axis to max when toMax is true, or to min
			/// when false, over sec seconds with ease-in-out. Assigning to the SerialDisposable
			/// disposes the earlier subscription, so a new call cancels a running tween and starts
			/// from wherever it stopped.
			/// </summary>
			public void play( bool toMax, float sec )
			{
				disp_.Disposable = PMath.NTween.tweenAsObservable( sec, getDirection(), toMax ? max : min, NTweener.easeInOut )
									.Subscribe( v => { setDirection( v ); } );
			}

			public void disposable()
			{
				// Cancels any running tween and leaves the size where it is.
				disp_.Disposable = null;
			}

			private float getDirection()
			{
				if( direction == Direction.Y )
				{
					var v2 = rt.sizeDelta;
					return v2.y;
				}
				else
				{
					return rt.sizeDelta.x;
				}
			}

			/// <summary>
			/// Writes only the chosen axis and keeps the other component of sizeDelta as it was.
			/// </summary>
			private void setDirection( float v )
			{
				if( direction == Direction.Y ){ rt.sizeDelta = new UnityEngine.Vector2( rt.sizeDelta.x, v ); }
				else						  { rt.sizeDelta = new UnityEngine.Vector2( v, rt.sizeDelta.y ); }
			}
		}

		////////////////////////////////

		private const string BINDER_PREFIX = "rambler_";


		////////////////////////////////


		private Stage	stage_;

		private Anim[]	allAnimList_;

		/// <summary>
		/// Head weight that setupAvatar applies; the avatar's own value is saved first so it can be
		/// restored.
		/// </summary>
		[UnityEngine.SerializeField] private float avatarWeightHead_	= 0.3f;

		/// <summary>
		/// Original head weight per avatar hash, filled by setupAvatar. resetAvatar does not remove
		/// entries, so delete restores every avatar that was ever set up.
		/// </summary>
		private System.Collections.Generic.Dictionary< uint, float > avatarHeadWeght_ = new System.Collections.Generic.Dictionary< uint, float >();

		public override void setup( ScenarioPlayer player )
		{
			base.setup( player );

			if( null != stagePrefab_ )
			{
				// The instance is set up and then registered as a player node; delete removes the
				// node and destroys the object.
				stage_ = UnityEngine.Object.Instantiate( stagePrefab_ );
				if( null == stage_ )
				{
					Diagnostics.Error.stop( "Stageの生成に失敗しました。" );
				}
				stage_.setup();
				player.addNode( stage_ );

				// Script triggers search both lists; stays null when there is no stage prefab, and
				// animSetTrigger then searches animList_ alone.
				allAnimList_ = animList_.Concat( stage_.AnimList ).ToArray();
			}
		}

		public override void delete()
		{
			foreach( var v in letterBox_ ){ v.disposable(); }

			foreach( var v in avatarHeadWeght_ )
			{
				resetAvatar( v.Key );
			}

			if( null != stage_ )
			{
				// The node is removed from the player before its GameObject is destroyed, which
				// undoes the addNode in setup.
				if( null != player_ ){ player_.remNode( stage_ ); }
			}

			if( null != stage_ ){ UnityEngine.GameObject.Destroy( stage_.gameObject ); }
			stage_ = null;

			base.delete();
		}

		protected override string BindName { get { return "MiniGame_Rambler"; } }

		private void Start(){}
		private void OnDestroy(){ delete(); }

		protected override void bind( ref FunctionUtil.FunctionBinder binder )
		{
			base.bind( ref binder );

			binder.bindSA( BINDER_PREFIX + "setBgTexture",			setBgTexture );
			// Bound twice under one name, with a three-argument and a four-argument delegate type.
			// The three-argument form always targets background 0; the four-argument form takes
			// the index first.
			binder.bindSA( BINDER_PREFIX + "setBgSpeed",			new FunctionUtil.FunctionBinder.Proxy03.FType( setBgSpeed ) );
			binder.bindSA( BINDER_PREFIX + "setBgSpeed",			new FunctionUtil.FunctionBinder.Proxy04.FType( setBgSpeed ) );
			binder.bindSA( BINDER_PREFIX + "setBgColor",			setBgColor );

			// setWalk is another name for playLoopAnim; both start or stop the stage loop
			// animation.
			binder.bindSA( BINDER_PREFIX + "setWalk",				playLoopAnim );
			binder.bindSA( BINDER_PREFIX + "playLoopAnim",			playLoopAnim );

			binder.bindSA( BINDER_PREFIX + "playLetterBox",			playLetterBox );

			binder.bindSA( BINDER_PREFIX + "setupAvatar",			setupAvatar );
			binder.bindSA( BINDER_PREFIX + "resetAvatar",			resetAvatar );

			binder.bindSA( BINDER_PREFIX + "animSetTrigger",		animSetTrigger );
		}

		private void setBgTexture( ScrArg argIdx, ScrArg argTextrueName )
		{
			if( null == stage_ ){ return; }

			stage_.setBgTexture( argIdx.I32, argTextrueName.Str );
		}

		private void setBgSpeed( ScrArg argSpeedX, ScrArg argSpeedY, ScrArg argDuration )
		{
			if( null == stage_ ){ return; }

			stage_.setBgSpeed( 0, new UnityEngine.Vector2( argSpeedX.F, argSpeedY.F ), argDuration.F );
		}

		private void setBgSpeed( ScrArg argIdx, ScrArg argSpeedX, ScrArg argSpeedY, ScrArg argDuration )
		{
			if( null == stage_ ){ return; }

			stage_.setBgSpeed( argIdx.I32, new UnityEngine.Vector2( argSpeedX.F, argSpeedY.F ), argDuration.F );
		}

		private void setBgColor( ScrArg argIdx, ScrArg argColorR, ScrArg argColorG, ScrArg argColorB, ScrArg argColorA, ScrArg argDuration )
		{
			if( null == stage_ ){ return; }

			stage_.setBgColor( argIdx.I32, new UnityEngine.Color( argColorR.F, argColorG.F, argColorB.F, argColorA.F ), argDuration.F );
		}

		private void playLoopAnim( ScrArg argPlay )
		{
			if( null == stage_ ){ return; }

			stage_.playLoopAnim( argPlay.Bool );
		}

		private void playLetterBox( ScrArg argIsIn, ScrArg argSec )
		{
			// Every bar gets the same flag and duration: true tweens to max and false tweens to
			// min.
			foreach ( var v in letterBox_ ){ v.play( argIsIn.Bool, argSec.F ); }
		}

		private void setupAvatar( ScrArg argAvatarHandle )
		{
			if( null == player_ ){ return; }

			var hash = Util.convArgtoHash( argAvatarHandle );

			var avatar = player_.getLinkedAvatarModels( hash );
			if( null == avatar ){ return; }

			// A second call for the same handle saves the weight that is already lowered,
			// overwriting the first saved value.
			avatarHeadWeght_[hash]		= avatar.AvatarBuilder.AvatarProvider.Avatar.WeightHead;
			avatar.AvatarBuilder.AvatarProvider.Avatar.setWeightHead( avatarWeightHead_ );
		}

		private void resetAvatar( ScrArg argAvatarHandle )
		{
			resetAvatar( Util.convArgtoHash( argAvatarHandle ) );
		}

		private void resetAvatar( uint hash )
		{
			if( null == player_ ){ return; }

			var avatar = player_.getLinkedAvatarModels( hash );
			if( null == avatar ){ return; }

			float weightHead;
			// Avatars that were never set up keep their current weight.
			if( avatarHeadWeght_.TryGetValue( hash, out weightHead ) )
			{
				avatar.AvatarBuilder.AvatarProvider.Avatar.setWeightHead( weightHead );
			}
		}

		private void animSetTrigger( ScrArg argKey, ScrArg argTrigger )
		{
			var	 key		= argKey.Str;
			var	 trigger	= argTrigger.Str;

			// Every entry whose key matches gets the trigger, so a key that appears in both lists
			// fires on all of them.
			foreach( var v in allAnimList_ ?? animList_ )
			{
				if( v.key != key ){ continue; }

				v.anim.SetTrigger( trigger );
			}
		}
	}
}
