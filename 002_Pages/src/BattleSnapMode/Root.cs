/*
 * Runs a photo mode over a live battle. setup wires the close button, help view, post-effect UI,
 * exporter and camera, then leaves the object inactive. show wraps the players and selected boss
 * enemies, hides the other UI, starts the camera and render target, nearly freezes time and forces
 * full-resolution textures, saving the old values. hide reverses each of these steps. Update
 * drives updateCore every frame, which does nothing unless the mode is visible, so setup must run
 * before show, and show before hide.
 */
using System;
using System.Linq;
using UnityEngine;
using UniRx;
using BattleSnapMode.PostFx.PantyGlitch;
using Common;
using InputSystem;


namespace BattleSnapMode
{
	[DefaultExecutionOrder(-1)]
	public sealed class Root : MonoBehaviourEx
	{
		//参照
		[SerializeField] private CanvasGroup[]				otherUICG_;
		[SerializeField] private UI.UIButtonEx				closeBtn_;
		[SerializeField] private SystemButtonListener		sysBtnLsnr_;
		[SerializeField] private CameraCtrl					camCtrl_;
		[SerializeField] private FxCam						fxCam_;
		[SerializeField] private UI.UIRawImageEx			renderTgtImg_;
		[SerializeField] private SSExporter					ssExporter_;
		[SerializeField] private HelpView					helpView_;
		[SerializeField] private PostFx.UI.Manager			postFxUI_;
		[SerializeField] private LoadingMark				loadingMark_;

		//状態
		private float			lastTimeScl_;
		private int				lastMipMapLv_;
		private bool			isVis_;
		private Avatar[]		avatars_;
		private BossNode[]		bossNodes_;
		private CamRTMngr		camRTMngr_;
		private Action			onBack_;


		//プロパティ
		public static bool EnableHighResoRend {
			// True for every memory size type except VeryLow and Low.
			get { return AppInfo.SystemMemorySizeType != AppInfo.MemorySizeType.VeryLow &&
														AppInfo.SystemMemorySizeType != AppInfo.MemorySizeType.Low; }
		}



		//メソッド
		public void setup()
		{
			// hide runs before the caller's callback, so the callback sees the restored UI,
			// timeScale and texture limit.
			closeBtn_.onClick.AddListener(() => {
				hide();
				onBack_?.Invoke();
			});

			helpView_.setup();
			// Capture handler: the loading effect handle is disposed when the render stream emits
			// or when it is stopped, and is nulled so the second path does nothing.
			postFxUI_.setup(() => {
				Sound.Player.playSE("btl_snp_begin_cap");

				var lh = LoadingEffect.play(LoadingEffect.Type.Clear);
				camCtrl_.stopMovement();
				RxEx.fookStopStream(ssExporter_.render(camRTMngr_)
										.Do(_ => {lh?.Dispose(); lh = null;}),
									() => {lh?.Dispose(); lh = null;})
							.Subscribe();
			});
			ssExporter_.setup(this);
			camCtrl_.setup();

			//ゲームオブジェクト状態
			gameObject.SetActive(false);
			// System buttons stay disabled while the mode is hidden; show re-enables them.
			sysBtnLsnr_.setForceDisabled(true);
		}

		public void show(Action onBack)
		{
			foreach( var unit in UnitManager.Instance.getPlayerList() ) {
				var provider = unit?.AvatarCtrl?.getProvider();
				if( provider != null ) {
					provider.setActiveAccessoryHomeObj(true);
				}
			}

			// Wraps the caller's callback so accessory home objects, turned on above, are turned
			// off again after it runs.
			onBack_ = () => {
				onBack?.Invoke();
				foreach( var unit in UnitManager.Instance.getPlayerList() ) {
					var provider = unit?.AvatarCtrl?.getProvider();
					if( provider != null ) {
						provider.setActiveAccessoryHomeObj(false);
					}
				}
			};

			//UI非表示
			foreach( var i in otherUICG_ ) { i.alpha = 0; i.blocksRaycasts = false; }
			Common.Toast.Root.hideAll();

			avatars_	= UnitManager.Instance.getPlayerList().Select(i => new Avatar(i.AvatarCtrl.getProvider())).ToArray();
			// Only enemies with an EnemyBase and params whose type is MBossBody, LBossBody or
			// LBossTransform get a BossNode.
			bossNodes_	= UnitManager.Instance.getEnemyList().Select(i => i.EnemyBase)
											.Where(i => i?.enemyParams != null &&
															(i.enemyParams.type == EnemyParams.Type.MBossBody ||
															i.enemyParams.type == EnemyParams.Type.LBossBody ||
															i.enemyParams.type == EnemyParams.Type.LBossTransform))
											.Select(i => new BossNode(i))
											.ToArray();

			//Camera
			camCtrl_.begin();
			// Looked up once from the source camera body and reused on later show calls.
			if( camRTMngr_ == null ) {
				camRTMngr_ = camCtrl_.SrcCam.CamBody.GetComponent<CamRTMngr>();
			}
			camRTMngr_.begin(renderTgtImg_);

			//ゲームオブジェクト状態
			lastTimeScl_ = Time.timeScale;
			// Time nearly stops; Update reads unscaled time, so the mode keeps animating. The
			// previous scale is restored in hide.
			Time.timeScale = 0.0001f;
			lastMipMapLv_ = QualitySettings.masterTextureLimit;
			// A limit of 0 uses full-resolution textures; the saved limit is restored in hide.
			QualitySettings.masterTextureLimit = 0;
			gameObject.SetActive(true);
			sysBtnLsnr_.setForceDisabled(false);
			// Must be set before the updateCore call below, which returns early while this is
			// false.
			isVis_ = true;

			//演出
			fxCam_.beginFadeIn();
			Sound.Player.playSE("btl_snp_begin_fx");

			//ヘルプ
			helpView_.hide(true);
			helpView_.show(false);

			//後処理
			postFxUI_.begin(camRTMngr_, camCtrl_);

			//wait
			loadingMark_.begin();

			//coreUpdate
			updateCore(0, true);
		}

		public void clearCamCache()
		{
			camCtrl_.clearCache();
		}

		/// <summary>
		/// Must follow show, which saved the time and texture values and built the avatar and boss
		/// arrays released here.
		/// </summary>
		private void hide()
		{
			//復活UI表示
			foreach( var i in otherUICG_ ) { i.alpha = 1; i.blocksRaycasts = true; }

			//復帰
			foreach( var i in avatars_ ) {
				i.Dispose();
			}

			avatars_ = null;
			foreach( var i in bossNodes_ ) {
				i.Dispose();
			}
			bossNodes_ = null;
			camCtrl_.end();
			camRTMngr_.end();
			postFxUI_.end();

			//ゲームオブジェクト状態
			Time.timeScale = lastTimeScl_;
			QualitySettings.masterTextureLimit = lastMipMapLv_;
			gameObject.SetActive(false);
			sysBtnLsnr_.setForceDisabled(true);

			isVis_ = false;
		}

		private void Update()
		{
			// Unscaled time, because timeScale is held near zero while visible.
			float dt = Timer.Statics.unscaledFixedDeltaT(2f, false);

			//coreUpdate
			updateCore(dt, false);

			//スナップモード抜ける操作
			if( sysBtnLsnr_.IsEscapeKeyTapped(false) ) {
				// Escape follows the same path as the close button, plus a sound.
				Sound.Player.playSE("btl_snp_end_btn");
				hide();
				onBack_?.Invoke();
			}

		}

		private void updateCore(float dt, bool isFirstFrame)
		{
			if( !isVis_ ) {
				return;
			}

			camCtrl_.update(dt);

			// The list is rebuilt each frame from avatars where IsPantyVis is true; the first
			// frame adds none.
			camRTMngr_.PGPosList.Clear();
			bool active = false;
			foreach( var i in avatars_ ) {
				i.update(camCtrl_.SrcCam.CamBody,
						 camCtrl_.SrcCam.CamTrans,
						 camCtrl_.CenterPos);

				if( i.IsPantyVis && !isFirstFrame ) {
					active = true;
					camRTMngr_.PGPosList.Add(
						new Position {top = i.CurPantySq.spTop, btm = i.CurPantySq.spBtm});
				}
			}
			foreach( var i in bossNodes_ ) {
				i.update(camCtrl_.SrcCam.CamBody,
						 camCtrl_.SrcCam.CamTrans,
						 camCtrl_.CenterPos);
			}

			fxCam_.update(dt, isFirstFrame);
			helpView_.update(dt);
			// A true result means the post-effect settings changed, so the render target is marked
			// for re-rendering.
			bool dirty = postFxUI_.update(dt, camRTMngr_, active);
			if( dirty ) {
				camRTMngr_.markDirty();
			}
			// The mark shows until the render target finishes rendering.
			loadingMark_.setVisible(!camRTMngr_.IsRenderingFinished);
			loadingMark_.update(dt, camCtrl_.IsControlling || postFxUI_.Visible);
		}
	}
}
