/*
 * Plays a streamed movie on a UI image through a CriMana movie material, with Player as a static
 * front for the single live Image component. The usual order is load, which installs the movie
 * asset and records its local path; then preload, which prepares the player, waits for Ready and
 * caches the movie info; then play, which uses up that info, sizes the image to the screen, turns
 * BGM off and starts playback. loadAndPlay chains all three. While an Image exists the screen is
 * kept awake, and destroying it restores the earlier timeout and clears Instance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UI;
using Sound;

namespace Common.Movie
{
	public static class Player
	{
		static Image getImage()
		{
			// Returns the live instance, or creates a GameObject with Image; the RequireComponent
			// attributes add the raw image, pointer checker, movie material and aspect fitter, and
			// Awake then registers it as Instance.
			if( Image.Instance != null) return Image.Instance;
			var go = new GameObject( "movie");
			return go.AddComponent< Image>();
		}

		//! 補足) 動画の読み込みと再生を同時に行う
		public static IObservable< Unit> loadAndPlay( string name, Transform parent, IO.Loader.DownLoadStatus status = null, IO.AssetBundleManifestAccessor.Param? manifest = null)
		{
			var com = getImage();
			com.transform.SetParent( parent, false);
			return com.loadAndPlay( name, status, manifest);
		}

		//! 補足) 動画を読み込む( 再生はplay()やpreload()等で行える)
		public static IObservable< Unit> load( string name, Transform parent, IO.Loader.DownLoadStatus status = null, IO.AssetBundleManifestAccessor.Param? manifest = null)
		{
			var com = getImage();
			com.transform.SetParent( parent, false);
			return com.load( name, status, manifest);
		}

		public static IObservable< Unit> preload()
		{
			// preload, play, IsPause, delete and getInsideChecker do nothing without an existing
			// instance, while stop and pause go through getImage and create one if none exists.
			if( Image.Instance == null) return Observable.ReturnUnit();
			var com = getImage();
			return com.preload();
		}

		//! 補足) loadAndPlay()かload()によって動画の取得をしている時のみ可能
		public static IObservable< Unit> play()
		{
			if( Image.Instance == null) return Observable.ReturnUnit();
			var com = getImage();
			return com.play();
		}

		public static void stop()
		{
			var com = getImage();
			com.stop();
		}

		public static void pause( bool sw)
		{
			var com = getImage();
			com.pause( sw);
		}

		public static bool IsPause
		{
			get{
				if( Image.Instance == null) return false;
				var com = getImage();
				return com.IsPause;
			}
		}

		//! 補足) stop()+gameObjectの削除
		public static void delete()
		{
			if( Image.Instance == null) return;
			var com = getImage();
			com.delete();
		}
		
		public static UIGraphicPointerInsideChecker getInsideChecker()
		{
			if( Image.Instance == null) return null;
			var com = getImage();
			return com.InsideChecker;
		}
	}

	/*
	 * 外からはPlayerクラスを使うのがオススメ (Image.Instanceによる制限を受けます)
	 */
	[RequireComponent( typeof( UIRawImageEx))]
	[RequireComponent( typeof( UIGraphicPointerInsideChecker))]
	[RequireComponent( typeof( CriManaMovieMaterial))]
	[RequireComponent( typeof( AspectRatioFitter))]
	public class Image : MonoBehaviourEx
	{
		[SerializeField]
		CriManaMovieMaterial movieMtl_;
		[SerializeField]
		UIRawImageEx image_;
		[SerializeField]
		Material mtl_;
		[SerializeField]
		UIGraphicPointerInsideChecker insideChecker_;
		[SerializeField]
		AspectRatioFitter aspectRatioFitter_;
		
		SerialDisposable disposableLoadAndPlay_ = new SerialDisposable();
		SerialDisposable disposableLoad_ = new SerialDisposable();
		SerialDisposable disposablePreload_ = new SerialDisposable();
		SerialDisposable disposablePlay_ = new SerialDisposable();
		string localPath_;
		CriMana.MovieInfo movieInfo_;
		int lastSleepSetting_ = -1;

		bool isAutoRotate_ = true;
		const string androidShaderName_g = "CriMana/AndroidH264Rgb";
		const string defaultShaderName_g = "Unlit/Texture";
		public static Image Instance{private set; get;}

		void Awake()
		{
			Instance = this;

			var shader = (Shader)null;
			// The local is null, so the default unlit texture shader is always looked up; a
			// material already set in the inspector is kept.
			shader = shader ?? SceneResources.findShader( defaultShaderName_g);
			mtl_ = mtl_ ?? new Material( shader);

			movieMtl_ = movieMtl_ ?? GetComponent< CriManaMovieMaterial>();
			movieMtl_.material = mtl_;
			movieMtl_.playOnStart = false;
			movieMtl_.loop = false;

			image_ = image_ ?? GetComponent< UIRawImageEx>();
			image_.material = mtl_;
			// The image stays hidden and blocks taps until play enables it.
			image_.color = Color.black;
			image_.enabled = false;
			image_.ForceCutoffRaycast = true;          // タップをさせない

			if( movieMtl_ != null) movieMtl_.player.Loop( false);

			insideChecker_ = insideChecker_ ?? GetComponent< UIGraphicPointerInsideChecker>();
			aspectRatioFitter_ = aspectRatioFitter_ ?? GetComponent< AspectRatioFitter>();

			// 読み込み中にスリープ移行させないようにする
			this.lastSleepSetting_ = Screen.sleepTimeout;
			Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;
		}

		void OnDestroy()
		{
			Screen.sleepTimeout = this.lastSleepSetting_;
			Instance = null;

			if( disposableLoadAndPlay_ != null) disposableLoadAndPlay_.Dispose();
			disposableLoadAndPlay_ = null;

			if( disposableLoad_ != null) disposableLoad_.Dispose();
			disposableLoad_ = null;

			if( disposablePreload_ != null) disposablePreload_.Dispose();
			disposablePreload_ = null;

			if( disposablePlay_ != null) disposablePlay_.Dispose();
			disposablePlay_ = null;
		}

		public UIGraphicPointerInsideChecker InsideChecker{ get{ return this.insideChecker_;}}

		// 動画ファイルの場所設定
		public void setFileName( string path)
		{
			// ローカルパスの記録
			this.localPath_ = path;

			if( movieMtl_ == null) return;
			// プレイヤーのファイル設定
			movieMtl_.player?.SetFile( null, path);
		}

		public IObservable< Unit> loadAndPlay( string name, IO.Loader.DownLoadStatus status, IO.AssetBundleManifestAccessor.Param? manifest)
		{
			return Observable
				.Create< Unit>(
					( obs)=>
					{
						// Each step emits one Unit; if preload or play returns an empty sequence,
						// the chain completes without running the later steps, so nothing plays.
						var cd = 
							this.load( name, status, manifest)
							.SelectMany( ( __) =>
							{
								return this.preload();
							})
							.SelectMany( ( __) =>
							{
								return this.play();
							})
							.Subscribe( obs);

						// Binding the subscription to the GameObject cancels the chain when the
						// image is destroyed.
						return cd.AddTo( this.gameObject);
					});
		}

		public IObservable< Unit> load( string name, IO.Loader.DownLoadStatus status, IO.AssetBundleManifestAccessor.Param? manifest)
		{
			return Observable
				.Create< Unit>(
					( obs) =>
					{
						var cd =
							IO.AsyncAssetLoader
							.installAssetAsync( name, status, false, manifest)  // Movie( USM)ファイルを取ってくる
							.Select( ( r) =>
							{
								//! 読み込んだファイルをセット
								this.setFileName( r);

								return Unit.Default;
							})
							.Subscribe( obs);

						return cd.AddTo( this.gameObject);
					});
		}

		// Action プリロード完了
		public IObservable< Unit> preload()
		{
			// With no loaded path there is nothing to prepare, so the sequence completes at once
			// with no value.
			if( string.IsNullOrEmpty( this.localPath_)) return Observable.Empty< Unit>();
		
			// プレイヤーがなければ空で返す
			if( this.movieMtl_ == null || this.movieMtl_.gameObject == null) return Observable.Empty< Unit>();

			// 再生前の準備
			this.movieMtl_.player.Prepare();
			
			return Observable
				.Create< Unit>(
					( obs)=>
					{
						//! 動画情報の取得に成功するまで待機
						//! NOTE: 動画読込中にエラーが発生した場合等はここから先に進まなくなる
						var cd =
							Observable
							.EveryUpdate()
							.Where( ( _) => this.movieMtl_.player.status == CriMana.Player.Status.Ready)
							.Take( 1)
							.Do( ( _) =>
							{
								//! 動画情報の取得
								this.movieInfo_ = this.movieMtl_.player.movieInfo;
							})
							.Select( __ => Unit.Default)
							.Subscribe( obs);

						return cd.AddTo( this.gameObject);
					});
		}

		public IObservable< Unit> play()
		{
			// 動画情報の取得が終わっていなければここから先に進まない
			if( this.movieInfo_ == null) return Observable.Empty< Unit>();

			var size = this.getImageSize();
			// Clearing the info means each play needs a fresh preload; a second play without one
			// returns an empty sequence.
			this.movieInfo_ = null;

			// 画面サイズに合わせた最大表示をする
			var imageRect = this.image_.rectTransform;
			imageRect.offsetMin = Vector2.zero;
			// With the centred anchors and pivot set below, sizeDelta is the rect's actual size,
			// centred on the parent; z is 0, or -90 when rotating.
			imageRect.sizeDelta = new Vector2( size.x, size.y);
			imageRect.localEulerAngles = new Vector3( 0, 0, size.z);
			imageRect.anchoredPosition = ( Vector3.zero);
			imageRect.anchorMin = new Vector2( 0.5f, 0.5f);
			imageRect.anchorMax = new Vector2( 0.5f, 0.5f);
			imageRect.pivot = new Vector2( 0.5f, 0.5f);

			//playOnStart = falseの場合、ここまでにPrepareを再生の準備を行い、やっとここで再生開始
			var isBgmFlag = Sound.Player.IsBgmEnable;
			Sound.Player.setBgmEnable( false);

			return Observable
				.Create< Unit>(
					( obs)=>
					{
						this.image_.enabled = true;
						this.image_.ForceCutoffRaycast = false;      // movie再生中はタップを許可する
						this.movieMtl_.player.Start();               // 動画再生開始

						// キャンセル機能
						return new CompositeDisposable(
							// キャンセル処理
							Observable
							.EveryUpdate()
							.Where( ( _) =>
							{
								// Any of these end states, including Error, ends the wait and
								// emits one Unit.
								if( this.movieMtl_.player.status == CriMana.Player.Status.PlayEnd ||
									this.movieMtl_.player.status == CriMana.Player.Status.Stop    ||
									this.movieMtl_.player.status == CriMana.Player.Status.StopProcessing ||
									this.movieMtl_.player.status == CriMana.Player.Status.Error)
								{
									return true;
								}

								return false;
							})
							.Take( 1)
							.Select( __ => Unit.Default)
							.Subscribe( obs)
							.AddTo( this.gameObject)
							,
							Disposable.Create( () =>
							{
								// Disposing the subscription stops the player and restores the BGM
								// state captured when play was called.
								this.stop();

								Sound.Player.setBgmEnable( isBgmFlag);
							})
						);
					}
				);
		}

		public void stop()
		{
			if( this.movieMtl_ == null) return;
			this.movieMtl_.player?.Stop();
		}

		public void pause( bool sw)
		{
			this.movieMtl_.player.Pause( sw);
		}

		public bool IsPause{ get{ return this.movieMtl_.player.IsPaused();}}

		//! stop()+gameObjectの削除
		public void delete()
		{
			this.stop();
			// Destroying the GameObject runs OnDestroy, which restores the sleep timeout and
			// clears Instance.
			Destroy( this.gameObject);
		}

		Vector3 getImageSize()
		{
			var movieInfo = movieInfo_;
			var sourceRect = new Vector2(movieInfo.dispWidth, movieInfo.dispHeight);

			// 画面サイズ
			var scr = new Vector2( Screen.width, Screen.height);

			bool isRotation = false;
			if( this.isAutoRotate_) {
				// 画面の向きと動画の向きが合ってなければ画面回転の必要性ありだと判断(なければ何もないままでOK)
				{
					// Each flag is true when width is less than height, so rotation is chosen only
					// when the screen is taller than wide and the movie is not; e.g. a 1080x1920
					// screen with a 1920x1080 movie gives isRotation true.
					var isLandscape = scr.x < scr.y;
					var isMovieLandscape = sourceRect.x < sourceRect.y;
					isRotation =
						( isLandscape != isMovieLandscape &&   // 縦横が違う
						!isMovieLandscape);                    // 動画は横表示
				}
			}

			float targetSize = (!isRotation ? scr.x : scr.y);  // 比率に合わせるためy軸かx軸いずれかの幅サイズが必要なので
			var ratio = targetSize / sourceRect.x;
			var returnImageSize = new Vector3( sourceRect.x * ratio, sourceRect.y * ratio, (!isRotation ? 0 : -90));

			// AspectRatioFitter 画像サイズの縦横比を、親のオブジェクトのサイズに合わせて調整
			aspectRatioFitter_.aspectMode = !isRotation ? AspectRatioFitter.AspectMode.FitInParent : AspectRatioFitter.AspectMode.HeightControlsWidth;
			aspectRatioFitter_.aspectRatio = sourceRect.x / sourceRect.y;

			// 回転するときはサイズを90度回してあげないといけない
			if( isRotation) {
				// For the example above the result is 1920 by 1080 with z -90, so after the
				// quarter turn the rect spans the 1080x1920 screen.
				returnImageSize.x = scr.y;
				returnImageSize.y = scr.x;
			} else {
				returnImageSize.x = scr.x;
				returnImageSize.y = scr.y;
			}

			return returnImageSize;
		}
	}
}
