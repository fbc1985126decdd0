/*
 * Fades the shared blur body in and out using UniRx per-frame counters, and isNowBlur reports
 * whether a fade is running. setup must supply the blur body before either fade starts. blurIn
 * hides the blur, waits the given number of seconds, then raises alpha over INFRAME frames.
 * blurOut lowers alpha from opaque over OUTFRAME frames, hides the blur and calls the callback.
 * Each subscription is tied to this game object and disposes itself on its last frame.
 */
using UnityEngine;
using UniRx;
using System;
using Common.Fx;

namespace Pages.Frame.Laboratory.SubPages
{
	public class BlurFade : MonoBehaviourEx
	{
		const int OPAQUE = 255;          // 不透明度:0~255
		const int TRANSPARENT = 0;       // 透明度:0~255
		const int COL = 120;             // ブラーの色
		const int INFRAME = 10;          // フェードイン時間（frame）
		const int OUTFRAME = 3;          // フェードアウト時間（frame）

		Body blur_;

		bool isNowBlur_;
		public bool isNowBlur{ get { return isNowBlur_; } }

		public void setup( Body blur )
		{
			blur_ = blur;
		}

		public void blurIn( float fadeInTimeLength )
		{
			//フェードエラー
			if( blur_ == null )
			{
				Diagnostics.Error.stop( "ブラー未設定" );
			}

			int count = 0;
			System.IDisposable handle = null;
			handle = Observable.ReturnUnit()
				.Do( _ => 
				{
					// The flag is raised at once, so it covers the delay as well as the fade.
					isNowBlur_ = true;
					blur_.gameObject.SetActive( false );
				})
				.Delay( TimeSpan.FromSeconds( fadeInTimeLength ) )
				.SelectMany( _ =>
				{
					// After the delay the blur is shown, and the per-frame counter starts again
					// from zero.
					blur_.gameObject.SetActive( true );
					blur_.color = Color.white; 

					count = 0;
					return Observable.EveryUpdate();
				} )
			.Subscribe
			(
				_ =>
				{
					count++;
					// Linear ramp in integer math: with INFRAME 10, frame 1 gives 255*1/10 = 25
					// and frame 10 gives 255.
					byte alpha = (byte)((OPAQUE * count) / INFRAME );
					blur_.color = new Color32( COL, COL, COL, alpha ) ;
					if(count >= INFRAME)
					{
						blur_.color = new Color32( COL, COL, COL, OPAQUE );
						if( null != handle ) handle.Dispose(); handle = null;//フェード終了
						isNowBlur_ = false;
					}
				}
			).AddTo(this.gameObject);
		}

		public void blurOut(Action cb)
		{
			//フェードエラー
			if( blur_ == null )
			{
				Diagnostics.Error.stop( "ブラー未設定" );
			}

			int count = 0;
			System.IDisposable handle = null;
			handle = Observable.ReturnUnit()
				.SelectMany( _ =>
				{
					isNowBlur_ = true;
					blur_.color = new Color32( COL, COL, COL, OPAQUE );

					count = 0;
					return Observable.EveryUpdate();
				} )
			.Subscribe
			(
				_ =>
				{
					count++;
					// With OUTFRAME 3, alpha steps through 170, 85 and 0 on frames 1 to 3.
					byte alpha = (byte)(OPAQUE - (OPAQUE * count) / OUTFRAME );
					blur_.color = new Color32( COL, COL, COL, alpha ) ;
					if(count >= OUTFRAME)
					{
						blur_.color = new Color32( COL, COL, COL, TRANSPARENT );
						// The blur is hidden and the flag cleared before cb runs, so cb sees the
						// fade as finished.
						blur_.gameObject.SetActive( false );
						if( null != handle ) handle.Dispose(); handle = null;//フェード終了
						isNowBlur_ = false;
						if( null != cb ) cb();
					}
				}
			).AddTo(this.gameObject);
		}
	}
}
