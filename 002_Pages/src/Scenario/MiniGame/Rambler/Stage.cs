/*
 * Owns the scrolling backgrounds and the loop animation for the Rambler mini game. Body calls
 * setup after creating it and then forwards script commands by background index. Indexes outside
 * bgList_ are ignored. Each BG keeps its own texture, speed and color subscriptions. Update moves
 * every renderer's texture offset by its current speed and sets an axis back to 0 once it reaches
 * that axis's turning point. OnDestroy disposes all BG subscriptions.
 */
using Common.UI;
using PMath;
using UniRx;
using UnityEngine;

namespace Scenario.MiniGame.Rambler
{
	public class Stage : PageCommon.NodeManager
	{
		[System.Serializable]
		private class BG
		{
			public Vector2		turningPoint = Vector2.zero;	// offsetが0になる値
			public Renderer		renderer;
			public Vector2		speed = Vector2.zero;

			public void setTexture( string textureName )
			{
				// Configs.AssetPathConverterに登録されているAssetPathか判定
				var sor = Configs.AssetPathConverter.checkAssetPath( textureName )
					? IO.AsyncAssetLoader.loadAssetBundleAsync( Configs.AssetPathConverter.convertAssetBundlePath( textureName ) ).loadAsync<Texture2D>( textureName )
					: SceneResources.loadAsync<Texture2D>( textureName );

				// A new request replaces the pending subscription, so an earlier load that
				// finishes later no longer writes its texture.
				textureDisp_.Disposable = sor.Subscribe( tex =>
				{
					renderer.material.mainTexture = tex;
				} );
			}

			/// <summary>
			/// A duration of zero or less sets the speed at once and cancels any running tween.
			/// Otherwise the speed eases from its current value, and Update reads it each frame.
			/// </summary>
			public void changeSpeed( Vector2 targetSpeed, float duration )
			{
				if( duration <= 0.0f )
				{
					scrollDisp_.Disposable = null;
					speed = targetSpeed;
					return;
				}

				scrollDisp_.Disposable = PMath.NTween.tweenVector2AsObservable( duration, speed, targetSpeed, NTweener.easeInOut )
										.Subscribe( v => { speed = v; } );
			}

			private static int colorHash_g = 0;
			public void changeColor( Color targetColor, float duration )
			{
				// The property ID is looked up once and shared by all BG instances through the
				// static field; 0 means it has not been fetched yet.
				if( colorHash_g == 0 )
				{
					colorHash_g = Shader.PropertyToID( "_Color" );
				}

				if( duration <= 0.0f )
				{
					colorDisp_.Disposable = null;
					renderer.material.SetColor( colorHash_g, targetColor );
					return;
				}

				// Starts from the material's current color, so a change that arrives mid-tween
				// continues from the color on screen.
				colorDisp_.Disposable = PMath.NTween.tweenColorAsObservable( duration, renderer.material.GetColor( colorHash_g ), targetColor, NTweener.easeInOut )
										.Subscribe( v => { renderer.material.SetColor( colorHash_g, v ); } );
			}

			private SerialDisposable	textureDisp_= new SerialDisposable();
			private SerialDisposable	scrollDisp_	= new SerialDisposable();
			private SerialDisposable	colorDisp_	= new SerialDisposable();

			public void allDispose()
			{
				textureDisp_.Dispose();
				scrollDisp_.Dispose();
				colorDisp_.Dispose();
			}
		}

		////////////////////////////////

		[UnityEngine.SerializeField] private BG[]				bgList_;
		[UnityEngine.SerializeField] private RichLoopAnim		loopAnim_;
		[UnityEngine.SerializeField] private Anim[]				animList_;

		////////////////////////////////

		public Anim[] AnimList{ get { return animList_; } }

		public void setup()
		{
			setupCore();
		}

		public void setBgTexture( int idx, string textureName )
		{
			if( 0 <= idx &&
				idx < bgList_.Length )
			{
				bgList_[idx].setTexture( textureName );
			}
		}

		public void setBgSpeed( int idx, Vector2 speed, float duration )
		{
			if( 0 <= idx &&
				idx < bgList_.Length )
			{
				bgList_[idx].changeSpeed( speed, duration );
			}
		}

		public void setBgColor( int idx, Color color, float duration )
		{
			if( 0 <= idx &&
				idx < bgList_.Length )
			{
				bgList_[idx].changeColor( color, duration );
			}
		}

		public void playLoopAnim( bool f )
		{
			if( f )
			{
				if( null == loopAnim_ ){ return; }

				loopAnim_.play();
			}
			else
			{
				if( null == loopAnim_ ){ return; }

				loopAnim_.stop();
			}
		}

		/// <summary>
		/// Overrides the base Start with an empty body, so setup, which Body calls, does the
		/// initialization.
		/// </summary>
		protected override void Start()
		{

		}

		private void OnDestroy()
		{
			for( int i = 0; i < bgList_.Length; ++i )
			{
				bgList_[i].allDispose();
			}
		}

		private void Update()
		{
			for( int i = 0; i < bgList_.Length; ++i )
			{
				// Entries without a renderer or material are skipped, and the remaining
				// backgrounds still scroll.
				if( null == bgList_[i].renderer ){ continue; }
				if( null == bgList_[i].renderer.material ){ continue; }

				// テクスチャを移動させ背景をスクロール
				bgList_[i].renderer.material.mainTextureOffset += bgList_[i].speed * Time.deltaTime;

				// Example: turningPoint.x 1 and speed.x 0.5 at 0.02 s per frame add 0.01 each
				// frame, so after about 100 frames the offset reaches 1 and is set to 0. Both
				// sides use Abs, so negative speeds wrap the same way. A turning point of 0 resets
				// that axis every frame.
				var offset = bgList_[i].renderer.material.mainTextureOffset;
				if( Mathf.Abs( bgList_[i].turningPoint.x ) <= Mathf.Abs( bgList_[i].renderer.material.mainTextureOffset.x ) ){ offset.x = 0.0f; }
				if( Mathf.Abs( bgList_[i].turningPoint.y ) <= Mathf.Abs( bgList_[i].renderer.material.mainTextureOffset.y ) ){ offset.y = 0.0f; }

				bgList_[i].renderer.material.mainTextureOffset = offset;
			}
		}
	}
}
