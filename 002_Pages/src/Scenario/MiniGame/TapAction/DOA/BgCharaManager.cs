/*
 * Manages the background characters of the DOA scene. Callers register avatars by handle with
 * addAvatar, give each a timed list of animation states with addAnimState, then call createAvatar
 * to build the models and waitCreateAvatar to wait for them. After that, update moves each avatar
 * through its states, in order or at random, and cross-fades when a state's time runs out.
 * destroyBgAvatar destroys the models and starts an empty table.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common.Avatar;
using UniRx;

namespace Scenario.MiniGame.TapAction.DOA
{
	public class BgCharaManager
	{
		private Body body_;

		private Dictionary< uint, BgAvatar > avatar_;

		/// <summary>
		/// Must run before any other call, because it creates the avatar table.
		/// </summary>
		public void setup( Body body )
		{
			body_		= body;
			avatar_		= new Dictionary< uint, BgAvatar >();
		}

		public void delete()
		{
			foreach( var v in avatar_ )
			{
				v.Value.body.destroy();
			}
		}

		/// <summary>
		/// 背景キャラのセットアップ
		/// </summary>
		public void addAvatar( uint handle, uint cbaseId, uint cosId, uint nodeId, bool isRandom )
		{
			avatar_[ handle ] = new BgAvatar( cbaseId, cosId, nodeId, isRandom );
		}

		public void addAnimState( uint handle, float time, string state, float transitionDuration )
		{
			// The handle must already be added. The three lists grow together, so index i in each
			// one describes the same step.
			avatar_[ handle ].stateTime			.Add( time );
			avatar_[ handle ].animState			.Add( state );
			avatar_[ handle ].transitionDuration.Add( transitionDuration );
		}


		public void createAvatar()
		{
			foreach( var v in avatar_ )
			{
				var avatar = v.Value;

				avatar.body = new Scenario.Character.Avatar();
				// Each distinct state is registered once on the model, even when the timeline
				// repeats it.
				var animStateList = avatar.animState.Distinct();
				foreach( var e in animStateList )
				{
					avatar.body.addAnimState( e );
				}
				// The composite holds the create subscription, this disposable and an action that
				// clears body.dispose. On completion this disposable is disposed, which disposes
				// the composite and so sets body.dispose to null; waitCreateAvatar checks for
				// exactly that.
				var dispoise = new SingleAssignmentDisposable();
				avatar.body.release();
				avatar.body.dispose = dispoise;
				dispoise.Disposable = new CompositeDisposable(
					// update停止中でも即時反映
					avatar.body.create(
						avatar.cbaseId,
						avatar.cosId,
						0,
						body_.Player.findNode( avatar.nodeId ),
						true
						).Subscribe(
						a => { },
						a =>
						{
							Diagnostics.Error.stop( "アバターの生成に失敗\n" + a.Message );
						}
						, () =>
						{
							dispoise.Dispose();
						}
					)
					, dispoise
					, Disposable.Create( () =>
					{
						avatar.body.dispose = null;
					} )
				);
			}
		}

		/// <summary>
		/// 全アバター（背景キャラ含む）のモデル生成が完了するのを待つ
		/// </summary>
		public IEnumerator waitCreateAvatar()
		{
			// Yields one frame at a time until every avatar's dispose is null, that is, until each
			// creation has completed.
			while ( false == avatar_.All( a => null == a.Value.body.dispose ) ){ yield return null; }
		}

		public void destroyBgAvatar()
		{
			foreach( var v in avatar_ )
			{
				v.Value.body.destroy();
			}
			// The table is replaced rather than cleared, so update keeps running on an empty set.
			avatar_		= null;
			avatar_		= new Dictionary< uint, BgAvatar >();
		}

		public void setAvatarVisible( bool visible )
		{
			foreach( var v in avatar_ )
			{
				v.Value.body.AvatarBuilder.setVisible( visible, true, true );
			}
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		public void update( float dt )
		{
			if( null == avatar_ ){ return; }

			foreach( var v in avatar_ )
			{
				v.Value.update( dt );
			}
		}


		public class BgAvatar
		{
			/// <summary>
			/// キャラベース
			/// </summary>
			public uint cbaseId;

			/// <summary>
			/// コスチューム
			/// </summary>
			public uint cosId;

			/// <summary>
			/// バインド用ノード
			/// </summary>
			public uint nodeId;

			/// <summary>
			/// アバターモデル
			/// </summary>
			public Scenario.Character.Avatar body;

			/// <summary>
			/// 再生ステート名リスト
			/// </summary>
			public List<string> animState;

			/// <summary>
			/// ステートごとのクロスフェードの時間
			/// </summary>
			public List<float> transitionDuration;

			/// <summary>
			/// 各ステートの再生時間
			/// </summary>
			public List<float> stateTime;

			/// <summary>
			/// ランダムにステートを再生するか
			/// </summary>
			public bool isRandom;


			/// <summary>
			/// 再生再生時間
			/// </summary>
			private float playTime;

			/// <summary>
			/// 再生中のインデックス
			/// </summary>
			private int animIdx;


			public BgAvatar( uint cbaseId, uint cosId, uint nodeId, bool isRandom )
			{
				this.cbaseId	= cbaseId;
				this.cosId		= cosId;
				this.nodeId		= nodeId;
				this.isRandom	= isRandom;

				animState			= new List<string>();
				transitionDuration	= new List<float>();
				stateTime			= new List<float>();
			}

			/// <summary>
			/// 更新処理
			/// </summary>
			public void update( float dt )
			{
				// With zero or one state there is nothing to switch to, so the avatar keeps
				// whatever it is playing.
				if( stateTime.Count <= 1 ) { return; }

				if( null == body?.AvatarBuilder?.AvatarProvider ){ return; }

				// 現在再生中のステートの再生時間が終わったら、次のステートの再生をする
				if( stateTime[ animIdx ] <= this.playTime )
				{
					playTime = 0f;
					if( isRandom )
					{
						var rnd = UnityEngine.Random.Range( 0, animState.Count );
						// Avoids repeating the current state: with 3 states, a current index of 2
						// and a roll of 2, the index becomes 3 and then wraps to 0 below.
						animIdx = animIdx == rnd ? rnd + 1 : rnd;
					}
					else
					{
						animIdx += 1;
					}

					if ( animState.Count <= animIdx)
					{
						animIdx = 0;
					}

					// A state is played only when the index switches, so update does not start
					// index 0 until the sequence wraps round.
					body.AvatarBuilder.AvatarProvider.playAnimationCrossFade( animState[ animIdx ], transitionDuration[ animIdx ], null );
				}
				// dt is added after the check, so the frame that caused a switch does not count
				// toward the new state's time.
				playTime += dt;
			}
		}
	}
}
