/*
 * Loads one texture from its asset bundle and applies it to every Banner under this object, hiding
 * the banners when the load gives null. The SerialDisposable holds the current load, so a new
 * setup or a release disposes the previous subscription. release also hides the banners, and
 * OnDestroy disposes the load.
 */
using IO;
using UniRx;
using UnityEngine;

namespace Scenario.Home
{
	/// <summary>
	/// ステージのバナー：banner テーブルの画像を読んでステージの Banner に貼る。無いときは隠す.
	/// </summary>
	public class BannerManager : MonoBehaviourEx
	{
		private readonly SerialDisposable loading_ = new SerialDisposable();

		public void setup(string assetPath)
		{
			loading_.Disposable = AsyncAssetLoader.loadAssetBundleAsync(Configs.AssetPathConverter.convertAssetBundlePath(assetPath))
				.loadAsync<Texture2D>(assetPath)
				.Subscribe(tex =>
				{
					foreach (var banner in GetComponentsInChildren<Banner>(true))
					{
						var renderer = banner.GetComponent<Renderer>();
						if (null != renderer) renderer.material.mainTexture = tex;
						banner.gameObject.SetActive(null != tex);
					}
				});
		}

		public void release()
		{
			loading_.Disposable = null;
			foreach (var banner in GetComponentsInChildren<Banner>(true))
			{
				banner.gameObject.SetActive(false);
			}
		}

		public void setCollisionActive(bool active)
		{
			foreach (var banner in GetComponentsInChildren<Banner>(true))
			{
				var collider = banner.GetComponent<Collider>();
				if (null != collider) collider.enabled = active;
			}
		}

		private void OnDestroy()
		{
			loading_.Dispose();
		}
	}
}
