/*
 * Tracks the pen-active flag reported by AppCoreInfo.isSPenActive and forwards changes to one
 * receiver, using a hidden singleton GameObject created on first use and kept across scene loads.
 * Every static property goes through Instance. Instance creates nothing and returns null when
 * AppCoreInfo.isSPenSupported is false, so there Receiver reads null and IsPenActive reads false.
 * The flag is read again on enable and on resume, and resv updates it from bool text such as
 * "true".
 */
using UnityEngine;

/// <summary>
/// S-PenSupport
/// </summary>
public class AppCoreInfoSPenSupport : MonoBehaviour {
	/// <summary>
	/// 受信用デリゲート
	/// </summary>
	public delegate void ReceiverFunction(bool isActive);
	/// <summary>
	/// 受信用
	/// </summary>
	private event ReceiverFunction receiver_;

	/// <summary>
	/// 自身
	/// </summary>
	private static AppCoreInfoSPenSupport Instance {
		get {
			if(false == Almetix.AppCoreInfo.isSPenSupported()) {
				return null;
			}
			if(null != instance_g) {
				return instance_g;
			}

			instance_g = new GameObject(typeof(AppCoreInfoSPenSupport).Name).AddComponent<AppCoreInfoSPenSupport>();
			if(null == instance_g) {
				return null;
			}
			if(null != instance_g) {
				DontDestroyOnLoad(instance_g);
				instance_g.hideFlags = HideFlags.HideInHierarchy;
			}

			instance_g.OnEnable();
			return instance_g;
		}
	}
	/// <summary>
	/// UnityMessage受信用のデリゲート
	/// </summary>
	public static ReceiverFunction Receiver {
		get {
			AppCoreInfoSPenSupport this_ = Instance;
			if(null == this_) {
				return null;
			}
			return this_.receiver_;
		}
		set {
			AppCoreInfoSPenSupport this_ = Instance;
			if(null != this_) {
				// Assignment replaces every handler already attached instead of adding one.
				this_.receiver_ = value;
			}
		}
	}
	/// <summary>
	/// ベンタッチ中フラグ
	/// </summary>
	public static bool IsPenActive {
		get {
			AppCoreInfoSPenSupport this_ = Instance;
			if(null == this_) {
				return false;
			}
			return this_.isPenActive_;
		}
	}
	//---
	bool isPenActive_ = false;
	static AppCoreInfoSPenSupport instance_g = null;
	//---
	void resv(string param) {
		if(null == this.gameObject) {
			return;
		}
		bool isActive_ = false;
		if(bool.TryParse(param, out isActive_)) {
			// Text that isn't a bool leaves the state unchanged, but the receiver still fires.
			isPenActive_ = isActive_;
		}

		// Receiver goes through Instance, which on this live object returns itself.
		if(null != Receiver) {
			Receiver(isPenActive_);
		}
	}
	//---
	void OnDestroy() {
		instance_g = null;
	}
	void OnEnable() {
		isPenActive_ = Almetix.AppCoreInfo.isSPenActive();
	}
	void OnApplicationPause(bool isBackGround) {
		if(!isBackGround) {
			// A pause callback with false means the app came back to the foreground, so the flag
			// is read again.
			isPenActive_ = Almetix.AppCoreInfo.isSPenActive();
		}
	}
}
