/*
 * Starts an APK install through AppCoreInfo.installApp and relays its progress and result to the
 * caller's callbacks through one hidden GameObject kept across scene loads. run refuses a second
 * install while one is live and reports progress 0 first. If the install can't start, run destroys
 * the object and reports false. The string methods resv, ok and ng then relay progress and the
 * final result, and onComplete fires that result once and frees the slot.
 */
using UnityEngine;
using System;

namespace Almetix {
	/// <summary>
	/// 新APK自動インストーラー
	/// </summary>
	public class AppCoreInfoAutoAppInstaller : MonoBehaviour {
		/// <summary>
		/// 新APKインストーラーを走らせる
		/// </summary>
		public static bool run(string inUrl, Action<long> progress, Action<bool> complete) {
			if(null != instance_g) {
				Debug.LogError("インストーラーの多重起動禁止");
				Debug.Break();
				return false;
			}

			instance_g = new GameObject(typeof(AppCoreInfoAutoAppInstaller).Name).AddComponent<AppCoreInfoAutoAppInstaller>();
			if(null == instance_g) {
				return false;
			}

			instance_g.progress_ = progress;
			instance_g.complete_ = complete;

			if(null != progress) {
				progress(0L);
			}

			string url = inUrl;
			if(!url.StartsWith("http")) {
				url = "https://" + inUrl;
			}

			Debug.Log("apk install: " + url);

			if(!AppCoreInfo.installApp(url)) {
				Destroy(instance_g.gameObject);
				instance_g = null;
				if(null != complete) {
					complete(false);
				}
				return false;
			}

			if(null != instance_g) {
				DontDestroyOnLoad(instance_g);
			}

			return true;
		}
		//---
		System.Action<long> progress_;
		System.Action<bool> complete_;
		static AppCoreInfoAutoAppInstaller instance_g = null;
		//---
		void resv(string param) {
			if(null == this.gameObject) {
				return;
			}
			long param_ = -1;
			// Text that isn't a whole number is dropped without calling progress.
			if(!long.TryParse(param, out param_)) {
				return;
			}
			if(null != progress_) {
				progress_(param_);
			}
		}
		void ok(string a) {
			onComplete(true);
		}
		void ng(string a) {
			onComplete(false);
		}
		void onComplete(bool result) {
			if(null != complete_) {
				complete_(result);
				// Clearing both callbacks means a later ok or ng reports nothing again.
				complete_ = null;
				progress_ = null;
			}
			Destroy(this.gameObject);
			instance_g = null;
		}
		//---
		void OnDestroy() {
			instance_g = null;
		}
	}
}
