/*
 * Saves the snap-mode image as a PNG through FileExporter. render picks one of two paths: a single
 * render texture read back on the CPU when the resolution scale is at most MaxResolutionScale0, or
 * the high-resolution renderer for larger scales. The result is delayed two frames and then
 * reported by a toast or a result window. On Android and iPhone, free storage is checked before
 * any rendering. setup moves the object to the scene root and destroys it when the parent's update
 * stream ends.
 */
using System;
using System.Linq;
using UnityEngine;
using UniRx;
using Common;


namespace BattleSnapMode
{
	public sealed class SSExporter : MonoBehaviourEx
	{
		//参照
		[SerializeField] private Common.SuperHighResoRenderer.Handler	sprHRRdr_;
		[SerializeField] private Common.CopyrightRenderer.Handler		copyrightRdr_;


		//定数
		private const string EXPORT_DIR_NAME = "AliceGearAegis";


		//メソッド
		public void setup(MonoBehaviourEx parent)
		{
			//static系のシーン遷移時に状態を引き継がない点を考慮し、
			//寿命設定しておこう。
			transform.SetParent(null, false);

			Action release = () => {
				// The Unity bool checks skip objects that have already been destroyed.
				if( this && gameObject ) {
					DestroyImmediate(gameObject);
				}
			};

			// release runs on both error and completion of the parent's update stream.
			parent.UpdateAsObservable().Subscribe(_ => {}, _ => release(), release);	//Subscribeはstaticスコープで行われるので、ParentLifecycleによる処理は行われないので以下で処理させる・・・・
		}

		public IObservable<bool> render(CamRTMngr camRTMngr)
		{
			const int delayFrame = 2;

			bool use1RT = camRTMngr.ResolutionScale <= CamRTMngr.MaxResolutionScale0;
			IObservable<SuperHighResoRenderer.Result> exportStrm;
			if( use1RT ) {
				exportStrm = renderBy1RT(camRTMngr);
			} else {
				exportStrm = renderByMultiRT(camRTMngr);
			}

			exportStrm = exportStrm.DelayFrame(delayFrame)
									.Do(result => {
							// The single-texture path shows a toast. The multi-texture path plays
							// a sound and opens a window with the file size and elapsed time.
							if( result.summary == SuperHighResoRenderer.Result.Summary.Success ) {
								if( use1RT ) {
									Common.Toast.Root.show(Common.Toast.Mode.Normal, Configs.getMessageStr("SNAPMODE_MSG_RENDER_SSCAP_SUCCESS"), false);
								} else {
									Sound.Player.playSE("btl_snp_finish_cap_detail");
									Common.SnapMode.SSResultWin.create(Game.Instance.rectTransform, result.fileSize, result.elapsedTime);
								}
							} else if( result == SuperHighResoRenderer.Result.Failed ) {
								Common.Toast.Root.show(Common.Toast.Mode.Important, Configs.getMessageStr("SNAPMODE_MSG_RENDER_SSCAP_FAILURE"), false);
							}
						});

			// The storage check runs when the stream is subscribed, not when render is called.
			return Observable.ReturnUnit().SelectMany(_ => {
				const long REQUIRED_BYTES = 30000000L;
				// Other platforms skip the check; mobile needs more than 30,000,000 free bytes.
				bool isSaveSrcExist = (Application.platform != RuntimePlatform.Android &&
										Application.platform != RuntimePlatform.IPhonePlayer) ||
										Common.FileExporter.StorageAvailable.getAvailableBytes() > REQUIRED_BYTES;
				if( !isSaveSrcExist ) {
					//保存先の空き容量不足では中止する。
					Common.Toast.Root.show(Common.Toast.Mode.Important, Configs.getMessageStr("SNAPMODE_MSG_RENDER_SSCAP_NO_STORAGE"), false);
					return Observable.Return(false);
				}

				return exportStrm.Select(r => r.summary == SuperHighResoRenderer.Result.Summary.Success);
			});
		}

		private string ExportFileName {
			// Local time as year, month, day, 12-hour hour, minutes, seconds and milliseconds.
			get {return DateTimeOffset.Now.ToString("yyyyMMddhhmmssfff");}
		}

		private IObservable<SuperHighResoRenderer.Result> renderBy1RT(CamRTMngr camRTMngr)
		{
			return RxEx.makeFromCB<SuperHighResoRenderer.Result>(cb => {
				camRTMngr.beginFastHRRendering(() => {
					var rt = camRTMngr.MainRT;
					// RGB24 with no mipmaps, so alpha is dropped.
					var tex = new Texture2D(rt.width, rt.height, TextureFormat.RGB24, false);

					//render textureをtexture2dに変換する
					var tmpActiveRT = RenderTexture.active;
					// ReadPixels reads from the active render texture, so it is swapped in and the
					// previous one is restored afterwards.
					RenderTexture.active = rt;
					tex.ReadPixels(new Rect(0, 0, rt.width,	rt.height), 0, 0);
					RenderTexture.active = tmpActiveRT;
					tex.Apply();

					copyrightRdr_.begin(tex)	.Subscribe(cpEmbedTex => {
						//pngデータ取得
						var bin = cpEmbedTex.EncodeToPNG();
						
						DestroyImmediate(tex);
						DestroyImmediate(cpEmbedTex);

						//エクスポーター呼び出し
						Common.FileExporter.export(EXPORT_DIR_NAME, ExportFileName, "png", bin, success => {
							// Size and time are passed as 0, since only the multi-texture path
							// reports them.
							cb(success ?
								SuperHighResoRenderer.Result.Success(0, 0) :
								SuperHighResoRenderer.Result.Failed);
						});
					});
				});
			}, null);
		}

		private IObservable<SuperHighResoRenderer.Result> renderByMultiRT(CamRTMngr camRTMngr)
		{
			// The scale multiplies the pixel count, so each side grows by its square root: a scale
			// of 4 turns 1920x1080 into 3840x2160.
			float ratio = Mathf.Sqrt(camRTMngr.ResolutionScale);
			int w = (int)(Screen.width * ratio);
			int h = (int)(Screen.height * ratio);
			return sprHRRdr_.begin(camRTMngr.Target, w, h, EXPORT_DIR_NAME, ExportFileName);
		}
	}
}
