/*
 * Manages named camera presets held in a PhotoSetting. Keys reads the preset names from the
 * setting's DataMap, onChangedAsObservable hands out the change subject, and setDefaultData fills
 * a setting with four presets. The constructor calls loadSetting, and Keys reads setting_
 * directly, so it relies on setting_ having been assigned by then. versioningProcess branches on a
 * setting's stored version so that data saved under PREV_VERSION can be brought up to
 * CURRENT_VERSION.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Sandbox.AliceViewer
{
    /// <summary>
    /// ポージング機能の管理
    /// </summary>
    sealed class PhotoSettingManager
    {
		/// <summary>
		/// Preset names written by setDefaultData; public so callers can select the default view by
		/// name.
		/// </summary>
		public const string AVATAR_VIEWER_DEFAULT = "Avatar Default";
		public const string PARTS_VIEWER_DEFAULT  = "Parts Default";

		/// <summary>
		/// バージョン
		///  今後のバージョンにおいて旧バージョンデータからの自動変換を容易にするため
		/// PotionViewerからソースを再利用してる関係で名称はポージングにしてます...
		/// </summary>
		const int PREV_VERSION = 0;
		/// <summary>
		/// versioningProcess compares a setting's stored version against these values.
		/// </summary>
		const int CURRENT_VERSION = 1;

		const string PHOTO_SETTING_CLASS_NAME = "PhotoSetting";
		const string PHOTO_SETTING_PATH = "Assets/AssetBundle/jp/sandbox/AvatarViewer/setting/photoSetting.asset";

		// ポージングのアクション
		UniRx.Subject<Unit> onChange_ = new UniRx.Subject<Unit>();

		// 設定項目
		PhotoSetting setting_;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PhotoSettingManager()
        {
			loadSetting();
        }

		/// <summary>
		/// 登録ポージング名配列取得
		/// </summary>
		/// <value>ポージング名配列</value>
		public string[] Keys
		{
			// Builds a new array on each read in DataMap enumeration order, so changing the
			// returned array does not touch the setting.
			get
			{
				return setting_.DataMap.Select(i => i.Key).ToArray();
			}
		}

		/// <summary>
		/// 指定の名前でデータのポージング記録を読み込む
		/// </summary>
		/// <param name="name">適用するポージング名</param>
		/// <param name="camera">適用するカメラ</param>
		/// <param name="camCtrl">マウスによる操作</param>
		/// <returns>読み込み成否</returns>
		public bool load(string name, Camera camera, MouseCameraController camCtrl)
        {
			return false;
        }

		/// <summary>
		/// 指定の名前でデータのポージングを記録する
		/// </summary>
		/// <param name="name">記録するポージング名</param>
		/// <param name="camera">記録するカメラ</param>
		/// <param name="camCtrl">マウスによる操作</param>
		/// <returns>記録成否</returns>
		public bool save(string name, Camera camera, MouseCameraController camCtrl)
		{
			return false;
		}
		/// <summary>
		/// 変化通知のあるオブジェクトを所得します。
		/// </summary>
		/// <returns>The changed as observable.</returns>
		public IObservable<Unit> onChangedAsObservable()
		{
			// Returns the subject typed as IObservable, so the signature gives subscribers only
			// the observable side.
			return onChange_;
		}

		/// <summary>
		/// パラメータのバージョニング
		/// </summary>
		/// <param name="target">Target.</param>
		private static void versioningProcess(PhotoSetting target)
		{
			var version = target.version;
			// PREV_VERSION is the only case and leaves the data as it is; any other version value
			// passes through unchanged.
			switch(version)
			{
			case PREV_VERSION:
				break;
			}
		}

		/// <summary>
		/// デフォルトデータをセットします。
		/// </summary>
		/// <param name="target">Target.</param>
		private static void setDefaultData(PhotoSetting target)
		{
			// In every preset eyeTargetDistance equals the z of localCamPos, for example 2.5 here
			// for a camera 1 unit up and 2.5 back.
			target.save(AVATAR_VIEWER_DEFAULT, new PhotoSetting.DataSet()
			{
				rotEuler       = Vector3.zero, 
				localCamPos    = new Vector3(0, 1f, 2.5f),
				eyeTargetDistance = 2.5f, 
				fov = 60, 
			}, false);

			// Closer and lower than the avatar preset: 0.2 up and 1.7 back, with a distance of
			// 1.7.
			target.save(PARTS_VIEWER_DEFAULT, new PhotoSetting.DataSet()
			{
				rotEuler       = Vector3.zero, 
				localCamPos    = new Vector3(0, 0.2f, 1.7f),
				eyeTargetDistance = 1.7f, 
				fov = 60, 
			}, false);


			// Two extra presets with narrower fields of view, 50 here and 30 below.
			target.save("sample1", new PhotoSetting.DataSet()
			{
				rotEuler       = Vector3.zero, 
				localCamPos    = new Vector3(0, 1.3f, 3.4f),
				eyeTargetDistance = 3.4f, 
				fov = 50, 
			}, false);

			target.save("sample2", new PhotoSetting.DataSet()
			{
				rotEuler       = Vector3.zero, 
				localCamPos    = new Vector3(0, 0.85f, 3.5f),
				eyeTargetDistance = 3.5f, 
				fov = 30, 
			}, false);
		}

		private void loadSetting()
		{
		}
	}
}
